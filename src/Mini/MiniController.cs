/*
 * Base for the mini-games. On enable it takes the current task from GameManager, lets the subclass
 * build the round in ConfigurarJuego, fills the tutorial, and listens for GameManager's
 * end-of-time event, which stops all coroutines. Subclasses share the Victoria, Derrota and
 * ChangeLevel feedback and choose their level config through DeterminarLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace FENNONOR.Mini {
	public class MiniController : MonoBehaviour {
		[Header("Archivos Configuracion")]
        public MiniConfig lvl1;
        public MiniConfig lvl2;
        public MiniConfig lvl3;

		[Header("Tutorial")]
		public GameObject panelTutorial;
		public Image moco;
		public TextMeshProUGUI textoTutorial;
		[TextArea]
		public string texto;
		public TextMeshProUGUI mensajero;
		public TextMeshProUGUI contador;
		public ParticleSystem particulasVictoria;
		public string mensajeVictoria = "Correcto!";
		public string mensajeDerrota = "Buuuu!";
		public Button empezarButton;

		[Header("Sonido")]
		public AudioClip victoriaClip;
        public AudioClip musica;
		public AudioClip derrotaClip;
		public AudioClip tresSegundos;

		protected AudioSource audioSource;
        protected Tarea tarea;

		/// <summary>
		/// Runs before Start, so tarea is already set when the subclass's ConfigurarJuego runs, and
		/// the music clip is assigned before Start plays it.
		/// </summary>
		protected virtual void OnEnable() {
			audioSource = GetComponent<AudioSource>();
			if(audioSource != null) {
				audioSource.clip = musica;
			}

			tarea = GameManager.instance.CurrentTarea;
			ConfigurarJuego();
			ConfigurarTutorial();
			GameManager._OnFinTiempo += OnJuegoTerminado;
		}

		protected virtual void OnDestroy() {
			GameManager._OnFinTiempo -= OnJuegoTerminado;
		}

		protected virtual void Start() {
			audioSource.Play();
		}

		protected virtual void Update() {

		}

		protected virtual MiniConfig DeterminarLevel() {
			// tarea.cantidad selects the level asset, and any value outside 1 to 3, such as 0 or
			// 4, falls back to lvl1. Subclasses cast the result, so each slot must hold their own
			// config type.
			switch(tarea.cantidad) {
				case 1: 
					return lvl1;
				case 2:
					return lvl2;
				case 3:
					return lvl3;
				default:
					return lvl1;
			}
		}

		protected virtual void ConfigurarJuego() {

		}

		protected virtual void ConfigurarTutorial() {
			if(panelTutorial == null || moco == null)
				return;

			moco.sprite = tarea.jugador.spriteMoco;

			// |color| becomes '#' plus an 8-digit RGBA hex; opaque red gives #FF0000FF.
			var textoTmp = texto.Replace("|figura|", tarea.figura.idMini.ToString());
			textoTmp = textoTmp.Replace("|color|", "#" + ColorUtility.ToHtmlStringRGBA(tarea.jugador.color));
			textoTutorial.text = textoTmp;

			panelTutorial.SetActive(true);
		}

		public virtual void Empezar() {
			empezarButton.gameObject.SetActive(false);
			panelTutorial.SetActive(false);
		}

		protected virtual void Victoria() {
			if(mensajero != null)
				mensajero.text = mensajeVictoria;
			if(particulasVictoria != null)
				Instantiate(particulasVictoria);
			if(audioSource != null && victoriaClip != null) {
				// The music stops so that the victory clip plays alone.
				audioSource.Stop();
				audioSource.PlayOneShot(victoriaClip);
			}
		}

		protected virtual void Derrota() {
			if(mensajero != null) {
				mensajero.text = mensajeDerrota;
				// The defeat clip plays only when mensajero is set, and unlike Victoria, the music
				// keeps playing.
				audioSource.PlayOneShot(derrotaClip);
			}
		}

		protected void ChangeLevel() {
			// Subclasses call this by name through Invoke, 2 seconds after a result.
			SceneManager.LoadScene((int)Escenas.TableroPedido);
		}

		protected void OnJuegoTerminado() {
			StopAllCoroutines();
		}
	}
}
