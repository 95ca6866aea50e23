/*
 * Pointer-down handler for the figure button: it stops the linked Motor and tells
 * FrenadaMiniController to end the round.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENNONOR.Mini.Frenada {
	public class BotonFigura : MonoBehaviour, IPointerDownHandler {
		public FrenadaMiniController control;
		public Motor motor;

		public void OnPointerDown(PointerEventData eventData) {
			motor.Stop();
			control.Terminar();
		}
	}
}
