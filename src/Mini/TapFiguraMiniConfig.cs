using UnityEngine;

namespace FENNONOR.Mini {
	/// <summary>
	/// Level settings made from the TapFigura menu entry.
	/// </summary>
	[CreateAssetMenu(fileName = "NewTapFiguraMiniConfig", menuName = "Config/MiniConfig/TapFigura", order = 3)]
	public class TapFiguraMiniConfig : MiniConfig{
		public float aumentoAlfa = 0.1f;
		public float tiempoDisponible = 3f;
	}
}
