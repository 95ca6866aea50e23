/*
 * Moves its object on each physics step while started. It turns itself about z at
 * -velocidadRotacion degrees per second, turns figuraCentral the opposite way 1.5 times as fast,
 * and slides along world x, reversing whenever |x| reaches rangoHorizontal. Arrancar and Stop
 * switch the motion on and off.
 */
using UnityEngine;

namespace FENNONOR.Mini.Triangulos {
	public class Rotador : MonoBehaviour {
		private bool activaRotacion;
		public float velocidadRotacion;
		[Range(0, 4.5f)]
		public float rangoHorizontal;
		public float velocidadHorizontal = 2f;

        private int direccion=1;
		public Transform figuraCentral;

		private void FixedUpdate() {
			if(activaRotacion) {
				this.transform.Rotate(new Vector3(0, 0, -1 * velocidadRotacion * Time.fixedDeltaTime));
				figuraCentral.Rotate(new Vector3 (0,0,1.5f * velocidadRotacion * Time.fixedDeltaTime));
                if (Mathf.Abs(this.transform.position.x) >= rangoHorizontal){
                    direccion *= -1;
                }
                    
				this.transform.Translate(new Vector3(velocidadHorizontal *direccion * Time.fixedDeltaTime, 0, 0), Space.World);
			}
		}

		public void Arrancar() {
			activaRotacion = true;
		}

		public void Stop() {
			activaRotacion = false;
		}
	}
}
