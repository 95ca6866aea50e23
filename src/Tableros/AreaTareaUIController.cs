/*
 * Drives one column of the order board. It finds its child widgets, shows a task's figure and
 * colors, passes the task's order to its drop zone, and toggles a blocking overlay that also
 * switches the card's animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FENNONOR.Tableros
{
    public class AreaTareaUIController : MonoBehaviour
    {
        [SerializeField] private int orden;

        [SerializeField] private bool bloqueado = true;

        private Tarea tarea;
        private Image backGround;
        private Image imagenFigura;
        private CanvasDropZoneController dropZone;

        [Range(0f, 1f)]
        [SerializeField] private float alphaBackground = 1f;
        private Canvas bloqueo;

        public int Orden
        {
            get { return orden; }
            set { orden = value; }
        }

        void OnEnable()
        {
            // Child paths must match the prefab hierarchy; a missing child makes Find return null
            // and the chained call throw.
            backGround = transform.Find("AreaTareaBackground").gameObject.GetComponent<Image>();
            imagenFigura = transform.Find("CabeceraAreaTarea/Figura").gameObject.GetComponent<Image>();
            dropZone = transform.Find("CuerpoAreaTarea/CanvasZonaDrop").gameObject.GetComponent<CanvasDropZoneController>();
            bloqueo = transform.Find("AreaBloqueo").gameObject.GetComponent<Canvas>();
            bloqueo.sortingLayerID = SortingLayer.NameToID("Bloqueo");
        }

        public void SetTarea(Tarea tarea)
        {
            this.tarea = tarea;
            orden = tarea.orden;
            // The drop zone compares this order with the orders of dropped cards, so it must be
            // set before any drag ends; SetTarea also needs OnEnable to have filled dropZone.
            dropZone.orden = orden;
            ConfigurarAreaTareaUI();
        }

        public void SetSize(Vector2 size)
        {
            dropZone.SetColliderSize(size);
        }

        public void SetBloqueo(bool value)
        {
            TareaController tareaActiva = this.transform.GetComponentInChildren<TareaController>();
            if (tareaActiva != null)
            {
                // A blocked area stops its card's Activa animation; an unblocked one starts it.
                tareaActiva.SetAnimacionActiva(!value);
            }
            bloqueado = value;
            bloqueo.gameObject.SetActive(value);
        }

        private void ConfigurarAreaTareaUI()
        {
            if(tarea == null)
            {
                return;
            }
            
            imagenFigura.sprite = tarea.figura.sprite500;
            imagenFigura.color = tarea.jugador.color;
            SetBackgroundColor();
        }

        private void SetBackgroundColor()
        {
            backGround.color = tarea.jugador.colorFondoAreaTarea;
        }

        void OnValidate()
        {
            // Editor validation can run before OnEnable or SetTarea, so it recolors only when both
            // references exist.
            if (backGround == null || tarea == null)
                return;
            SetBackgroundColor();
        }
    }
}
