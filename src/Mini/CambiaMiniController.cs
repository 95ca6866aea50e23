/*
 * Runs a timed card mini-game on a grid of nine sprites. ConfigurarJuego fills a configured number
 * of cells with the task's figure in the player's color and fills the rest with other figure and
 * color pairs. Empezar adds click colliders and starts the countdown, and Comparar scores each
 * clicked card. Clicking a card that already shows the target pair loses; clicking any other card
 * converts it, and converting every non-target card wins. The errorHecho and juegoTerminado flags
 * tell the Contador coroutine when Comparar has already ended the round.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using FENNONOR;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace FENNONOR.Mini
{
    public class CambiaMiniController : MiniController
    {
        [Header("Configuracion MiniJuego")]
        public GameObject paredes;
        public SpriteRenderer fondoInterno;
        public SpriteRenderer fondoExterno;
        public SpriteRenderer[] renderFiguras = new SpriteRenderer[9];
        CambiaMiniConfig currentConfig;

        private int cuentaCorrectos = 0;
        private float tiempoDisponible;
        private float tiempoRestante;

        private bool errorHecho;
        private bool juegoTerminado;
        private Coroutine corrutinaContador;
        List<Jugador> jugadoresMezclados;
        List<Figura> figurasMezcladas;

        protected override void ConfigurarJuego()
        {
            currentConfig = (CambiaMiniConfig)DeterminarLevel();

            mensajero.gameObject.SetActive(false);

            fondoInterno.color = tarea.jugador.colorFondoAreaTarea;
            fondoExterno.color = tarea.jugador.colorFondoAreaTarea;

            foreach (SpriteRenderer pared in paredes.GetComponentsInChildren<SpriteRenderer>())
            {
                pared.color = tarea.jugador.color;
            }

            bool listo = false;

            // Places cantidadCorrectas target cards in distinct empty slots by drawing random
            // indices 0 to 8 until an empty one turns up; this relies on the slots starting
            // without sprites and on cantidadCorrectas not exceeding the slot count, or the inner
            // loop never ends.
            for (int i = 0; i < currentConfig.cantidadCorrectas; i++)
            {
                listo = false;
                while (!listo)
                {
                    SpriteRenderer cartaRender = renderFiguras[UnityEngine.Random.Range(0, 9)];
                    if (cartaRender.sprite == null)
                    {
                        cartaRender.sprite = tarea.figura.sprite500;
                        cartaRender.color = tarea.jugador.color;
                        listo = true;
                    }
                }
            }

            // armar lista mezclada de jugadores y figuras para hacer la seleccion de las variaciones
            jugadoresMezclados = Loader.GetJugadores().OrderBy(a => System.Guid.NewGuid()).ToList();
            figurasMezcladas = Loader.GetFiguras().OrderBy(a => System.Guid.NewGuid()).ToList();

            // Scratch object whose SpriteRenderer ArmarRandom reuses for every filler pick; it is
            // destroyed once the grid is full.
            go = new GameObject("cambia");
            go.AddComponent<SpriteRenderer>();

            // Relleno lo que queda en blanco
            for (int i = 0; i < renderFiguras.Length; i++)
            {
                SpriteRenderer cartaRender = renderFiguras[i];
                if (cartaRender.sprite == null)
                {
                    SpriteRenderer spriteRender = ArmarRandom();
                    // ArmarRandom hands back the same shared renderer every time, so its sprite
                    // and color are copied out right away.
                    cartaRender.sprite = spriteRender.sprite;
                    cartaRender.color = spriteRender.color;
                }

            }

            Destroy(go);

            tiempoDisponible = currentConfig.tiempoDisponible;
            contador.text = tiempoDisponible.ToString();
        }

        public override void Empezar()
        {
            base.Empezar();
            foreach (SpriteRenderer sr in renderFiguras)
            {
                // Terminar and Contador later look these colliders up to disable them, so they
                // must exist before either runs.
                sr.gameObject.AddComponent<BoxCollider2D>();
            }

            corrutinaContador = StartCoroutine(Contador());
        }

        public void Comparar(GameObject apretado)
        {
            SpriteRenderer renderApretado = apretado.GetComponent<SpriteRenderer>();
            if (renderApretado != null)
            {
                // A card already showing the target pair, whether placed at setup or converted by
                // an earlier click, counts as a mistake.
                if (renderApretado.sprite == tarea.figura.sprite500 && renderApretado.color == tarea.jugador.color)
                {
                    errorHecho = true;
                    Terminar();
                    Resultado(false);
                }
                else
                {
                    cuentaCorrectos++;
                    // Win once every non-target card is converted: with 9 slots and
                    // cantidadCorrectas 6, the third correct click wins.
                    if (cuentaCorrectos == renderFiguras.Length - currentConfig.cantidadCorrectas)
                    {
                        juegoTerminado = true;
                        Terminar();
                        Resultado(true);
                    }
                    renderApretado.sprite = tarea.figura.sprite500;
                    renderApretado.color = tarea.jugador.color;
                }
            }
        }

        public void Terminar()
        {
            // Needs Empezar to have run first, since it stops the countdown started there and
            // disables the colliders added there.
            StopCoroutine(corrutinaContador);
            foreach (SpriteRenderer sr in renderFiguras)
            {
                sr.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        void Resultado(bool correcto)
        {
            mensajero.gameObject.SetActive(true);
            if (correcto)
            {
                Victoria();
                GameManager.instance.CurrentTarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Completa));
            }
            else
            {
                Derrota();
            }
            // ChangeLevel is invoked by name after 2 seconds, leaving the win or loss message on
            // screen meanwhile.
            Invoke("ChangeLevel", 2f);
        }




        IEnumerator Contador()
        {
            contador.gameObject.SetActive(true);
            float endTime = Time.time + tiempoDisponible;
            // The loop checks every 0.25 seconds, so running out of time can be noticed up to a
            // quarter second late; a mistake or a win ends the wait early.
            while (Time.time <= endTime && !errorHecho && !juegoTerminado)
            {
                yield return new WaitForSeconds(0.25f);
                tiempoRestante = endTime - Time.time;
                // Rounds the remaining time up for display: 4.6 s shows 5 and 0.1 s shows 1.
                contador.text = ((int)tiempoRestante + 1).ToString();
            }


            // A win or a mistake was already reported by Comparar, so only a timeout falls through
            // to report a loss here.
            if (errorHecho || juegoTerminado)
            {
                yield break;
            }

            foreach (SpriteRenderer sr in renderFiguras)
            {
                sr.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
            contador.text = 0.ToString(); //para mostrar tiempo agotado
            Resultado(false);
        }

        SpriteRenderer armado;
        private GameObject go;

        SpriteRenderer ArmarRandom()
        {
            armado = go.GetComponent<SpriteRenderer>();

            int cartaRandom = UnityEngine.Random.Range(0, figurasMezcladas.Count);
            armado.sprite = figurasMezcladas.ElementAt(cartaRandom).sprite500;

            int colorRandom = UnityEngine.Random.Range(0, jugadoresMezclados.Count);
            
            armado.color = jugadoresMezclados.ElementAt(colorRandom).color;

            // Rerolls by recursion whenever the random pick equals the task's own figure and
            // color, so filler cards never match the target.
            if (armado.sprite == tarea.figura.sprite500 && armado.color == tarea.jugador.color)
            {
                armado = ArmarRandom();
            }
            return armado;
        }
    }
}
