/*
 * Clickable triangle: while the controller allows clicks, a click reports whether this is the
 * player's triangle. Ocultar repaints it with colorNormal through the SpriteRenderer cached in
 * Awake.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENNONOR.Mini.Triangulos {
	public class Triangulo : MonoBehaviour, IPointerClickHandler {
		public bool isPlayer = false;
		public TrianguloMiniController control;
		public Color colorNormal = Color.black;
		private SpriteRenderer render;

		private void Awake() {
			render = GetComponent<SpriteRenderer>();
		}

		public void OnPointerClick(PointerEventData eventData) {
			if(control.isClickActivo()) {
				control.Seleccion(isPlayer);
			}
		}

		public void Ocultar() {
			render.color = colorNormal;
		}
	}
}
