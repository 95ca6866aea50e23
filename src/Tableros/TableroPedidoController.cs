/*
 * Builds the board for the current order: one column per task in orden order, a card in every
 * unfinished column, and only the first unfinished column unlocked. While alive it listens to the
 * static task-state event and the game-over event. Finishing a task locks its column and unlocks
 * the next one, and finishing the last task returns to the kanban scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace FENNONOR.Tableros
{
    public class TableroPedidoController : MonoBehaviour
    {
        [SerializeField] private Transform areaTablero;

        [SerializeField] private AreaTareaUIController areaTareaPrefab;

        [SerializeField] private TareaController tareaPrefab;

        [SerializeField] private Pedido pedido;

        List<AreaTareaUIController> areas = new List<AreaTareaUIController>();

        public void VuelveAkanban()
        {
            SceneManager.LoadScene((int)Escenas.KanbanBoardScene);
        }

        void OnEnable()
        {
            pedido = GameManager.instance.CurrentPedido;
            ConfigurarTablero();
        }

        void Start()
        {
            // Start runs after OnEnable has built the board and needs at least one task. A last
            // task left at Completa, as a won mini-game leaves it, is promoted to Terminada, and
            // the order moves to EnProcesoCompleto.
            Tarea lastTarea = pedido.tareas[pedido.tareas.Count-1];
            if (lastTarea.GetEstado().id == EstadosTareas.Completa) // La ultima ya terminó
            {
                lastTarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Terminada));
                GameManager.instance.CurrentPedido.SetEstado(Loader.GetEstadoPedido(EstadosPedidos.EnProcesoCompleto));
            }

             AyudaController.instance.MostrarClickEnTareaPendiente();

            // Si recién venis de un juego, mostramos este mensaje
            if (GameManager.instance.CurrentTarea.GetEstado().id == EstadosTareas.Completa)
            {
                AyudaController.instance.MostrarMoverTareaHaciaSiguiente();
            }
        }

        void OnDestroy()
        {
            Tarea._onEstadoTareaChanged -= EstadoTareaChanged;
            GameManager._OnFinTiempo -= OnJuegoTerminado;
        } 

        private void ConfigurarTablero()
        {
            bool primeroEnJuego = false;
            // Each drop zone gets 95% of an equal share of the board width and 75% of its height:
            // a 1000-wide board with 4 tasks gives zones 237.5 wide.
            Vector2 sizeDropZone = new Vector2(
                areaTablero.GetComponent<RectTransform>().sizeDelta.x / pedido.tareas.Count * 0.95f,
                areaTablero.GetComponent<RectTransform>().sizeDelta.y * 0.75f);

            // Static events outlive this object, so OnDestroy removes both handlers.
            GameManager._OnFinTiempo += OnJuegoTerminado;
            Tarea._onEstadoTareaChanged += EstadoTareaChanged;

            foreach (Tarea tarea in pedido.tareas.OrderBy(x => x.orden))
            {
                AreaTareaUIController area = Instantiate(areaTareaPrefab, areaTablero);
                area.SetTarea(tarea);
                area.SetSize(sizeDropZone);
                area.SetBloqueo(true);
                areas.Add(area);
                if (tarea.GetEstado().id != EstadosTareas.Terminada)
                {
                    TareaController cartaUI = Instantiate(tareaPrefab, new Vector3(0, 0, 0), Quaternion.identity, area.transform);
                    cartaUI.tarea = tarea;
                    // The first unfinished task unlocks its column, because primeroEnJuego is
                    // still false; every later one stays locked.
                    area.SetBloqueo(primeroEnJuego);
                    primeroEnJuego = true;
                }

            }
        }

        private void EstadoTareaChanged(Tarea tarea)
        {
            if(tarea.GetEstado().id == EstadosTareas.Terminada)
            {
                AyudaController.instance.MostrarPrimerTareaCompletada();
                // Indexes areas by orden, which assumes task orders run from 0 to Count minus 1 in
                // the same order the areas were added.
                areas[tarea.orden].SetBloqueo(true);
                if (tarea.orden < pedido.tareas.Count-1)
                {
                    areas[tarea.orden+1].SetBloqueo(false);
                }
                else
                {
                    // terminó el pedido => volver
                    VuelveAkanban();
                }
            }
            else if(tarea.GetEstado().id == EstadosTareas.Completa)
            {
                AyudaController.instance.MostrarMoverTareaHaciaSiguiente();
            }
        }

        void OnJuegoTerminado()
        {
            // Stops all coroutines on this component when the _OnFinTiempo event fires.
            StopAllCoroutines();
        }
    }
}
