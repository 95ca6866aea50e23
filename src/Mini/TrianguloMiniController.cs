/*
 * Runs a tracking mini-game. A Rotador spins and sways while the player's Triangulo is visible;
 * then that triangle's Ocultar resets its color, the rotation stops, and the player must click
 * their own triangle before a short countdown ends. Empezar starts the timed chain Visible,
 * Ocultar, Invisible, ActivarSeleccion. Clicks reach Seleccion only while clickActivo is true, and
 * isSeleccionHecha keeps the countdown from reporting a second result.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using FENNONOR.Mini.Triangulos;

namespace FENNONOR.Mini {
	public class TrianguloMiniController : MiniController {
		[Header("Configuracion MiniJuego")]
		public GameObject paredes;
		public SpriteRenderer fondoInterno, fondoExterno;
		public Rotador rotador;
		public SpriteRenderer figuraCentral;
		public Triangulo player;
		public AudioSource sonidoRuleta;

		public string mensajeSeleccion = "Elige!";

		private TrianguloMiniConfig currentConfig;

		private bool clickActivo = false;
		private bool isSeleccionHecha = false;
		private Coroutine corrutinaContador;



		protected override void ConfigurarJuego() {
            currentConfig = (TrianguloMiniConfig)DeterminarLevel();

			mensajero.gameObject.SetActive(false);
			contador.gameObject.SetActive(false);

			fondoInterno.color = tarea.jugador.colorFondoAreaTarea;
			fondoExterno.color = tarea.jugador.colorFondoAreaTarea;

			var paredesRenders = paredes.GetComponentsInChildren<SpriteRenderer>();
			foreach(var pared in paredesRenders)
				pared.color = tarea.jugador.color;

			figuraCentral.sprite = tarea.figura.spriteCentrado;
			figuraCentral.color = tarea.jugador.color;

			rotador.velocidadHorizontal = currentConfig.velocidadHorizontal;
			rotador.rangoHorizontal = currentConfig.rangoHorizontal;
			// Starts 0.1 inside the left edge of the sway range. At or beyond the edge, Rotador
			// would flip direction on every step instead of moving away.
			rotador.transform.position = new Vector3(-rotador.rangoHorizontal + .1f, 0, 0);
			// Random.Range(-1, 2) gives -1, 0 or 1, so the speed is 90, 100 or 110 percent of the
			// config value; 300 becomes 270, 300 or 330.
			rotador.velocidadRotacion = currentConfig.velocidadRotacion + (Random.Range(-1, 2)) * (currentConfig.velocidadRotacion * .1f);

			player.isPlayer = true;
		}

		public override void Empezar() {
			base.Empezar();
			rotador.Arrancar();

			sonidoRuleta.Play();

			// Reset so that each start begins with clicks blocked and no pick recorded.
			clickActivo = false;
			isSeleccionHecha = false;

			StartCoroutine(Visible());
		}

		IEnumerator Visible() {
			yield return new WaitForSeconds(currentConfig.tiempoVisible);
			Ocultar();
		}

		void Ocultar() {
			player.Ocultar();
			StartCoroutine(Invisible());
		}

		IEnumerator Invisible() {
			yield return new WaitForSeconds(currentConfig.tiempoInvisible);

			ActivarSeleccion();
		}

		void ActivarSeleccion() {
			// Rotation and the roulette sound stop before clicks are enabled, so the triangles
			// stand still while the player chooses.
			rotador.Stop();
			sonidoRuleta.Stop();

			mensajero.text = mensajeSeleccion;
			mensajero.gameObject.SetActive(true);

			corrutinaContador = StartCoroutine(Contador());

			clickActivo = true;
		}

		IEnumerator Contador() {
			contador.gameObject.SetActive(true);
			var endTime = Time.time + currentConfig.tiempoSeleccion;
			
			while(Time.time <= endTime && !isSeleccionHecha) {
				yield return new WaitForSeconds(.25f);
				float tiempoRestante = endTime - Time.time;
				// The +1 rounds the display up, so 1.2 s left shows 2.
				contador.text = ((int)tiempoRestante + 1).ToString();
			}

			if(isSeleccionHecha)
				yield break;

			// Timeout: clicks are blocked before the loss is reported.
			clickActivo = false;
			contador.text = 0.ToString();
			Resultado(false);
		}

		public void Seleccion(bool isPlayer) {
			// Clearing clickActivo first makes Triangulo ignore any further click.
			clickActivo = false;
			isSeleccionHecha = true;

			StopCoroutine(corrutinaContador);
			Resultado(isPlayer);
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

 		//Controlado por el click script
		public bool isClickActivo() {
			return clickActivo;
		}
	}
}
