/*
 * Shows one task row: the figure's sprite tinted with the player's color, and the quantity as "x
 * N".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace FENNONOR.Tableros
{
    /// <summary>
    /// OnEnable also runs in the editor, so the image and text references are resolved there too.
    /// </summary>
    [ExecuteInEditMode]
    public class RenglonTareaUIController : MonoBehaviour
    {
        private Tarea tarea;
        private Image image;
        private TMP_Text text;

        void OnEnable()
        {
            image = this.transform.Find("ImagenPanel/FiguraImage").gameObject.GetComponent<Image>();
            text = this.GetComponentInChildren<TMP_Text>();
        }

        public void SetTarea(Tarea pTarea)
        {
            this.tarea = pTarea;
            image.sprite = tarea.figura.sprite;
            image.color = tarea.jugador.color;
            text.text = $"x {tarea.cantidad}";
        }
    }
}
