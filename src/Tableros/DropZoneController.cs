/*
 * Sprite-based drop target that accepts an order only when its current state is listed in
 * estadoPedidosAceptados, and flashes colorError otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 

namespace FENNONOR.Tableros
{
    public class DropZoneController : MonoBehaviour
    {
        public List<EstadoPedido> estadoPedidosAceptados = new List<EstadoPedido>();

        public Color colorError;
        public float duracionColor = .2f;
        public NombresDropZoneKanban idDropZone;

        SpriteRenderer render;
        private Color colorDefault = new Color(255, 255, 255, 0);

        // Start is called before the first frame update
        void Start()
        {
            // GetComponentInParent also checks this object, so the renderer may sit here or on an
            // ancestor.
            render = GetComponentInParent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        public bool Aceptado(Pedido pedido)
        {
            bool isAceptado = estadoPedidosAceptados.Contains(pedido.GetEstado());
            if (!isAceptado) { StartCoroutine(ShowError()); }
            return isAceptado;
        }

        IEnumerator ShowError()
        {
            // The flash lasts duracionColor seconds and ends on a transparent default color.
            render.color = colorError;
            yield return new WaitForSeconds(duracionColor);
            render.color = colorDefault;
        }
    }
}
