/*
 * Runs a memory mini-game on nine slots. cantidadCorrectas of them show the task's figure in the
 * player's color, and the rest show random other figure and color pairs. After a memorize period
 * with the covers lifted, the covers return and the player taps them; each tap goes through
 * Comparar. A wrong tap, finding all targets or running out of time ends the round through
 * Terminar and Resultado. validPosition records the target slots, and errorHecho and
 * juegoTerminado let the tapping countdown stop without reporting a second result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace FENNONOR.Mini {
	public class RememberMiniController : MiniController {
		[Header("Configuracion MiniJuego")]
		public GameObject paredes;
		public SpriteRenderer fondoInterno, fondoExterno;
		public GameObject tapas;
		public SpriteRenderer[] renderFiguras = new SpriteRenderer[9];

		private RememberMiniConfig currentConfig;
		private int cuentaCorrectos = 0;
		private float tiempoDisponible;
		private float tiempoDisponibleMemoria;
		private float tiempoRestante;
		private bool errorHecho = false;
		private bool juegoTerminado = false;
		private Coroutine corrutinaContador;
		/// <summary>
		/// Indexed the same way as renderFiguras and each Tapa's index; true marks a slot holding
		/// the target.
		/// </summary>
		private bool[] validPosition = new bool[9];
		private List<Jugador> jugadoresMezclados;
		private List<Figura> figurasMezcladas;
		private GameObject go;
		private SpriteRenderer armado;

		protected override void ConfigurarJuego() {
        	currentConfig = (RememberMiniConfig)DeterminarLevel();

            mensajero.gameObject.SetActive(false);
			// Cleared so that only the slots chosen below count as targets.
			for(int n = 0; n < validPosition.Length; n++) {
				validPosition[n] = false;
			}

			tapas.SetActive(true);
			var tapasRenders = tapas.GetComponentsInChildren<SpriteRenderer>();
			foreach(var tapa in tapasRenders)
				tapa.color = tarea.jugador.color;

			fondoInterno.color = tarea.jugador.colorFondoAreaTarea;
			fondoExterno.color = tarea.jugador.colorFondoAreaTarea;

			var paredesRenders = paredes.GetComponentsInChildren<SpriteRenderer>();
			foreach(var pared in paredesRenders)
				pared.color = tarea.jugador.color;

            var validFigura = false;
            var random = 0;
			for(int n = 0; n < currentConfig.cantidadCorrectas; n++) {
				validFigura = false;
				// Retries random slots until one has no sprite yet, so cantidadCorrectas must not
				// exceed the number of slots left empty in the scene.
				while(!validFigura) {
					// Integer Random.Range excludes the upper bound, giving 0 to 8.
					random = Random.Range(0, 9);
					var render = renderFiguras[random];
					if(render.sprite == null) {
						render.sprite = tarea.figura.sprite500;
						render.color = tarea.jugador.color;
						validPosition[random] = true;
						validFigura = true;
					}
				}
			}

			// Ordering by fresh Guids shuffles the player and figure lists.
			jugadoresMezclados = Loader.GetJugadores().OrderBy(a => System.Guid.NewGuid()).ToList();
			figurasMezcladas = Loader.GetFiguras().OrderBy(a => System.Guid.NewGuid()).ToList();
			// Scratch object whose SpriteRenderer ArmarRandom fills. Each result is copied into
			// its slot before the next call, and the object is destroyed afterwards.
			go = new GameObject("cambia");
			go.AddComponent<SpriteRenderer>();
			
			for(int n = 0; n < renderFiguras.Length; n++) {
				var render = renderFiguras[n];
				if(render.sprite == null) {
					var rendernuevo = ArmarRandom();
					render.sprite = rendernuevo.sprite;
					render.color = rendernuevo.color;
				}
			}
			Destroy(go);

			tiempoDisponible =  currentConfig.tiempoDisponible;
			tiempoDisponibleMemoria = currentConfig.tiempoDisponibleMemoria;
			// The memorize time is shown first because ContadorMemoria runs before Contador.
			contador.text = tiempoDisponibleMemoria.ToString();
		}

		public override void Empezar() {
			base.Empezar();
			StartCoroutine(ContadorMemoria());
		}

		public void Comparar(int index) {
			// Wrong slot: the round is lost at once.
			if(!validPosition[index]) {
				errorHecho = true;
				Terminar();
				Resultado(false);
				return;
			}
            else
            {
			    cuentaCorrectos++;
			    // A win needs exactly cantidadCorrectas correct taps; each Tapa hides itself after
			    // its click, so one slot cannot be counted twice.
			    if(cuentaCorrectos == currentConfig.cantidadCorrectas) {
				    juegoTerminado = true;
				    Terminar();
				    Resultado(true);
			    }
            }
		}

		public void Terminar() {
			// corrutinaContador is set only when tapping starts, and taps cannot happen earlier
			// because the covers are hidden while memorizing. Hiding the covers here also blocks
			// further taps.
			StopCoroutine(corrutinaContador);
			tapas.SetActive(false);
		}

		void Resultado(bool correcto) {
			mensajero.gameObject.SetActive(true);
			if(correcto) {
				Victoria();
				GameManager.instance.CurrentTarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Completa));
			}
			else
				Derrota();

			Invoke("ChangeLevel", 2f);
		}

		IEnumerator ContadorMemoria() {
			mensajero.gameObject.SetActive(true);
			mensajero.text = "Recuerda!";

			// Lifting the covers reveals the figures for the memorize period.
			tapas.SetActive(false);
			var endTime = Time.time + tiempoDisponibleMemoria;

			while(Time.time <= endTime) {
				yield return new WaitForSeconds(0.25f);
				tiempoRestante = endTime - Time.time;
				// The +1 rounds up, so 2.4 s left shows 3.
				contador.text = ((int)tiempoRestante + 1).ToString();
			}

			contador.text = 0.ToString();

			tapas.SetActive(true);
			corrutinaContador = StartCoroutine(Contador());
		}

		IEnumerator Contador() {
			mensajero.gameObject.SetActive(true);
			mensajero.text = "Toca!";

			contador.gameObject.SetActive(true);
			var endTime = Time.time + tiempoDisponible;

			while(Time.time <= endTime && !errorHecho && !juegoTerminado) {
				yield return new WaitForSeconds(.25f);
				tiempoRestante = endTime - Time.time;
				contador.text = ((int)tiempoRestante + 1).ToString();
			}

			// A tap already ended the round in Comparar.
			if(errorHecho || juegoTerminado)
				yield break;

			contador.text = 0.ToString();
			Terminar();

			Resultado(false);
		}

		/// <summary>
		/// Builds a random figure and color pair that differs from the target pair, retrying
		/// recursively until it does. It returns the same renderer on go every time, so the caller
		/// must copy the values before calling again.
		/// </summary>
		private SpriteRenderer ArmarRandom() {
			armado = go.GetComponent<SpriteRenderer>();
			var randomNumber = Random.Range(0, figurasMezcladas.Count);
			armado.sprite = figurasMezcladas.ElementAt(randomNumber).sprite500;
			armado.color = jugadoresMezclados.ElementAt(Random.Range(0, jugadoresMezclados.Count)).color;
			if(armado.sprite == tarea.figura.sprite500 && armado.color == tarea.jugador.color) {
				armado = ArmarRandom();
			}
			return armado;
		}
	}
}
