/*
 * Per-level settings for FrenadaMiniController: cabezona height scale, time limit and motor speed.
 */
using UnityEngine;

namespace FENNONOR.Mini {
	[CreateAssetMenu(fileName = "NewFrenadaMiniConfig", menuName = "Config/MiniConfig/Frenada", order = 3)]
	public class FrenadaMiniConfig : MiniConfig{
		public float tamanioCabezona = 1f;
		public float tiempoDisponible = 5f;
        public float maxVelocidad = 5f;
	}
}
