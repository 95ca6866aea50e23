/*
 * Builds the Kanban board scene and the order board scene, which share the help panels from
 * EscenaMainMenu.Ayuda and the HUD built by Hud. The Kanban board gets three columns from Zona,
 * each a drop zone that accepts a given set of order states. The order board gets its task area
 * and task card prefabs from Prefabs. Hud wires the pause, sound and exit buttons to a single
 * CanvasGeneral.
 */
using System.Linq;
using FENNONOR.Tableros;
using UnityEngine;
using UnityEngine.UI;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    public static class EscenaKanban
    {
        public static void Construir()
        {
            Agregar<Camera>(new GameObject("Main Camera"));
            // The help controller is kept so it can be handed to the board's controller as
            // canvasAyuda.
            AyudaController ayuda = EscenaMainMenu.Ayuda();
            EscenaTableroPedido.Hud();
            GameObject tablero = Objeto("TableroKanban");
            tablero.AddComponent<AudioSource>();
            Texto("Titulo", tablero.transform, "Kanban", 0, 5);
            Zona("Pendiente", tablero.transform, -6, NombresDropZoneKanban.Pendiente, EstadosPedidos.Pendiente);
            // Columns at x -6, 0 and 6. Pendiente accepts only pending orders, EnProceso also
            // accepts orders in progress or finished in progress, and Terminado accepts the
            // finished ones.
            Zona("EnProceso", tablero.transform, 0, NombresDropZoneKanban.EnProceso, EstadosPedidos.Pendiente, EstadosPedidos.EnProceso, EstadosPedidos.EnProcesoCompleto);
            Zona("Terminado", tablero.transform, 6, NombresDropZoneKanban.Terminado, EstadosPedidos.EnProcesoCompleto, EstadosPedidos.Terminado);
            GameObject pedidos = Objeto("Pedidos", tablero.transform);
            // The sample card left in the scene: its tester fills it when the board is played alone.
            GameObject muestra = Prefabs.Pedido(pedidos.transform);
            muestra.name = "PedidoMuestra";
            muestra.transform.position = new Vector3(-6, 3, 0);
            // The sample gets a new, empty Pedido asset.
            muestra.GetComponent<PedidoController>().pedido = ScriptableObject.CreateInstance<Pedido>();
            muestra.AddComponent<TesterResumenPedido>();
            // Prefabs.Pedido() without a parent returns the prefab. The acomodador sits at (-6,
            // 3), the same place as the sample card, with cards 1.4 apart, and hidden orders
            // appear at y 8.
            Agregar<TableroKanbanController>(tablero, ("resumenPedidoPrefab", Prefabs.Pedido()), ("pedidosContainer", pedidos),
                ("canvasAyuda", ayuda), ("pedidoNuevoClip", Prefabs.Sonido("PedidoNuevo")), ("pedidoTerminadoClip", Prefabs.Sonido("PedidoTerminado")),
                ("acomodador", Agregar<AcomodadorController>(Objeto("Acomodador", tablero.transform, -6, 3), ("separacion", 1.4f))),
                ("spawnPedidosOcultos", Objeto("SpawnPedidos", tablero.transform, -6, 8).transform));
        }

        /// <summary>A column: the sprite that flashes, its box on the DropZone layer and the states it accepts.</summary>
        private static void Zona(string nombre, Transform padre, float x, NombresDropZoneKanban id, params EstadosPedidos[] aceptados)
        {
            // The column sits at y -0.5, with a transparent sprite and a 4×9 box on the DropZone
            // layer.
            GameObject zona = Objeto(nombre, padre, x, -0.5f);
            zona.layer = LayerMask.NameToLayer("DropZone");
            Agregar<SpriteRenderer>(zona, ("color", new Color(1, 1, 1, 0)));
            Agregar<BoxCollider2D>(zona, ("size", new Vector2(4, 9)));
            Agregar<DropZoneController>(zona, ("idDropZone", id), ("colorError", Prefabs.colorError),
                ("estadoPedidosAceptados", aceptados.Select(Loader.GetEstadoPedido).ToList()));
            Texto("Nombre", zona.transform, nombre, x, 4.3f);
        }
    }

    public static class EscenaTableroPedido
    {
        public static void Construir()
        {
            Agregar<Camera>(new GameObject("Main Camera"));
            EscenaMainMenu.Ayuda();
            Hud();
            GameObject tablero = Objeto("TableroPedido");
            tablero.AddComponent<AudioSource>();
            GameObject areas = Objeto("AreaTablero", tablero.transform);
            ((RectTransform)areas.transform).sizeDelta = new Vector2(18, 8);
            areas.AddComponent<HorizontalLayoutGroup>();
            var control = Agregar<TableroPedidoController>(tablero, ("areaTablero", areas.transform),
                ("areaTareaPrefab", Prefabs.AreaTarea()), ("tareaPrefab", Prefabs.Tarea()));
            Boton("BotonVolver", tablero.transform, control.VuelveAkanban, -8, -5.5f);
        }

        /// <summary>The HUD of both boards: time left, points, pause with sound and exit, and the exit's question.</summary>
        public static CanvasGeneral Hud()
        {
            Transform canvas = Objeto("CanvasGeneral").transform;
            canvas.gameObject.AddComponent<Canvas>();
            // Both panels hang from the HUD canvas.
            GameObject pausa = Objeto("PanelPausa", canvas), confirmar = Objeto("PanelConfirmar", canvas);
            // Full-screen and half-transparent over the boards, as the minigames' tutorial panel: the pointer can't reach beneath them.
            foreach (GameObject panel in new[] { pausa, confirmar })
            {
                Agregar<Image>(panel, ("color", new Color(0, 0, 0, 0.5f)));
                ((RectTransform)panel.transform).sizeDelta = new Vector2(20, 12);
            }
            // Minutes and seconds are separate texts, placed either side of x 0.
            var hud = Agregar<CanvasGeneral>(canvas.gameObject, ("textoMinuto", Texto("Minuto", canvas, "", -0.5f, 6)),
                ("textoSegundo", Texto("Segundo", canvas, "", 0.5f, 6)), ("textoPuntos", Texto("Puntos", canvas, "", 8, 6)),
                ("panelPausa", pausa), ("panelConfirmar", confirmar), ("audioSource", canvas.gameObject.AddComponent<AudioSource>()),
                ("sonidoTiempo", Prefabs.Sonido("Tiempo")));
            Boton("BotonPausa", canvas, hud.TogglePausa, -8, 6);
            // Pause and Continue both call TogglePausa.
            Boton("BotonContinuar", pausa.transform, hud.TogglePausa, 0, 1);
            // The sound button's text is created after the controller, so it is assigned to
            // textoSonido by name here.
            Campo(hud, "textoSonido", Texto("TextoSonido", Boton("BotonSonido", pausa.transform, hud.ToggleSonido, 0, 0).transform, "Sonido"));
            Boton("BotonSalir", pausa.transform, hud.Salir, 0, -1);
            Texto("Pregunta", confirmar.transform, "¿Salir del juego?", 0, -2);
            // Yes and No call the controller's confirm and cancel methods for leaving.
            Boton("BotonSi", confirmar.transform, hud.ConfirmadoSalir, -1, -3);
            Boton("BotonNo", confirmar.transform, hud.CanceladoSalir, 1, -3);
            return hud;
        }
    }
}
