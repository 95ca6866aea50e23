/*
 * Runs a memory mini-game. Balls are spawned and launched, and one of them carries the task's
 * figure in the player's color. Ocultar is then called on that ball, all balls stop, and the
 * player has a few seconds to pick the right one. The base class calls ConfigurarJuego on enable
 * to spawn and style the balls. Empezar sets them moving and starts the coroutine chain
 * BolaVisible, BolaInvisible, ActivarElegirBola, and Seleccion ends the round after either a pick
 * or the timeout. clickActivo and isBolaElegida are the state shared between the countdown and
 * Seleccion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNONOR.Mini {

    public class CirculoMiniController : MiniController {
        [Header("Configuracion MiniJuego")]
        public GameObject paredes;
        public SpriteRenderer fondoInterno, fondoExterno;
        public Transform bolaContainer;
        public List<Transform> spawnPoints;
        public Bola bolaPrefab;
        /// <summary>
        /// True only between the opening of the pick window in ActivarElegirBola and its close.
        /// </summary>
        public bool clickActivo = false;

        private List<Bola> bolas = new List<Bola>();
        private Bola player;
        /// <summary>
        /// Lets Seleccion cut the countdown loop short; it is reset to false once the window
        /// closes.
        /// </summary>
        private bool isBolaElegida = false;
        public float tiempoBolaVisible = 4f;
        public float tiempoSeleccionBola = 4f;
        /// <summary>
        /// Whole seconds left for picking. It is decremented before each display, so a 4 second
        /// window first shows 3, then counts down one per second.
        /// </summary>
        private float tiempoRestante;

        private CirculoMiniConfig currentConfig;

        protected override void Start() {
            base.Start();
        }

        protected override void ConfigurarJuego() {
            mensajero.gameObject.SetActive(false);
            contador.gameObject.SetActive(false);

            currentConfig = (CirculoMiniConfig)DeterminarLevel();

            fondoInterno.color = tarea.jugador.colorFondoAreaTarea;
            fondoExterno.color = tarea.jugador.colorFondoAreaTarea;

            //Paredes
            var paredesRenders = paredes.GetComponentsInChildren<SpriteRenderer>();
            foreach(var pared in paredesRenders)
                pared.color = tarea.jugador.color;

            //Bolas
            var tamano = new Vector2(currentConfig.tamanoBola, currentConfig.tamanoBola);
            var velocidad = new Vector2();
            // Spawn points are reused in turn: with 5 balls and 3 points, balls 3 and 4 go to
            // points 0 and 1. The modulo needs at least one spawn point.
            for(int i = 0; i < currentConfig.cantidadBolas; i++) {
                var newBola = Instantiate(bolaPrefab, spawnPoints[i % spawnPoints.Count].position, Quaternion.identity, bolaContainer);
                newBola.transform.localScale = tamano;
                // Both components are drawn between maxVelocidad and 1.5 times it, so with
                // maxVelocidad 4 each lies between 4 and 6, and every launch heads toward positive
                // x and y.
                velocidad.x = Random.Range(currentConfig.maxVelocidad, currentConfig.maxVelocidad * 1.5f);
                velocidad.y = Random.Range(currentConfig.maxVelocidad, currentConfig.maxVelocidad * 1.5f);

                newBola.control = this;
                // Vector2 is a struct, so each ball gets its own copy even though velocidad is
                // reused across iterations.
                newBola.velocidadInicial = velocidad;
                newBola.maxSpeed = currentConfig.maxVelocidad;
                // Ocultar is called on every ball, including the one that ConfigurarPlayer then
                // turns into the player.
                newBola.Ocultar();

                bolas.Add(newBola);
            }
            ConfigurarPlayer();
        }

        private void ConfigurarPlayer() {
            // The first spawned ball is always the player, so cantidadBolas must be at least 1.
            player = bolas[0];
            player.isPlayer = true;
            player.figura.gameObject.SetActive(true);

            player.figura.sprite = tarea.figura.spriteCentrado;
            player.figura.color = tarea.jugador.color;
        }

        public override void Empezar() {
            base.Empezar();
            foreach(var bola in bolas)
                bola.Arrancar();

            StartCoroutine(BolaVisible());
        }

        IEnumerator BolaVisible() {
            yield return new WaitForSeconds(tiempoBolaVisible);
            StartCoroutine(BolaInvisible());
        }

        IEnumerator BolaInvisible() {
            player.Ocultar();
            yield return new WaitForSeconds(currentConfig.tiempoInvisible);
            StartCoroutine(ActivarElegirBola());
        }

        IEnumerator ActivarElegirBola() {
            foreach(var bola in bolas)
                bola.Stop();

            clickActivo = true;
            contador.gameObject.SetActive(true);
            mensajero.gameObject.SetActive(true);
            mensajero.text = "Elige tu bola!";

            // The loop condition is checked once per pass of ElegirBolaActivo, which takes about a
            // second, so a pick ends the loop at the next one-second step.
            var endTime = Time.time + tiempoSeleccionBola;
            tiempoRestante = tiempoSeleccionBola;
            while(Time.time <= endTime && !isBolaElegida) {
                // Yielding the enumerator makes Unity run ElegirBolaActivo as a nested coroutine
                // and wait for it to finish.
                yield return ElegirBolaActivo();
            }

            clickActivo = false;
            // Timeout path: no pick reached Seleccion, so the round counts as lost.
            if(!isBolaElegida) {
                Seleccion(false);
            }

            isBolaElegida = false;
        }

        IEnumerator ElegirBolaActivo() {
            tiempoRestante -= 1;
            audioSource.PlayOneShot(tresSegundos, 0.5f);
            contador.text = ((int)tiempoRestante).ToString();
            yield return new WaitForSeconds(1);
        }

        /// <summary>
        /// Ends the round. A win marks the current task complete, a loss plays the defeat feedback,
        /// and after 2 seconds ChangeLevel loads the board scene. Setting isBolaElegida makes the
        /// countdown loop exit without also calling Seleccion(false).
        /// </summary>
        public void Seleccion(bool correcto) {
            StopCoroutine(ElegirBolaActivo());
            StopCoroutine(ActivarElegirBola());

            isBolaElegida = true;

            if(correcto) {
                Victoria();
                GameManager.instance.CurrentTarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Completa));
            } else {
                Derrota();
            }
            // Invoke finds the method by its name, so ChangeLevel must keep that name.
            Invoke("ChangeLevel", 2f);
        }


    }
}
