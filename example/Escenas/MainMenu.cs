/*
 * Builds the main menu and end-of-game scenes in code. Each builder makes the camera and canvas
 * objects, adds controllers whose fields are filled through Agregar's name/value pairs, and wires
 * button listeners to the controllers' methods. The options and credits panels are hidden only
 * once their contents and buttons exist, and their opening buttons show them and then call the
 * controller's show method. Ayuda builds the help panels and is reused by the board scenes.
 */
using FENNONOR.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    public static class EscenaMainMenu
    {
        public static void Construir()
        {
            Agregar<GameManager>(new GameObject("GameManager"));
            Ayuda();
            Agregar<Camera>(new GameObject("Main Camera"));
            Transform canvas = Objeto("MainMenuCanvas").transform;

            // The sound button is built inline so that its text becomes the controller's
            // textoSonido; the listener further down reaches the Button again through that text's
            // parent.
            TMPro.TextMeshProUGUI textoSonido = Texto("TextoSonido", Boton("BotonSonido", canvas, null, 8, -4).transform, "Sonido");
            Button empezar = Boton("BotonEmpezar", canvas, null, 0, -3);
            // The controller must exist before the listeners below, since they call its methods.
            var menu = Agregar<MainMenuController>(canvas.gameObject, ("botonEmpezar", empezar), ("textoSonido", textoSonido));
            empezar.onClick.AddListener(menu.LoadKanbanScene);
            textoSonido.transform.parent.GetComponent<Button>().onClick.AddListener(menu.ToggleSonido);
            Boton("BotonSalir", canvas, menu.Salir, 8, -5);
            for (int n = 3; n <= 6; n++)
            {
                // The copy gives each lambda its own count; capturing n itself would make every
                // button see the loop's final value, 7. The buttons sit at x = n*2-9, so at -3,
                // -1, 1 and 3.
                int cantidad = n;
                Boton($"BotonJugadores{n}", canvas, () => menu.SetPlayerCount(cantidad), n * 2 - 9, 3);
            }
            Transform areas = Objeto("AreasPanel", Objeto("ColorPanel", canvas).transform).transform;
            // Six panels at x = i*2-5, from -5 to 5 in steps of 2.
            for (int i = 0; i < 6; i++) Imagen($"Panel{i}", areas, i * 2 - 5, 0);

            GameObject panelOpciones = Objeto("OpcionesPanel", Objeto("Opciones", canvas).transform);
            // The controller goes on the panel's parent "Opciones", so hiding the panel leaves the
            // controller's object active.
            var opciones = Agregar<OpcionesController>(panelOpciones.transform.parent.gameObject,
                ("textoTiempoJuego", Texto("TextoTiempoJuego", panelOpciones.transform, "", -2, 1)),
                ("textoSegundosEntrePedidos", Texto("TextoSegundosEntrePedidos", panelOpciones.transform, "", -2, -1)),
                ("sliderTiempoJuego", Deslizador("SliderTiempoJuego", panelOpciones.transform, 1, 6, 1)),
                ("sliderSegundosEntrePedidos", Deslizador("SliderSegundosEntrePedidos", panelOpciones.transform, 1, 8, -1)));
            // Both sliders call Changed and ignore the new value.
            opciones.sliderTiempoJuego.onValueChanged.AddListener(v => opciones.Changed());
            opciones.sliderSegundosEntrePedidos.onValueChanged.AddListener(v => opciones.Changed());
            // Guardar saves and then hides; Volver only hides, so changes made on the sliders are
            // not saved.
            Boton("BotonGuardar", panelOpciones.transform, () => { opciones.Save(); panelOpciones.SetActive(false); }, 2, -3);
            Boton("BotonVolver", panelOpciones.transform, () => panelOpciones.SetActive(false), -2, -3);
            panelOpciones.SetActive(false);
            Boton("BotonOpciones", canvas, () => { panelOpciones.SetActive(true); opciones.OnShow(); }, -8, -4);

            GameObject creditos = Objeto("CreditosPanel", canvas);
            var controlCreditos = Agregar<CreditosController>(creditos,
                ("fondoCredito", Imagen("FondoCredito", creditos.transform)),
                ("fondoNegro", Agregar<Image>(Objeto("FondoNegro", creditos.transform), ("color", Color.black))),
                ("textMeshProComponent", Texto("TextoCreditos", creditos.transform, "FENNONOR\nUn juego de Kanban\nGracias por jugar")));
            // The panel is activated before ShowCreditos is called; closing calls Stop before
            // hiding it.
            Boton("BotonCreditos", canvas, () => { creditos.SetActive(true); controlCreditos.ShowCreditos(); }, -8, -5);
            Boton("BotonCerrarCreditos", creditos.transform, () => { controlCreditos.Stop(); creditos.SetActive(false); }, 8, 4);
            creditos.SetActive(false);
        }

        private static Slider Deslizador(string nombre, Transform padre, float minimo, float maximo, float y)
        {
            // With whole numbers, game time runs from 1 to 6 and the seconds between orders from 1
            // to 8.
            return Agregar<Slider>(Objeto(nombre, padre, 2, y), ("minValue", minimo), ("maxValue", maximo), ("wholeNumbers", true));
        }

        /// <summary>The help panels that every scene but the minigames holds.</summary>
        public static AyudaController Ayuda()
        {
            GameObject ayuda = Objeto("Ayuda");
            GameObject derecho = Objeto("PanelDerecho", ayuda.transform, 6, 2);
            GameObject izquierdo = Objeto("PanelIzquierdo", ayuda.transform, -6, 2);
            // The Canvas goes on the Ayuda object itself. Each side panel holds children named
            // Moco and Texto, so paths such as Ayuda/PanelIzquierdo/Texto reach them.
            return Agregar<AyudaController>(ayuda, ("canvas", Agregar<Canvas>(ayuda)),
                ("panelDerecho", derecho), ("imagenDerecha", Imagen("Moco", derecho.transform, 5, 2)), ("textoDerecha", Texto("Texto", derecho.transform, "", 7, 2)),
                ("panelIzquierdo", izquierdo), ("imagenIzquierda", Imagen("Moco", izquierdo.transform, -7, 2)), ("textoIzquierda", Texto("Texto", izquierdo.transform, "", -5, 2)));
        }
    }

    public static class EscenaFinJuego
    {
        public static void Construir()
        {
            Agregar<Camera>(new GameObject("Main Camera"));
            Transform canvas = Objeto("FinCanvas").transform;
            Texto("Titulo", canvas, "Fin del juego", 0, 4);
            // The three texts start empty and are handed to FinJuegoController.
            var fin = Agregar<FinJuegoController>(canvas.gameObject,
                ("puntosNro", Texto("PuntosNro", canvas, "", 2, 2)),
                ("cantPedidosTerminados", Texto("CantPedidosTerminados", canvas, "", 2, 0)),
                ("efectividadTareas", Texto("EfectividadTareas", canvas, "", 2, -2)));
            Boton("BotonMenu", canvas, fin.MainMenu, 0, -4);
        }
    }
}
