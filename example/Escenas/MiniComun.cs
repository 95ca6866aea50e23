/*
 * Holds what every minigame scene shares. Minijuego makes the common objects, hands them to the
 * controller T by field name and returns the controller so the caller can add the game's own
 * pieces. Niveles turns rows of numbers into config assets.
 */
using System;
using System.Linq;
using FENNONOR.Mini;
using UnityEngine;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    // What every minigame scene holds.
    public static partial class EscenasMinijuegos
    {
        /// <summary>Camera, the game's object with its controller, AudioSource, walls and backgrounds, and the canvas with the tutorial.</summary>
        private static T Minijuego<T>(string nombre, string texto, MiniConfig[] niveles) where T : MiniController
        {
            Agregar<Camera>(new GameObject("Main Camera"));
            GameObject juego = Objeto(nombre);
            juego.AddComponent<AudioSource>();
            GameObject paredes = Objeto("Paredes", juego.transform);
            // The four walls, in order left, right, top, bottom; Solidas later sizes their boxes
            // by whether x is zero.
            foreach (var (x, y) in new[] { (-5f, 0f), (5f, 0f), (0f, 4f), (0f, -4f) }) Agregar<SpriteRenderer>(Objeto("Pared", paredes.transform, x, y));
            Transform canvas = Objeto("Canvas").transform;
            canvas.gameObject.AddComponent<Canvas>();
            GameObject panel = Imagen("PanelTutorial", canvas).gameObject;
            ((RectTransform)panel.transform).sizeDelta = new Vector2(20, 12);
            // niveles must hold at least three entries, for lvl1 to lvl3; a shorter array throws
            // here. The tutorial text is passed as written.
            T control = Agregar<T>(juego, ("lvl1", niveles[0]), ("lvl2", niveles[1]), ("lvl3", niveles[2]), ("paredes", paredes),
                ("fondoExterno", Agregar<SpriteRenderer>(Objeto("FondoExterno", juego.transform))), ("fondoInterno", Agregar<SpriteRenderer>(Objeto("FondoInterno", juego.transform))),
                ("panelTutorial", panel), ("moco", Imagen("Moco", panel.transform, -3, 0)), ("textoTutorial", Texto("Texto", panel.transform, "", 1, 0)), ("texto", texto),
                ("mensajero", Texto("Mensajero", canvas, "", 0, 4.5f)), ("contador", Texto("Contador", canvas, "", 6, 4.5f)));
            control.empezarButton = Boton("BotonEmpezar", canvas, control.Empezar, 0, -3);
            return control;
        }

        private static MiniConfig[] Niveles<T>(Action<T, float[]> poner, params float[][] valores) where T : MiniConfig
        {
            // Creates one ScriptableObject per row, fills it through poner and casts it to the
            // base type. ToArray runs the whole query at once, so each call yields new instances.
            return valores.Select(v => { T config = ScriptableObject.CreateInstance<T>(); poner(config, v); return (MiniConfig)config; }).ToArray();
        }
    }
}
