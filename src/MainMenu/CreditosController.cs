/*
 * Plays looping credits. After a pause, a black overlay fades in, the text scrolls upward, and the
 * overlay fades out again; the cycle repeats until Stop clears isVisible and stops the coroutine.
 * ShowCreditos resets the overlay's alpha and starts Bucle, keeping its handle for Stop. The
 * text's starting position is captured only on the first pass, so every later cycle starts from
 * the same x and z.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using FENNONOR.Tableros;

namespace FENNONOR.MainMenu
{
    public class CreditosController : MonoBehaviour
    {
        [SerializeField] private Image fondoCredito;
        [SerializeField] private TextMeshProUGUI textMeshProComponent;
        [SerializeField] private Image fondoNegro;
        [SerializeField] private float scrollSpeed = 5f;
        [SerializeField] private float tiempoKha = 3f;
        [SerializeField] private float tiempoFadeIn = 3f;
        [SerializeField] private int modificadorMarq = 1000;
        private Color colorFondoNegro;
        private RectTransform textRectTransform;
        private Vector3 startPos;
        private TextMeshProUGUI cloneTextObject;
        private bool isVisible = false;
        private bool startPosGuardada = false;
        private Coroutine corrutinaBucle;

        private void Awake()
        {
            textRectTransform = textMeshProComponent.GetComponent<RectTransform>();
            colorFondoNegro = fondoNegro.color;
            cloneTextObject = Instantiate(textMeshProComponent);
        }

        public void ShowCreditos()
        {
            // The alpha is reset before the coroutine starts, so each showing begins with a fully
            // transparent overlay.
            colorFondoNegro.a = 0;
            fondoNegro.color = colorFondoNegro;
            isVisible = true;
            corrutinaBucle = StartCoroutine(Bucle());
        }

        public void Stop()
        {
            isVisible = false;
            StopCoroutine(corrutinaBucle);
            Debug.Log("fin stop");
        }

        IEnumerator Bucle()
        {
            float tiempoTranscurridoFade = 0;
            fondoNegro.enabled = false;
            textMeshProComponent.enabled = false;
            // The scroll distance scales the text's preferred height by the screen height over
            // modificadorMarq. For example, a preferred height of 500, a modificadorMarq of 1000
            // and a 1080-pixel screen give 540.
            float height = textMeshProComponent.preferredHeight / modificadorMarq * Screen.height;
            float scrollPosition = 0;

            while (isVisible)
            {
                // The pause of tiempoKha seconds comes before every cycle, including the first.
                yield return new WaitForSeconds(tiempoKha);

                tiempoTranscurridoFade = 0;
                fondoNegro.enabled = true;

                while (tiempoTranscurridoFade <= tiempoFadeIn)
                {
                    tiempoTranscurridoFade += Time.deltaTime;
                    // Alpha rises linearly from 0 to 1 over tiempoFadeIn seconds. For example,
                    // with tiempoFadeIn 3, alpha is 0.5 after 1.5 seconds.
                    colorFondoNegro.a = tiempoTranscurridoFade / tiempoFadeIn;
                    fondoNegro.color = colorFondoNegro;
                    yield return null;
                }

                textMeshProComponent.enabled = true;

                // The position is saved only after the first fade-in. Later cycles reuse it
                // instead of the position where the previous scroll ended.
                if (!startPosGuardada)
                {
                    startPos = textRectTransform.position;
                    startPosGuardada = true;
                }

                scrollPosition = 0;

                while (scrollPosition < height)
                {
                    // The height is recomputed if the text changed while scrolling, so the scroll
                    // end follows new content.
                    if (textMeshProComponent.havePropertiesChanged) height = textMeshProComponent.preferredHeight / modificadorMarq * Screen.height;
                    // Only y moves: it is the scroll offset wrapped by height, while x and z stay
                    // at the saved start.
                    textRectTransform.position = new Vector3(startPos.x, scrollPosition % height, startPos.z);
                    // Speed is scaled by screen height, so the crossing time is the same at any
                    // resolution. With scrollSpeed 5, the text moves 5% of the screen height per
                    // second.
                    scrollPosition = scrollPosition + scrollSpeed * Time.deltaTime * Screen.height / 100f;
                    yield return null;
                }

                tiempoTranscurridoFade = 0;

                // The fade-out lasts a quarter of the fade-in; with tiempoFadeIn 3 it takes 0.75
                // seconds.
                while (tiempoTranscurridoFade <= tiempoFadeIn * .25f)
                {
                    tiempoTranscurridoFade += Time.deltaTime;
                    colorFondoNegro.a = 1 - (tiempoTranscurridoFade / (tiempoFadeIn * .25f));
                    fondoNegro.color = colorFondoNegro;
                    yield return new WaitForEndOfFrame();
                }

                fondoNegro.enabled = false;
            }
            yield return null;
        }
    }
}
