using UnityEngine;

namespace FENNONOR.Mini {
	/// <summary>
	/// The Range attributes limit values only in the inspector, not values set from code.
	/// </summary>
	[CreateAssetMenu(fileName = "NewTrianguloMiniConfig", menuName = "Config/MiniConfig/Triangulo", order = 3)]
	public class TrianguloMiniConfig : MiniConfig {
		[Range(100, 550)]
		public float velocidadRotacion;
		[Range(0, 4.5f)]
		public float rangoHorizontal;
		[Range(2, 20)]
		public float velocidadHorizontal = 2f;
		public float tiempoVisible = 4f;
		public float tiempoInvisible = 3f;
		public float tiempoSeleccion = 3f;
	}
}
