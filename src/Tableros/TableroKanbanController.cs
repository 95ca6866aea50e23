/*
 * Builds and runs the kanban board scene. On load it either clears the cards placed in the scene,
 * when the game status already holds orders, or starts a new game. It then makes sure at least one
 * hidden or pending order exists and creates a card for each stored order. New-order events add a
 * card; hidden cards glide to their slot from the acomodador and become Pendiente. On destroy,
 * every card's order and position is written back to the status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FENNONOR.Tableros
{
    public class TableroKanbanController : MonoBehaviour
    {
        public GameObject resumenPedidoPrefab;
        public GameObject pedidosContainer;
        public AyudaController canvasAyuda;
        public AudioClip pedidoNuevoClip;
        public AudioClip pedidoTerminadoClip;
        public AcomodadorController acomodador;
        public Transform spawnPedidosOcultos;
        private Vector3 posicionSpawnPedidosOcultos;
        private GameStatus status;
        private AudioSource audioSource;
        private int cantidadMoviendo;
        private bool necesitanOrden;
        /// <summary>
        /// Cards already animating. Add returns false for a card already in the set, which keeps a
        /// second coroutine from starting for it.
        /// </summary>
        private readonly HashSet<PedidoController> resumenesEnCamino = new HashSet<PedidoController>();

        private void Awake()
        {
            status = GameManager.instance.GetStatus();
            // When the status already holds orders, the cards placed in the scene are destroyed
            // and rebuilt from the status; otherwise a new game is started.
            if (status.GetCantidadPedidos() > 0)
            {
                DestruirPedidosPredefinidos();
            }
            else
            {
                GameManager.instance.IniciarJuego();
            }
            CheckPedidosDisponibles();
            audioSource = this.GetComponent<AudioSource>();
            posicionSpawnPedidosOcultos = spawnPedidosOcultos.position;
            RellenarPedidos();
        }

        private void OnEnable()
        {
        }

        void Start()
        {
            foreach (TesterResumenPedido resumenPedido in pedidosContainer.GetComponentsInChildren<TesterResumenPedido>()) resumenPedido.enabled = false;
            GameManager._OnPedidoNuevo += CrearResumenPedido;
            GameManager._OnFinTiempo += OnJuegoTerminado;
            Pedido._onEstadoPedidoTerminado += OnPedidoTerminado;
            MoverPedidosHaciaPendientes();
            AyudaController.instance.MostrarMoverPedidoHaciaProceso(show: true);
            AyudaController.instance.MostrarMoverPedidoHaciaTerminado();
        }

        private void OnDestroy()
        {
            // Positions are saved before the handlers are removed and coroutines stopped, so a
            // card still moving is stored where it currently is.
            GuardarEstadoTablero();
            GameManager._OnFinTiempo -= OnJuegoTerminado;
            GameManager._OnPedidoNuevo -= CrearResumenPedido;
            Pedido._onEstadoPedidoTerminado -= OnPedidoTerminado;
            StopAllCoroutines();
        }

        private void CheckPedidosDisponibles()
        {
            var cantidadPedidosOcultos = status.GetCantidadPedidos(EstadosPedidos.Oculto);
            var cantidadPedidosPendientes = status.GetCantidadPedidos(EstadosPedidos.Pendiente);
            if (cantidadPedidosOcultos == 0 && cantidadPedidosPendientes == 0)
            {
                // A negative-infinity position marks an order with no card position yet;
                // CrearResumenPedido swaps it for the hidden spawn point.
                status.UpdatePedido(GeneradorPedidos.Instance.CrearPedido(), Vector3.negativeInfinity);
            }
        }

        private void GuardarEstadoTablero()
        {
            var controllerPedidos = pedidosContainer.GetComponentsInChildren<PedidoController>();
            foreach (var controllerPedido in controllerPedidos)
            {
                status.UpdatePedido(controllerPedido.pedido, controllerPedido.gameObject.transform.position);
            }
        }

        private void RellenarPedidos()
        {
            List<PosicionPedido> pedidos = status.GetPedidos();

            foreach (var pedido in pedidos)
            {
                CrearResumenPedido(pedido);
            }
        }

        private void CrearResumenPedido()
        {
            // The event carries no data, so the newest order is taken to be the last one in the
            // status list.
            PosicionPedido nuevoPedido = status.GetPedidos().Last();
            CrearResumenPedido(nuevoPedido);
            MoverPedidosHaciaPendientes();
            AyudaController.instance.MostrarPrimerPedidoNuevo();
        }

        private void CrearResumenPedido(PosicionPedido pedido)
        {
            // An order without a stored position spawns at the hidden spawn point; orders with one
            // reappear where they were saved.
            pedido.posicion = pedido.posicion.x == Double.NegativeInfinity ? posicionSpawnPedidosOcultos : pedido.posicion;
            PedidoController controller = Instantiate(resumenPedidoPrefab, pedido.posicion, Quaternion.identity, pedidosContainer.transform).GetComponent<PedidoController>();
            if (controller != null)
            {
                controller.pedido = pedido.pedido;
                // Aca le estoy configurando el contenido del ui de un pedido.
                controller.ConfiguracionVisual();
            }
        }
        private void MoverPedidosHaciaPendientes()
        {
            EstadoPedido estadoOculto = Loader.GetEstadoPedido(EstadosPedidos.Oculto);

            var resumenesOcultos = pedidosContainer.GetComponentsInChildren<PedidoController>();
            // Only cards whose order is in the Oculto state are moved.
            var resumenesMoviendo = resumenesOcultos.Where(x => x.pedido.GetEstado() == estadoOculto);

            foreach (var resumen in resumenesMoviendo)
            {
                if (resumenesEnCamino.Add(resumen)) StartCoroutine(MoviendoPedido(resumen));
            }
        }
        private IEnumerator MoviendoPedido(PedidoController UIpedido)
        {
            cantidadMoviendo++;
            necesitanOrden = true;
            var posicion = acomodador.GetPosition(UIpedido.pedido.id);
            // The z comes from the order id: id 7 gives -1 + 7/50 = -0.86, and id 57 gives the
            // same, because ids wrap every 50.
            posicion.z = -1 + UIpedido.pedido.id % 50 / 50f;
            yield return new WaitForSeconds(.1f);
            audioSource.PlayOneShot(pedidoNuevoClip, 1.0f);
            // Each physics step covers 30% of the remaining distance. The loop ends once Vector3's
            // approximate equality treats the two positions as equal.
            while (UIpedido.transform.position != posicion)
            {
                UIpedido.transform.position = Vector3.Lerp(UIpedido.transform.position, posicion, .3f);
                yield return new WaitForFixedUpdate();
            }
            // Only after arriving does the order become Pendiente, and its final position is then
            // saved to the status.
            UIpedido.pedido.SetEstado(Loader.GetEstadoPedido(EstadosPedidos.Pendiente));
            // Se guarda la posición y ya tendría que estar lista para usar acomodador
            status.UpdatePedido(UIpedido.pedido, UIpedido.transform.position);
            // necesitanOrden stays true while any card is moving, and the counter is clamped at
            // zero.
            cantidadMoviendo--;
            if (cantidadMoviendo <= 0)
            {
                cantidadMoviendo = 0;
                necesitanOrden = false;
            }
        }

        private void OnPedidoTerminado(Pedido pedido)
        {
            // Points for a finished order come from the order itself, through
            // PuntosPedidoTerminado.
            GameManager.instance.AddPuntos(GameManager.constantesPuntaje.PuntosPedidoTerminado(pedido));
            AyudaController.instance.MostrarPrimerPedidoTerminado();
        }

        private void OnJuegoTerminado()
        {
            // When time runs out, all card movements stop, and cards that had not arrived keep
            // their Oculto state.
            StopAllCoroutines();
        }

        private void DestruirPedidosPredefinidos()
        {
            // Destroy takes effect at the end of the frame, so these cards still exist for the
            // rest of Awake.
            foreach (Transform pedido in pedidosContainer.transform)
            {
                Destroy(pedido.gameObject);
            }
        }
    }
}
