/*
 * Builds the game's scenes from code and drives them from typed text commands. Iniciar registers
 * one builder per scene under its Escenas index, loads the main menu and runs two frames. Ejecutar
 * turns one typed line into a click, drag, slider value, wait, hierarchy listing or quit. Both run
 * their work inside Capturar, which points EngineLoop.salida at a StringWriter for the duration,
 * so whatever gets logged comes back as the command's reply. Buscar turns slash paths into
 * objects, and Mostrar prints the active hierarchy in the same path form that Buscar reads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace FENNONOR.Ejemplo
{
    // The typed commands: click, drag, set, wait, show, quit.
    public static class Consola
    {
        public static string Iniciar()
        {
            return Capturar(() =>
            {
                EngineLoop.Reiniciar();
                EngineLoop.RegistrarEscena((int)Escenas.MainMenu, "MainMenu", EscenaMainMenu.Construir);
                EngineLoop.RegistrarEscena((int)Escenas.KanbanBoardScene, "KanbanBoardScene", EscenaKanban.Construir);
                EngineLoop.RegistrarEscena((int)Escenas.TableroPedido, "TableroPedido", EscenaTableroPedido.Construir);
                EngineLoop.RegistrarEscena((int)Escenas.MinijuegoCirculos, "MinijuegoCirculos", EscenasMinijuegos.Circulos);
                EngineLoop.RegistrarEscena((int)Escenas.MinijuegoTriangulos, "MinijuegoTriangulos", EscenasMinijuegos.Triangulos);
                EngineLoop.RegistrarEscena((int)Escenas.MinijuegoFrenada, "MinijuegoFrenada", EscenasMinijuegos.Frenada);
                EngineLoop.RegistrarEscena((int)Escenas.MinijuegoCambiaFiguras, "MinijuegoCambiaFiguras", EscenasMinijuegos.CambiaFiguras);
                EngineLoop.RegistrarEscena((int)Escenas.MinijuegoRememberMe, "MinijuegoRememberMe", EscenasMinijuegos.RememberMe);
                EngineLoop.RegistrarEscena((int)Escenas.FinJuego, "FinJuego", EscenaFinJuego.Construir);
                // The load uses the same enum index under which the MainMenu builder was
                // registered just above, so every registration has to come before it.
                SceneManager.LoadScene((int)Escenas.MainMenu);
                EngineLoop.Frame();
                EngineLoop.Frame();
            });
        }

        /// <summary>
        /// Splits the line on spaces and matches the first word together with the count of parts. A
        /// blank line returns "" without running a frame. click, drag and set each run one frame
        /// even when their target is missing, so the reply shows the state after the action.
        /// </summary>
        public static string Ejecutar(string linea)
        {
            // Empty entries are dropped, so "click  A/B" still has two parts; paths therefore
            // can't hold spaces.
            string[] partes = linea.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0) return "";
            return Capturar(() =>
            {
                switch (partes[0])
                {
                    // The when guards send a wrong count of parts, such as "click" alone or "set
                    // A" without a value, to the default case, which prints the usage.
                    case "click" when partes.Length == 2:
                        if (!EventSystem.Click(Buscar(partes[1]))) EngineLoop.Log($"nothing to click at {partes[1]}");
                        EngineLoop.Frame();
                        break;
                    case "drag" when partes.Length == 3:
                        GameObject destino = Buscar(partes[2]);
                        // Logs when the destination path finds nothing or when Drag reports false.
                        if (destino == null || !EventSystem.Drag(Buscar(partes[1]), destino)) EngineLoop.Log($"nothing to drag from {partes[1]} onto {partes[2]}");
                        EngineLoop.Frame();
                        break;
                    case "set" when partes.Length == 3:
                        Slider slider = Buscar(partes[1])?.GetComponent<Slider>();
                        // An object without a Slider, or with an inactive or disabled one, is
                        // logged rather than set. The value is parsed with the invariant culture,
                        // so "0.5" reads the same under any locale, and a word that is not a
                        // number throws out of Ejecutar.
                        if (slider == null || !slider.isActiveAndEnabled) EngineLoop.Log($"no slider at {partes[1]}");
                        else slider.value = float.Parse(partes[2], CultureInfo.InvariantCulture);
                        EngineLoop.Frame();
                        break;
                    case "wait" when partes.Length == 2:
                        // No extra Frame here: advancing time is left to Esperar.
                        EngineLoop.Esperar(float.Parse(partes[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        // Without a path every root is listed; any parts after the path are
                        // ignored.
                        Mostrar(partes.Length > 1 ? partes[1] : null);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        EngineLoop.Log("commands: click PATH | drag PATH ONTO | set PATH VALUE | wait SECONDS | show [PATH] | quit");
                        break;
                }
            });
        }

        /// <summary>
        /// The finally block puts the previous writer back even when the action throws, so a failed
        /// parse leaves logging where it was. The exception then propagates, and the text captured
        /// so far is not returned.
        /// </summary>
        private static string Capturar(Action accion)
        {
            TextWriter antes = EngineLoop.salida;
            var texto = new StringWriter();
            EngineLoop.salida = texto;
            try { accion(); }
            finally { EngineLoop.salida = antes; }
            return texto.ToString();
        }

        /// <summary>The object at a hierarchy path; a number stands for the child at that place.</summary>
        public static GameObject Buscar(string ruta)
        {
            // Slashes at either end are trimmed, so "/Canvas/Boton/" and "Canvas/Boton" are the
            // same path.
            string[] partes = ruta.Trim('/').Split('/');
            // Among roots with the same name the active one wins: sorting by !activeSelf puts
            // false (active) first, and OrderBy keeps the scene order among equals.
            Transform t = EngineLoop.Raices().Where(r => r.name == partes[0]).OrderBy(r => !r.activeSelf).FirstOrDefault()?.transform;
            for (int i = 1; i < partes.Length && t != null; i++)
            {
                // A numeric segment is a child index: "Paredes/2" is the third child, and an index
                // past childCount gives null and ends the loop. A child whose name is all digits
                // can only be reached by its index.
                t = int.TryParse(partes[i], out int n)
                    ? (n < t.childCount ? t.GetChild(n) : null)
                    : t.Cast<Transform>().Where(h => h.name == partes[i]).OrderBy(h => !h.gameObject.activeSelf).FirstOrDefault();
            }
            return t?.gameObject;
        }

        /// <summary>
        /// Returns the object's name, or its sibling index when a sibling shares that name. The
        /// four walls named "Pared" print as 0 to 3, which Buscar reads back as indices. A root has
        /// no parent, so it always prints by name.
        /// </summary>
        private static string Nombre(Transform t)
        {
            return t.parent != null && t.parent.Cast<Transform>().Count(h => h.name == t.name) > 1 ? t.GetSiblingIndex().ToString() : t.name;
        }

        private static void Mostrar(string ruta)
        {
            var raices = ruta == null ? EngineLoop.Raices().ToList() : new[] { Buscar(ruta) }.Where(g => g != null).ToList();
            // Only a path that resolves to nothing is reported; listing an empty scene prints
            // nothing.
            if (raices.Count == 0 && ruta != null) EngineLoop.Log($"nothing at {ruta}");
            foreach (var raiz in raices)
            {
                // Rebuilds the path of the parents so a subtree shown by path still prints full
                // paths, for example "Triangulos/Paredes/0".
                string prefijo = raiz.transform.parent == null ? "" : string.Join("/", Ancestros(raiz.transform.parent)) + "/";
                Mostrar(raiz.transform, prefijo);
            }
        }

        private static string[] Ancestros(Transform t)
        {
            // Recurses up to the root first, so the root's name comes first in the array.
            return t == null ? new string[0] : Ancestros(t.parent).Append(Nombre(t)).ToArray();
        }

        private static void Mostrar(Transform t, string prefijo)
        {
            // An object that is inactive in the hierarchy ends its whole subtree, since none of
            // its children can be active either.
            if (!t.gameObject.activeInHierarchy) return;
            string ruta = prefijo + Nombre(t);
            var linea = new StringBuilder($"{ruta} {t.position}");
            // A UI graphic at the scene's root, outside any canvas (CreditosController's clone of its text), is not drawn.
            bool dibujado = t.parent != null || t.GetComponent<Canvas>() != null;
            TMP_Text texto = t.GetComponent<TMP_Text>();
            // Newlines are escaped so each object stays on a single output line; colors print as
            // RGBA hex.
            if (texto != null && texto.enabled && dibujado) linea.Append($" \"{texto.text.Replace("\n", "\\n")}\" #{ColorUtility.ToHtmlStringRGBA(texto.color)}");
            Image imagen = t.GetComponent<Image>();
            if (imagen != null && imagen.enabled && dibujado) linea.Append($" image:{imagen.sprite?.name ?? "-"} #{ColorUtility.ToHtmlStringRGBA(imagen.color)}");
            SpriteRenderer render = t.GetComponent<SpriteRenderer>();
            // Unlike UI graphics, a SpriteRenderer is listed whether or not it has a parent or a
            // Canvas.
            if (render != null && render.enabled) linea.Append($" sprite:{render.sprite?.name ?? "-"} #{ColorUtility.ToHtmlStringRGBA(render.color)}");
            Slider slider = t.GetComponent<Slider>();
            // A Slider is printed whenever the component exists, enabled or not.
            if (slider != null) linea.Append($" slider:{slider.value.ToString(CultureInfo.InvariantCulture)}");
            EngineLoop.Log(linea.ToString());
            foreach (Transform hijo in t) Mostrar(hijo, ruta + "/");
        }
    }
}
