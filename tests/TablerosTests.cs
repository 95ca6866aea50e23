/*
 * Drives the game from its main menu and checks the Kanban board scene and the order board scene
 * with xUnit facts. Each test calls Empezar, then sends scripted click, drag and wait commands
 * through Juego.Hacer. It reads the results back from GameManager's GameStatus and from scene
 * objects found by hierarchy path. The small helpers build those paths from indices: cards, the
 * task areas, and the task and drop zone inside an area. Game state lives in GameManager.instance
 * and the static Loader, so every check reads it fresh rather than keeping copies.
 */
using System;
using System.Linq;
using FENNONOR.Tableros;
using UnityEngine;
using Xunit;

namespace FENNONOR.Tests
{
    // The Kanban board (scene 1) and the order board (scene 2), played from the menu.
    public class TablerosTests
    {
        /// <summary>
        /// Re-fetched on every access, so after a restart through the menu it reports the new
        /// game's status rather than an old one.
        /// </summary>
        private static GameStatus Status { get { return GameManager.instance.GetStatus(); } }
        /// <summary>
        /// The index is the order's place in the status list, which also names its card: P(2) is
        /// the order behind Carta(2).
        /// </summary>
        private static Pedido P(int i) { return Status.GetPedidos()[i].pedido; }
        /// <summary>
        /// Collects every order's state id in list order, so a single assert can compare the whole
        /// board.
        /// </summary>
        private static EstadosPedidos[] Estados() { return Status.GetPedidos().Select(p => p.pedido.GetEstado().id).ToArray(); }
        /// <summary>
        /// Cards are named by index under the Pedidos parent; Carta(1) gives
        /// "TableroKanban/Pedidos/1".
        /// </summary>
        private static string Carta(int i) { return $"TableroKanban/Pedidos/{i}"; }
        private static string Area(int i) { return $"TableroPedido/AreaTablero/{i}"; }
        /// <summary>
        /// The task is the instantiated "Tarea(Clone)" child of area i, and it is the object that
        /// gets clicked or dragged.
        /// </summary>
        private static string Tarea(int i) { return Area(i) + "/Tarea(Clone)"; }
        /// <summary>
        /// The drop zone sits inside the area body and is the target of every task drag.
        /// </summary>
        private static string Zona(int i) { return Area(i) + "/CuerpoAreaTarea/CanvasZonaDrop"; }
        /// <summary>
        /// A missing object counts as inactive, because the null-conditional yields null and null
        /// is not equal to true.
        /// </summary>
        private static bool Activo(string ruta) { return Juego.Objeto(ruta)?.activeInHierarchy == true; }
        /// <summary>
        /// Returns null while the right help panel is hidden, so Assert.Null(Ayuda()) means that no
        /// help is showing.
        /// </summary>
        private static string Ayuda() { return Activo("Ayuda/PanelDerecho") ? Juego.Texto("Ayuda/PanelDerecho/Texto") : null; }

        private static void Empezar(Action<MainGameSetting> ajustar = null)
        {
            Juego.Iniciar(1);
            // ajustar runs between Juego.Iniciar and the start click, so setting changes are made
            // before the game begins.
            ajustar?.Invoke(Loader.GetCurrentGameSetting());
            Juego.Hacer("click MainMenuCanvas/BotonEmpezar", "wait 1.5");
        }

        private static void EnLugar(float x, float y, string ruta)
        {
            Vector3 p = Juego.Objeto(ruta).transform.position;
            // Rounding to two decimals absorbs float drift: a y of 1.6000001 becomes 1.6 and
            // matches the expected slot.
            Assert.Equal((x, y), ((float)Math.Round(p.x, 2), (float)Math.Round(p.y, 2)));
        }

        /// <summary>The first order moved to EnProceso, its board opened.</summary>
        private static void AbrirPrimero()
        {
            // Drags the card to EnProceso first, because a pending card's board does not open (see
            // SoloUnPedidoEnProcesoAbreSuTablero).
            Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso", $"click {Carta(0)}", "wait 0.1");
        }

        [Fact]
        public void LosPedidosBajanAPendienteYLlegaUnoNuevoCadaIntervalo()
        {
            // With a 2 s interval, Empezar's 1.5 s wait plus the 0.6 s wait below reach 2.1 s,
            // just past the first arrival.
            Empezar(s => s.tiempoEntrePedidoNuevo = 2);
            Assert.Equal((int)Escenas.KanbanBoardScene, EngineLoop.escenaActual);
            Assert.Equal(new[] { EstadosPedidos.Pendiente, EstadosPedidos.Pendiente }, Estados());
            // Pending slots step down by 1.4: y 3, 1.6, then 0.2 for the third card.
            EnLugar(-6, 3, Carta(0));
            EnLugar(-6, 1.6f, Carta(1));
            Assert.Equal("# 2", Juego.Texto(Carta(1) + "/CabeceraPanel/Id"));
            Juego.Hacer("wait 0.6");
            Assert.Equal(EstadosPedidos.Oculto, P(2).GetEstado().id);
            // The new card is still hidden and above the second slot while it drops into place.
            Assert.True(Juego.Objeto(Carta(2)).transform.position.y > 1.6f);
            Assert.Equal("¡Llegó un pedido nuevo!", Ayuda());
            Juego.Hacer("wait 1");
            Assert.Equal(EstadosPedidos.Pendiente, P(2).GetEstado().id);
            EnLugar(-6, 0.2f, Carta(2));
        }

        [Fact]
        public void AlVolverSinPedidosOcultosNiPendientesLlegaUnoNuevo()
        {
            Empezar();
            // With both cards in EnProceso, nothing is hidden or pending when the player returns
            // from the order board.
            Juego.Hacer($"drag {Carta(1)} TableroKanban/EnProceso");
            AbrirPrimero();
            Juego.Hacer("click TableroPedido/BotonVolver", "wait 0.1");
            Assert.Equal(3, Status.GetCantidadPedidos());
            Assert.Equal(EstadosPedidos.Oculto, P(2).GetEstado().id);
            Juego.Hacer("wait 1");
            Assert.Equal(EstadosPedidos.Pendiente, P(2).GetEstado().id);
            EnLugar(-6, 0.2f, Carta(2));
        }

        [Fact]
        public void MoverPedidoBienSumaYMalLoDevuelveYResta()
        {
            Empezar();
            Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso");
            // A valid move to EnProceso scores 10 points.
            Assert.Equal((EstadosPedidos.EnProceso, 10), (P(0).GetEstado().id, Status.puntos));
            EnLugar(0, -0.5f, Carta(0));
            // A pending card cannot go straight to Terminado: it stays Pendiente, snaps back to
            // its slot, the score falls from 10 to 0, and the column is tinted red.
            Juego.Hacer($"drag {Carta(1)} TableroKanban/Terminado");
            Assert.Equal((EstadosPedidos.Pendiente, 0), (P(1).GetEstado().id, Status.puntos));
            EnLugar(-6, 1.6f, Carta(1));
            Assert.Equal(new Color(1, 0, 0, 0.5f), Juego.Objeto("TableroKanban/Terminado").GetComponent<SpriteRenderer>().color);
            // After these two drags and a one-second wait, the score is back at 0, card 0 is still
            // in its EnProceso spot and the red tint has faded to alpha 0.
            Juego.Hacer($"drag {Carta(1)} TableroKanban/EnProceso", $"drag {Carta(0)} TableroKanban/Titulo", "wait 1");
            Assert.Equal(0, Status.puntos);
            Assert.Equal("0", Juego.Texto("CanvasGeneral/Puntos"));
            EnLugar(0, -0.5f, Carta(0));
            Assert.Equal(0, Juego.Objeto("TableroKanban/Terminado").GetComponent<SpriteRenderer>().color.a);
        }

        [Fact]
        public void SoloUnPedidoEnProcesoAbreSuTablero()
        {
            Empezar();
            // Clicking a pending card, even twice, stays on the Kanban board and only shows the
            // help text.
            Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso", $"click {Carta(1)}", $"click {Carta(1)}", "wait 0.1");
            Assert.Equal((int)Escenas.KanbanBoardScene, EngineLoop.escenaActual);
            Assert.Equal("Ese pedido está pendiente: primero muévanlo a En Proceso.", Ayuda());
            Juego.Hacer($"click {Carta(0)}", "wait 0.1");
            Assert.Equal((int)Escenas.TableroPedido, EngineLoop.escenaActual);
            Assert.Same(P(0), GameManager.instance.CurrentPedido);
            // The board shows one area per task; this order has three.
            Assert.Equal(3, Juego.Objeto("TableroPedido/AreaTablero").transform.childCount);
        }

        [Fact]
        public void TableroPedidoMuestraLasTareasYUnaPendienteAbreSuMinijuego()
        {
            Empezar();
            AbrirPrimero();
            Tarea[] tareas = P(0).tareas.ToArray();
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(tareas[i].jugador.colorFondoAreaTarea, Juego.Objeto(Area(i) + "/AreaTareaBackground").GetComponent<UnityEngine.UI.Image>().color);
                Assert.Same(tareas[i].figura.sprite500, Juego.Objeto(Area(i) + "/CabeceraAreaTarea/Figura").GetComponent<UnityEngine.UI.Image>().sprite);
                // Only the first area starts unlocked; the areas after it are covered by
                // AreaBloqueo.
                Assert.Equal(i > 0, Activo(Area(i) + "/AreaBloqueo"));
            }
            EnLugar(-6, 0, Area(0));
            EnLugar(6, 0, Area(2));
            // The blocked task gives no click target, and Hacer's returned text reports this.
            Assert.Contains("nothing to click", Juego.Hacer($"click {Tarea(1)}"));
            // A task that is not complete is rejected by the next zone and returns to area 0 at x
            // -6, with no points.
            Juego.Hacer($"drag {Tarea(0)} {Zona(1)}");
            Assert.Equal((EstadosTareas.Pendiente, 0), (tareas[0].GetEstado().id, Status.puntos));
            EnLugar(-6, 0, Tarea(0));
            Juego.Hacer($"click {Tarea(0)}");
            Assert.Equal((int)tareas[0].minijuego.escena, EngineLoop.escenaActual);
            Assert.Same(tareas[0], GameManager.instance.CurrentTarea);
            // Opening the minigame counts one attempt.
            Assert.Equal(1, tareas[0].intentos);
        }

        [Fact]
        public void TareaCompletaPasaSoloAlAreaSiguienteYVolverDejaLosPedidosDondeEstaban()
        {
            Empezar();
            AbrirPrimero();
            Tarea[] tareas = P(0).tareas.ToArray();
            // The state is set to Completa directly, so the test needs no minigame.
            tareas[0].SetEstado(Loader.GetEstadoTarea(EstadosTareas.Completa));
            // Dropping into a later area (2) or back into its own area (0) is rejected; only the
            // next area accepts it.
            Juego.Hacer($"drag {Tarea(0)} {Zona(2)}", $"drag {Tarea(0)} {Zona(0)}");
            Assert.Equal((EstadosTareas.Completa, 0), (tareas[0].GetEstado().id, Status.puntos));
            Juego.Hacer($"drag {Tarea(0)} {Zona(1)}");
            // The accepted move makes the task Terminada, scores 10, hides it, locks area 0 and
            // unlocks area 1.
            Assert.Equal((EstadosTareas.Terminada, 10), (tareas[0].GetEstado().id, Status.puntos));
            Assert.False(Activo(Tarea(0)));
            Assert.True(Activo(Area(0) + "/AreaBloqueo"));
            Assert.False(Activo(Area(1) + "/AreaBloqueo"));
            Assert.Equal("¡Bien hecho! Le toca al siguiente jugador.", Ayuda());
            Juego.Hacer("click TableroPedido/BotonVolver", "wait 0.1");
            Assert.Equal((int)Escenas.KanbanBoardScene, EngineLoop.escenaActual);
            EnLugar(0, -0.5f, Carta(0));
            EnLugar(-6, 1.6f, Carta(1));
        }

        [Fact]
        public void PedidoConSuUltimaTareaGanadaVuelveCompletoYTerminadoSumaSusPuntos()
        {
            Empezar();
            Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso");
            Pedido pedido = P(0);
            // Every task is given one attempt and marked Terminada, then the last one, set as
            // CurrentTarea, is made Completa. This is the state after its minigame has been won.
            foreach (Tarea t in pedido.tareas) { t.intentos = 1; t.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Terminada)); }
            GameManager.instance.CurrentTarea = pedido.tareas[2];
            GameManager.instance.CurrentTarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Completa));
            // With the order done, the click returns to the Kanban board and marks the order
            // EnProcesoCompleto instead of opening its board.
            Juego.Hacer($"click {Carta(0)}", "wait 0.1");
            Assert.Equal((int)Escenas.KanbanBoardScene, EngineLoop.escenaActual);
            Assert.Equal(EstadosPedidos.EnProcesoCompleto, pedido.GetEstado().id);
            Assert.Equal("¡El pedido está completo! Arrástrenlo a Terminado.", Juego.Texto("Ayuda/PanelIzquierdo/Texto"));
            Juego.Hacer($"click {Carta(0)}", "wait 0.1");
            Assert.Equal((int)Escenas.KanbanBoardScene, EngineLoop.escenaActual);
            Juego.Hacer($"drag {Carta(0)} TableroKanban/Terminado");
            Assert.Equal(EstadosPedidos.Terminado, pedido.GetEstado().id);
            // 10 for the move to EnProceso, 10 for the move to Terminado, and 100 for each unit of
            // task cantidad; quantities 1, 2 and 3 give 20 + 600 = 620.
            Assert.Equal(10 + 10 + pedido.tareas.Sum(t => t.cantidad) * 100, Status.puntos);
            Assert.Equal("¡Muy bien! Terminaron su primer pedido.", Juego.Texto("Ayuda/PanelIzquierdo/Texto"));
        }

        [Fact]
        public void HudPausaDetieneRelojYPedidosSalirPreguntaYAvisaElFinal()
        {
            Empezar(s => { s.totalGameTime = 12; s.tiempoEntrePedidoNuevo = 1.6f; });
            // 1.5 s into a 12 s game, the clock reads 00:11.
            Assert.Equal(("00", "11"), (Juego.Texto("CanvasGeneral/Minuto"), Juego.Texto("CanvasGeneral/Segundo")));
            Juego.Hacer("click CanvasGeneral/BotonPausa", "wait 1");
            Assert.Contains("nothing to drag", Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso"));
            // While paused, dragging is refused and neither the elapsed time nor the order count
            // changes over the one-second wait.
            Assert.Equal((1f, 2), (Status.tiempoTranscurrido, Status.GetCantidadPedidos()));
            Juego.Hacer("click CanvasGeneral/PanelPausa/BotonContinuar", "wait 1");
            Assert.Equal((2f, 3), (Status.tiempoTranscurrido, Status.GetCantidadPedidos()));
            bool destello = false;
            // Polls for up to 50 × 0.02 s = 1 s until the minute text leaves white, i.e. the
            // end-of-time warning flash has started.
            for (int i = 0; i < 50 && !destello; i++)
            {
                Juego.Hacer("wait 0.02");
                destello = Juego.Objeto("CanvasGeneral/Minuto").GetComponent<TMPro.TMP_Text>().color != Color.white;
            }
            Assert.True(destello);
            Assert.Equal("Tiempo", Juego.Objeto("CanvasGeneral").GetComponent<AudioSource>().ultimoSonido.name);
            Juego.Hacer("click CanvasGeneral/BotonPausa", "click CanvasGeneral/PanelPausa/BotonSalir");
            Assert.True(Activo("CanvasGeneral/PanelConfirmar"));
            // Answering No only closes the confirmation; the pause panel stays, so BotonSalir can
            // be clicked again.
            Juego.Hacer("click CanvasGeneral/PanelConfirmar/BotonNo");
            Assert.False(Activo("CanvasGeneral/PanelConfirmar"));
            Juego.Hacer("click CanvasGeneral/PanelPausa/BotonSalir", "click CanvasGeneral/PanelConfirmar/BotonSi", "wait 0.1");
            Assert.Equal((int)Escenas.MainMenu, EngineLoop.escenaActual);
            Assert.False(Status.estanJugando);
            // Leaving to the menu ends play and restores a timeScale of 1 after the pause.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void CadaAyudaDePrimeraVezSeMuestraUnaVezPorJuego()
        {
            Empezar();
            Assert.Equal("¡Arrastren un pedido pendiente a En Proceso!", Ayuda());
            Juego.Hacer($"drag {Carta(0)} TableroKanban/EnProceso");
            Assert.Equal("¡Toquen el pedido en proceso para ver sus tareas!", Ayuda());
            Juego.Hacer($"click {Carta(0)}", "wait 0.1");
            Assert.Equal("¡Toquen su tarea para jugar el minijuego!", Ayuda());
            Juego.Hacer("click TableroPedido/BotonVolver", "wait 0.1");
            // Each first-time help is shown once, so later visits to either board show no help.
            Assert.Null(Ayuda());
            Juego.Hacer($"click {Carta(0)}", "wait 0.1");
            Assert.Null(Ayuda());
            Juego.Hacer("click CanvasGeneral/BotonPausa", "click CanvasGeneral/PanelPausa/BotonSalir", "click CanvasGeneral/PanelConfirmar/BotonSi",
                "wait 0.1", "click MainMenuCanvas/BotonEmpezar", "wait 0.5");
            // Starting a new game from the menu shows the first help again, so the "once" holds
            // per game.
            Assert.Equal("¡Arrastren un pedido pendiente a En Proceso!", Ayuda());
        }

        [Fact]
        public void ElKanbanApagaElTesterDeSuPedidoYElDeUnAreaLaLlenaConUnPedidoGenerado()
        {
            Empezar();
            // The sample card is removed, and the id counter stands at 2 after the two starting
            // orders.
            Assert.Null(Juego.Objeto("TableroKanban/Pedidos/PedidoMuestra"));
            Assert.Equal(2, GameManager.instance.GetCurrentIdPedido());
            AbrirPrimero();
            // Enabling the area's tester creates a new order (the counter goes to 3), and the area
            // is recoloured with player 0's background.
            Juego.Objeto(Area(1)).GetComponent<TesterAreaTarea>().enabled = true;
            Juego.Hacer("wait 0.1");
            Assert.Equal(3, GameManager.instance.GetCurrentIdPedido());
            Assert.Equal(Loader.GetJugador(0).colorFondoAreaTarea, Juego.Objeto(Area(1) + "/AreaTareaBackground").GetComponent<UnityEngine.UI.Image>().color);
        }
    }
}
