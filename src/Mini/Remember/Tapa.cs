/*
 * Cover over one slot of the remember game: a click sends its index to Comparar, then hides the
 * cover so the same slot cannot count twice.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENNONOR.Mini.Remember {
	public class Tapa : MonoBehaviour, IPointerClickHandler {
		[SerializeField]
		private int index;

		public RememberMiniController scriptController;

		public void OnPointerClick(PointerEventData eventData) {
			scriptController.Comparar(index);
			gameObject.SetActive(false);
		}
	}
}
