/*
 * A clickable shape that hands its own GameObject to the controller's Comparar when the pointer
 * clicks it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FENNONOR.Mini.CambiarFiguras
{
    public class Figuras : MonoBehaviour,IPointerClickHandler
    {

        SpriteRenderer renderer;
        public CambiaMiniController scriptController;

        void Start()
        {
            renderer = GetComponent<SpriteRenderer>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // scriptController must be assigned in the Inspector, and the click only arrives if an
            // EventSystem and a raycaster can hit this object.
            scriptController.Comparar(this.gameObject);
        }

    }
}
