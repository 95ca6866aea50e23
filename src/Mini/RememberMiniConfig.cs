/*
 * Per-level settings for RememberMiniController: the number of target slots and the time limits
 * for memorizing and for tapping.
 */
using UnityEngine;

namespace FENNONOR.Mini {
	[CreateAssetMenu(fileName = "NewRememberMiniConfig", menuName = "Config/MiniConfig/Remember", order = 3)]
	public class RememberMiniConfig : MiniConfig{
		public int cantidadCorrectas = 6;
		public float tiempoDisponible = 5f;
		public float tiempoDisponibleMemoria = 5f;
	}
}
