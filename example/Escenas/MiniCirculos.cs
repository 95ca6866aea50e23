/*
 * Builds the Circulos and Frenada minigame scenes. Each one starts from Minijuego, which makes the
 * camera, walls, canvas and controller, and gets three level configs from Niveles. Solidas then
 * gives the walls colliders, and the game's own bodies are added on top. The ball is built once
 * and turned into a prefab; the moving piece and its button stay in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using FENNONOR.Mini;
using FENNONOR.Mini.Frenada;
using UnityEngine;
using static FENNONOR.Ejemplo.Escena;

namespace FENNONOR.Ejemplo
{
    // Scenes 3 and 6: the minigames of bodies that move inside the walls, moved by the stand-in physics.
    public static partial class EscenasMinijuegos
    {
        public static void Circulos()
        {
            // Each array is one level, read in the order the lambda assigns. Level 1 has 3 balls
            // of size 1, speed up to 2 and 2 seconds hidden; level 3 has 6 balls of size 0.6. The
            // count is truncated by the int cast.
            var control = Minijuego<CirculoMiniController>("Circulos",
                "Mira la bola con tu <color=|color|><sprite=|figura|></color>: cuando se esconda y las bolas paren, tócala.",
                Niveles<CirculoMiniConfig>((c, v) => { c.cantidadBolas = (int)v[0]; c.tamanoBola = v[1]; c.maxVelocidad = v[2]; c.tiempoInvisible = v[3]; },
                    new[] { 3f, 1, 2, 2 }, new[] { 4f, 0.8f, 3, 3 }, new[] { 6f, 0.6f, 4, 4 }));
            Solidas(control.paredes);
            control.bolaContainer = Objeto("Bolas", control.transform).transform;
            Transform spawns = Objeto("Spawns", control.transform).transform;
            // Six spawn points in two rows. x = i%3*3-3 gives -3, 0 and 3, and the first three sit
            // at y 1.5, the rest at -1.5; for example i=4 lands at (0, -1.5).
            control.spawnPoints = Enumerable.Range(0, 6).Select(i => Objeto("Spawn", spawns, i % 3 * 3 - 3, i < 3 ? 1.5f : -1.5f).transform).ToList();
            GameObject bola = Objeto("Bola");
            Agregar<SpriteRenderer>(bola, ("sprite", Sprite.Placeholder("Bola")));
            bola.AddComponent<BoxCollider2D>();
            // A bounciness of 1 makes the balls keep their speed when they bounce.
            Agregar<Rigidbody2D>(bola, ("sharedMaterial", new PhysicsMaterial2D { name = "Rebote", bounciness = 1 }));
            Agregar<AudioSource>(bola, ("clip", new AudioClip { name = "Rebote" }));
            // The Figura child's SpriteRenderer becomes the ball's figura, and gray is its normal
            // color.
            control.bolaPrefab = EngineLoop.Prefab(Agregar<Bola>(bola, ("figura", Agregar<SpriteRenderer>(Objeto("Figura", bola.transform))), ("colorNormal", Color.gray)));
        }

        public static void Frenada()
        {
            // Levels shrink the head from 2 to 1, cut the time from 6 to 4 and raise the top speed
            // from 3 to 7.
            var control = Minijuego<FrenadaMiniController>("Frenada",
                "Frena tu <color=|color|><sprite=|figura|></color> dentro de la franja: toca el botón cuando pase por ella.",
                Niveles<FrenadaMiniConfig>((c, v) => { c.tamanioCabezona = v[0]; c.tiempoDisponible = v[1]; c.maxVelocidad = v[2]; },
                    new[] { 2f, 6, 3 }, new[] { 1.5f, 5, 5 }, new[] { 1f, 4, 7 }));
            // Relies on Camera.main returning the camera that Minijuego has just made.
            Camera.main.gameObject.AddComponent<CameraShake>();
            // One clip object is shared by all four walls' Tope components.
            var choque = new AudioClip { name = "Choque" };
            foreach (var pared in Solidas(control.paredes))
            {
                pared.AddComponent<AudioSource>();
                Agregar<Tope>(pared, ("choque", choque));
            }
            control.cabezona = Agregar<SpriteRenderer>(Objeto("Cabezona", control.transform, 0, 1.5f), ("sprite", Sprite.Placeholder("Cabezona")));
            // The 2 by 1 trigger box around the head is the band the piece has to stop inside.
            Agregar<BoxCollider2D>(control.cabezona.gameObject, ("isTrigger", true), ("size", new Vector2(2, 1)));
            GameObject movil = Objeto("Movil", control.transform, 0, -3);
            movil.AddComponent<Rigidbody2D>();
            Agregar<BoxCollider2D>(movil, ("size", new Vector2(0.5f, 0.5f)));
            Agregar<SpriteRenderer>(Objeto("Figura", movil.transform, 0, -3), ("sprite", Sprite.Placeholder("Movil")));
            control.movil = movil.AddComponent<Motor>();
            // The button goes under the messenger's parent, which is the minigame canvas.
            control.ImagenBotonFigura = Imagen("BotonFigura", control.mensajero.transform.parent, 0, -3);
            control.botonFigura = control.ImagenBotonFigura.gameObject;
            control.botonFigura.AddComponent<MultiImageButton>();
            Agregar<BotonFigura>(control.botonFigura, ("control", control), ("motor", control.movil));
            control.botonFigura.SetActive(false);
        }

        /// <summary>Gives each wall a solid box: the side walls tall, the others wide.</summary>
        private static List<GameObject> Solidas(GameObject paredes)
        {
            // With the walls at (±5, 0) and (0, ±4), the side boxes are 1×9 and span y -4.5 to
            // 4.5, and the top and bottom boxes are 11×1 and span x -5.5 to 5.5, so they overlap
            // at the corners.
            var lista = paredes.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
            foreach (var pared in lista)
                Agregar<BoxCollider2D>(pared, ("size", pared.transform.localPosition.x != 0 ? new Vector2(1, 9) : new Vector2(11, 1)));
            return lista;
        }
    }
}
