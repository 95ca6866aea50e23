/*
 * UI drop target for task cards: it decides whether a dropped order or task may land here and
 * flashes an error color on rejection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FENNONOR.Tableros
{
    public class CanvasDropZoneController : MonoBehaviour
    {
        public List<EstadoPedido> estadoPedidosAceptados = new List<EstadoPedido>();
        public List<EstadoTarea> estadoTareasAceptados = new List<EstadoTarea>();

        public Color colorError;
        public float duracionColor = .2f;

        Image render;
        private Color colorDefault = new Color(255, 255, 255, 0);

        public int orden;

        void Start()
        {
            render = GetComponentInParent<Image>();
        }
        // Update is called once per frame
        void Update()
        {

        }

        public void SetColliderSize(Vector2 size)
        {
            gameObject.GetComponent<BoxCollider2D>().size = size;
        }

        public bool Aceptado(Pedido pedido)
        {
            bool isAceptado = estadoPedidosAceptados.Contains(pedido.GetEstado());
            if (!isAceptado) { StartCoroutine(ShowError()); }
            return isAceptado;
        }

        public bool Aceptado(Tarea tarea)
        {
            // Dropping back onto the task's own column is always accepted.
            if (orden == tarea.orden) { return true; }
            bool isAceptado = estadoTareasAceptados.Contains(tarea.GetEstado());
            // Otherwise the task needs an accepted state and this zone must be the next column: a
            // task with orden 2 may land on zone 3 but not on zone 4.
            if (isAceptado && orden - 1 != tarea.orden)
            {
                isAceptado = false;
            }
            if (!isAceptado) { StartCoroutine(ShowError()); }
            return isAceptado;
        }

        IEnumerator ShowError()
        {
            // Tints the parent image with colorError for duracionColor seconds, then sets it back
            // to colorDefault.
            render.color = colorError;
            yield return new WaitForSeconds(duracionColor);
            render.color = colorDefault;
        }

    }
}
