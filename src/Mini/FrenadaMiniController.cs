/*
 * Runs a timing mini-game. A Motor moves until the player presses the figure button, and the round
 * is won if IsEnlaCabezona then reports true. ConfigurarJuego styles the scene from the level
 * config, and Empezar starts the motor and the Contador countdown. Either Terminar, called by the
 * button, or the countdown running out leads to one Resultado call. isFrenoHecho keeps the
 * countdown from also reporting a loss after a press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FENNONOR.Mini.Frenada;
using TMPro;

namespace FENNONOR.Mini {
	public class FrenadaMiniController : MiniController {
		[Header("Configuracion MiniJuego")]
		public GameObject paredes;
		public SpriteRenderer fondoInterno, fondoExterno;
		public GameObject botonFigura;
		public Image ImagenBotonFigura;
		public Motor movil;
		public SpriteRenderer cabezona;
		[SerializeField]
		private GameObject testButton;

		private float tiempoDisponible;
		private float tiempoRestante;
		private bool isFrenoHecho = false;
		private Coroutine corrutinaContador;

		private FrenadaMiniConfig currentConfig;

		/// <summary>
		/// Runs the base setup first, then hides the message; testButton is optional and is hidden
		/// only if assigned.
		/// </summary>
		protected override void OnEnable() {
			base.OnEnable();
			mensajero.gameObject.SetActive(false);
			if(testButton != null) {
				testButton.SetActive(false);
			}
		}

		protected override void ConfigurarJuego() {
            currentConfig = (FrenadaMiniConfig)DeterminarLevel();

            fondoInterno.color = tarea.jugador.colorFondoAreaTarea;
			fondoExterno.color = tarea.jugador.colorFondoAreaTarea;
			SpriteRenderer[] paredesSprites = paredes.GetComponentsInChildren<SpriteRenderer>();
			foreach(var pared in paredesSprites)
				pared.color = tarea.jugador.color;

			ImagenBotonFigura.sprite = tarea.figura.sprite500;
			ImagenBotonFigura.color = tarea.jugador.color;
			cabezona.color = tarea.jugador.colorFondoAreaTarea;
			// Only the y scale follows tamanioCabezona, so 1.5 makes the target half again as tall
			// while x and z stay at 1.
			cabezona.transform.localScale = new Vector3(1, currentConfig.tamanioCabezona, 1);
			movil.GetComponentInChildren<SpriteRenderer>().color = tarea.jugador.color;
            movil.speed = currentConfig.maxVelocidad;

			tiempoDisponible = currentConfig.tiempoDisponible;
			contador.text = tiempoDisponible.ToString();
		}

		public override void Empezar() {
			base.Empezar();
			movil.Arrancar();
			botonFigura.SetActive(true);

			corrutinaContador = StartCoroutine(Contador());
		}

		/// <summary>
		/// Stopping the stored Coroutine handle ends the countdown. Disabling both button
		/// components stops the event system from sending further presses, so Terminar cannot run
		/// twice.
		/// </summary>
		public void Terminar() {
			StopCoroutine(corrutinaContador);
			isFrenoHecho = true;
			botonFigura.GetComponentInChildren<MultiImageButton>().enabled = false;
			botonFigura.GetComponentInChildren<BotonFigura>().enabled = false;

			StartCoroutine(GetResult());
		}

		IEnumerator GetResult() {
			yield return new WaitForSeconds(0.025f);
			Resultado(movil.IsEnlaCabezona());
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

		IEnumerator Contador() {
			contador.gameObject.SetActive(true);
			var endTime = Time.time + tiempoDisponible;

			// Updates every quarter second. The +1 rounds the display up, so 4.3 s left shows 5
			// and 0.6 s shows 1.
			while(Time.time <= endTime && !isFrenoHecho) {
				yield return new WaitForSeconds(.25f);
				tiempoRestante = endTime - Time.time;
				contador.text = ((int)tiempoRestante + 1).ToString();
			}

			// A press already ended the round through Terminar and Resultado.
			if(isFrenoHecho)
				yield break;

			// Time ran out: the button is locked and the motor stopped before the loss is
			// reported, so a late press cannot produce a second result.
			botonFigura.GetComponentInChildren<MultiImageButton>().enabled = false;
			botonFigura.GetComponentInChildren<BotonFigura>().enabled = false;
			contador.text = 0.ToString();
			movil.Stop();

			Resultado(false);
		}
	}
}
