/*
 * Runs the in-game HUD. Once per second it refreshes the score and the remaining time from
 * GameManager's status, and from ten seconds left it plays a sound and fades the clock from red to
 * white. It also opens the pause and quit panels, saving Time.timeScale when pausing and restoring
 * it when resuming.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

namespace FENNONOR {
    public class CanvasGeneral : MonoBehaviour
    {
        public TextMeshProUGUI textoMinuto;
        public TextMeshProUGUI textoSegundo;
        public TextMeshProUGUI textoPuntos;
        public TextMeshProUGUI textoSonido;

        public GameObject panelPausa;
        public GameObject panelConfirmar;

        [SerializeField]
        private AudioSource audioSource;

        public AudioClip sonidoTiempo;

        /// <summary>
        /// Seconds between HUD refreshes. nextPuntos and nextTiempo hold the Time.time at which
        /// each refresh is next due.
        /// </summary>
        private float delay = 1f;
        private float nextPuntos;
        private float nextTiempo;

        private float timeScalePrevia = 1f;

        /// <summary>
        /// Progress of the red-to-white clock fade. At 1 or more no fade runs; AvisoTiempo sets it
        /// back to 0 to start one.
        /// </summary>
        private float timer = 1f;
        private bool enPausa = false;

        private void Awake()
        {
            panelPausa.SetActive(false);
            panelConfirmar.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
            nextPuntos = Time.time + delay;
            nextTiempo = Time.time + delay;
        
            ActualizarTiempo();
            ActualizarPuntos();
        }

        void FixedUpdate()
        {
            if (Time.time >= nextPuntos)
            {
                ActualizarPuntos();
                nextPuntos = Time.time + delay;
            }

            if (Time.time >= nextTiempo)
            {
                ActualizarTiempo();
                nextTiempo = Time.time + delay;
            }
        
            if (timer < 1f)
            {
                // The fade lasts 0.25 seconds. With a 0.02 fixed step, timer grows by 0.08 per
                // step and passes 1 after 13 steps.
                timer += Time.fixedDeltaTime / 0.25f;
                textoMinuto.color = Color32.Lerp(Color.red, Color.white, timer);
                textoSegundo.color = Color32.Lerp(Color.red, Color.white, timer);
            }
        }

        public void TogglePausa() {

            if (enPausa)
            {
                Time.timeScale = timeScalePrevia;
            } else
            {
                // Stores the current scale so that resuming restores it rather than forcing 1.
                timeScalePrevia = Time.timeScale;    
                Time.timeScale = 0;

                // Updates the sound label's color so it shows the current mute state while paused.
                SetColorSonido();
            }

            enPausa = !enPausa;

            panelPausa.SetActive(enPausa);
        }

        public void ToggleSonido()
        {
            GameManager.instance.ToggleSonido();
            SetColorSonido();
        }

        public void Salir() {
            panelConfirmar.SetActive(true);
        }

        public void CanceladoSalir()
        {
            panelConfirmar.SetActive(false);
        }

        public void ConfirmadoSalir()
        {
            GameManager.instance.CancelarJuego();
            // Time.timeScale is global and survives scene loads, so it is set back to 1 here in
            // case the game was paused.
            Time.timeScale = 1;
            SceneManager.LoadScene((int)Escenas.MainMenu);
        }

        private void ActualizarPuntos()
        {
            textoPuntos.text = GameManager.instance.GetStatus().puntos.ToString();
        }

        private void ActualizarTiempo()
        {
            float tiempoTotal = Loader.GetCurrentGameSetting().totalGameTime;
            float tiempo = GameManager.instance.GetStatus().tiempoTranscurrido;
            float tiempoRestante = tiempoTotal - tiempo;

            // The cast applies before the division. With 125.4 seconds left, 125 / 60 = 2 is shown
            // as "02". The seconds part, 125.4 % 60 = 5.4, is shown as "05".
            textoMinuto.text = ((int)tiempoRestante / 60).ToString("00");
            textoSegundo.text = (tiempoRestante % 60).ToString("00");

            // This runs on every once-per-second refresh, so the sound and the fade repeat each
            // second from 10 seconds left onward.
            if (tiempoRestante <= 10)
            {
                StartCoroutine(AvisoTiempo());
            }
        }

        private void SetColorSonido ()
        {
            if (GameManager.instance.GetEstadoSonido()) {
                textoSonido.color = Color.white;
            } else {
                textoSonido.color = Color.gray;
            }
        }

        private IEnumerator AvisoTiempo()
        {
            audioSource.PlayOneShot(sonidoTiempo);
            yield return new WaitForSeconds(0.25f);
            timer = 0;
        }
    }
}
