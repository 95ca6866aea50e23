/*
 * Handles dragging and clicking an order card on the kanban board. A drag lifts the card onto the
 * Seleccionado sorting layer. On release, the card checks for a drop zone under it: if the zone
 * accepts the order, the state may advance and points are awarded; otherwise the card snaps back
 * with a penalty. A short click on an in-progress order opens its board scene, and clicks in other
 * states show a help message. Sounds play through an AudioSource found on a parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace FENNONOR.Tableros
{
    public class PedidoController : MonoBehaviour,
        IPointerClickHandler,
        IPointerDownHandler,
        IDragHandler,
        IBeginDragHandler,
        IDropHandler,
        IEndDragHandler
    {
        /// <summary>
        /// Counter shared by all cards. It starts at -1, so the first GetOrden call returns 0, and
        /// the values wrap at 350.
        /// </summary>
        private static int Orden = -1;
        private static int GetOrden()
        {
            Orden++;
            return Orden % 350;
        }

        [SerializeField] private float minClickTime = 0.2f;
        public AudioClip cartaLevantadaClip;
        public AudioClip cartaDejadaClip;
        public AudioClip errorDejadaClip;
        public AudioClip pedidoTerminadoClip;
        private AudioSource audioSource;
        public Pedido pedido;
        public LayerMask dropZoneLayer;
        private float downClickTime;
        private Vector3 startPos;
        private PedidoUIController ui;
        private int sortingLayerId;

        private void Awake()
        {
            // Both references come from parent objects, and the drag handlers use them without
            // null checks.
            ui = GetComponentInParent<PedidoUIController>();
            audioSource = GetComponentInParent<AudioSource>();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            startPos = transform.position;
            // The current layer is saved so OnEndDrag can put the card back on it.
            sortingLayerId = ui.SortingLayerID;
            ui.SortingLayerID = SortingLayer.NameToID("Seleccionado");
            audioSource.PlayOneShot(cartaLevantadaClip, .5f);
        }

        public void OnDrag(PointerEventData eventData)
        {
            transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
        }

        public void OnDrop(PointerEventData eventData)
        {
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            ui.SortingLayerID = sortingLayerId;
            DropZoneController dropZoneController = GetZoneController();
            // Dropping outside any zone and dropping on a zone that rejects the order are handled
            // the same way.
            if (dropZoneController == null ||
                !dropZoneController.Aceptado(pedido))
            {
                MalSoltado();
            }
            else
            {
                EstadosPedidos estadoAnterior = pedido.GetEstado().id;
                CambiarEstado(pedido, dropZoneController.idDropZone);
                Vector3 orden = ui.transform.position;
                // Each accepted drop places the card nearer the camera than earlier ones. Call 0
                // gives z -1, call 49 gives -1.98, and call 349 gives -7.98; after that the values
                // restart at -1.
                orden.z = -1 - (GetOrden() / 50f);
                ui.transform.position = orden;
                // The completion sound plays only when this drop moved the order into Terminado.
                // An accepted drop that leaves the state unchanged plays the normal drop sound.
                if (pedido.GetEstado().id != estadoAnterior && pedido.GetEstado().id == EstadosPedidos.Terminado)
                {
                    audioSource.PlayOneShot(pedidoTerminadoClip, 1.0f);
                }
                else
                {
                    audioSource.PlayOneShot(cartaDejadaClip, 1.0f);
                }
            }
        }
        /// <summary>
        /// Only two moves change state and award points: Pendiente into the EnProceso zone, and
        /// EnProcesoCompleto into the Terminado zone. The states are compared by reference to
        /// Loader's state assets.
        /// </summary>
        private void CambiarEstado(Pedido pedido, NombresDropZoneKanban idDropZone)
        {
            if (pedido.GetEstado() == Loader.GetEstadoPedido(EstadosPedidos.Pendiente) && idDropZone == NombresDropZoneKanban.EnProceso)
            {
                pedido.SetEstado(Loader.GetEstadoPedido(EstadosPedidos.EnProceso));
                GameManager.instance.AddPuntos(GameManager.constantesPuntaje.pedidoBienMovido);
                AyudaController.instance.MostrarHacerClickPedidoEnProceso();
            }
            else if (pedido.GetEstado() == Loader.GetEstadoPedido(EstadosPedidos.EnProcesoCompleto) && idDropZone == NombresDropZoneKanban.Terminado)
            {
                pedido.SetEstado(Loader.GetEstadoPedido(EstadosPedidos.Terminado));
                GameManager.instance.AddPuntos(GameManager.constantesPuntaje.pedidoBienMovido);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Only presses shorter than minClickTime count as clicks. With 0.2, a press held for
            // 0.3 seconds does nothing.
            if (Time.time - downClickTime < minClickTime)
            {
                if (pedido.GetEstado() == Loader.GetEstadoPedido(EstadosPedidos.EnProceso))
                {
                    // The order is stored on GameManager before the TableroPedido scene is loaded.
                    GameManager.instance.CurrentPedido = pedido;
                    SceneManager.LoadScene((int)Escenas.TableroPedido);
                }
                else if (pedido.GetEstado().id == EstadosPedidos.EnProcesoCompleto)
                {
                    AyudaController.instance.MostrarErrorClickEnPedidoCompleto();
                }
                else if (pedido.GetEstado().id == EstadosPedidos.Pendiente)
                {
                    AyudaController.instance.MostrarErrorClickEnPedidoPendiente();
                }
                else if (pedido.GetEstado().id == EstadosPedidos.Terminado)
                {
                    AyudaController.instance.MostrarErrorClickEnPedidoTerminado();
                }
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            downClickTime = Time.time;
        }

        DropZoneController GetZoneController()
        {
            // Only colliders on dropZoneLayer at the card's current position count, and the zone
            // controller may sit on a parent of the hit collider.
            Collider2D dropCollider = Physics2D.OverlapPoint(transform.position, dropZoneLayer);
            if (dropCollider != null)
                return dropCollider.GetComponentInParent<DropZoneController>();
            return null;
        }
        void MalSoltado()
        {
            // The card returns to where the drag began, and the mistake costs pedidoMalMovido
            // points.
            transform.position = startPos;
            audioSource.PlayOneShot(errorDejadaClip, 1.0f);
            GameManager.instance.AddPuntos(GameManager.constantesPuntaje.pedidoMalMovido);
            AyudaController.instance.MostrarPedidoMalMovido();
        }

        public void ConfiguracionVisual()
        {
            // Does nothing when no PedidoUIController was found among the parents.
            if (ui == null)
            {
                return;
            }
            ui.ConfigurarPedidoUI(pedido);
        }
    }
}
