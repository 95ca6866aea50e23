/*
 * Builds the Triangulos wheel scene and the CambiaFiguras and RememberMe grid scenes, each on top
 * of Minijuego and Niveles. The wheel is six triangles around a rotating parent, one of them
 * marked as the player's. The grids come from Cuadricula, nine renderers in reading order.
 * RememberMe lays a second grid of covers over its figures, with an index tying each cover to its
 * place.
 */
using System.Linq;
using FENNONOR.Mini;
using FENNONOR.Mini.CambiarFiguras;
using FENNONOR.Mini.Remember;
using FENNONOR.Mini.Triangulos;
using UnityEngine;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    // Scenes 5, 8 and 9: the minigames of figures on a wheel or a grid of nine places.
    public static partial class EscenasMinijuegos
    {
        public static void Triangulos()
        {
            var control = Minijuego<TrianguloMiniController>("Triangulos",
                "Recuerda tu triángulo y síguelo con la vista: cuando la ruleta de <color=|color|><sprite=|figura|></color> pare, tócalo.",
                Niveles<TrianguloMiniConfig>((c, v) => { c.velocidadRotacion = v[0]; c.rangoHorizontal = v[1]; c.velocidadHorizontal = v[2]; c.tiempoVisible = v[3]; c.tiempoInvisible = v[4]; c.tiempoSeleccion = v[5]; },
                    new[] { 150f, 1, 2, 3, 2, 3 }, new[] { 300f, 2.5f, 5, 2.5f, 3, 2.5f }, new[] { 500f, 4, 10, 2, 4, 2 }));
            GameObject rotador = Objeto("Rotador", control.transform);
            for (int i = 0; i < 6; i++)
            {
                // Six triangles on a circle of radius 2, one every 60°: i=0 sits at (2, 0) and i=2
                // at (-1, 1.73). Only i=2 is white, and that one becomes the player.
                var render = Agregar<SpriteRenderer>(Objeto("Triangulo", rotador.transform, 2 * Mathf.Cos(i * Mathf.PI / 3), 2 * Mathf.Sin(i * Mathf.PI / 3)),
                    ("sprite", Sprite.Placeholder("Triangulo")), ("color", i == 2 ? Color.white : Color.black));
                render.gameObject.AddComponent<BoxCollider2D>();
                var triangulo = Agregar<Triangulo>(render.gameObject, ("control", control));
                if (i == 2) control.player = triangulo;
            }
            // The central figure sits on the rotating parent with no offset, at the center of the
            // wheel.
            control.figuraCentral = Agregar<SpriteRenderer>(Objeto("FiguraCentral", rotador.transform));
            control.rotador = Agregar<Rotador>(rotador, ("figuraCentral", control.figuraCentral.transform));
            control.sonidoRuleta = rotador.AddComponent<AudioSource>();
        }

        public static void CambiaFiguras()
        {
            var control = Minijuego<CambiaMiniController>("CambiaFiguras",
                "Toca las figuras hasta que todas sean <color=|color|><sprite=|figura|></color>. ¡No toques las que ya lo son!",
                Niveles<CambiaMiniConfig>((c, v) => { c.cantidadCorrectas = (int)v[0]; c.tiempoDisponible = v[1]; }, new[] { 6f, 6 }, new[] { 5f, 6 }, new[] { 3f, 6 }));
            control.renderFiguras = Cuadricula(control.transform, "Figuras", "Figura");
            foreach (var render in control.renderFiguras) Agregar<Figuras>(render.gameObject, ("scriptController", control));
        }

        public static void RememberMe()
        {
            var control = Minijuego<RememberMiniController>("RememberMe",
                "Recuerda dónde están las <color=|color|><sprite=|figura|></color>: cuando se tapen, destápalas todas.",
                Niveles<RememberMiniConfig>((c, v) => { c.cantidadCorrectas = (int)v[0]; c.tiempoDisponible = v[1]; c.tiempoDisponibleMemoria = v[2]; },
                    new[] { 2f, 6, 4 }, new[] { 3f, 5, 3 }, new[] { 4f, 5, 2 }));
            control.renderFiguras = Cuadricula(control.transform, "Figuras", "Figura");
            // A second grid at the same places as the figures; only the covers get colliders, so
            // they are what a click hits.
            var tapas = Cuadricula(control.transform, "Tapas", "Tapa");
            for (int i = 0; i < tapas.Length; i++)
            {
                tapas[i].sprite = Sprite.Placeholder("Tapa");
                tapas[i].gameObject.AddComponent<BoxCollider2D>();
                // The index is the cover's place in the grid, which matches the figure at the same
                // index in renderFiguras.
                Agregar<Tapa>(tapas[i].gameObject, ("index", i), ("scriptController", control));
            }
            // The field gets the Tapas group, the parent of every cover.
            control.tapas = tapas[0].transform.parent.gameObject;
        }

        private static SpriteRenderer[] Cuadricula(Transform padre, string nombre, string lugar)
        {
            Transform grupo = Objeto(nombre, padre).transform;
            // x = (i%3-1)*2.5 gives -2.5, 0 and 2.5; y = (1-i/3)*2.5 puts row 0 at the top. For
            // example i=5 lands at (2.5, 0), so the order runs left to right from the top left.
            return Enumerable.Range(0, 9).Select(i => Agregar<SpriteRenderer>(Objeto(lugar, grupo, (i % 3 - 1) * 2.5f, (1 - i / 3) * 2.5f))).ToArray();
        }
    }
}
