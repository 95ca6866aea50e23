/*
 * Shows help messages in one of two side panels, each pairing a text with a random sprite from
 * spritesMocos. Awake takes the shared GameStatus from GameManager.instance, so GameManager must
 * be set up first. Most methods register their text with status.AgregarAyudaMostrada and show it
 * only when that returns 0, which happens on the text's first registration. Error messages instead
 * appear on a coin flip and hide themselves after a delay through a coroutine.
 */
using TMPro;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FENNONOR {
    public class AyudaController : MonoBehaviour
    {
        public Canvas canvas;
        public GameObject panelDerecho;
        public Image imagenDerecha;
        public TextMeshProUGUI textoDerecha;

        public GameObject panelIzquierdo;
        public Image imagenIzquierda;
        public TextMeshProUGUI textoIzquierda;

        private GameStatus status;
        /// <summary>
        /// One sprite per Jugador from Loader.GetSpritesMocos; ArmarMensaje indexes it at random,
        /// so it needs at least one entry.
        /// </summary>
        private List<Sprite> spritesMocos;

        /// <summary>
        /// Set by MostrarMoverPedidoHaciaProceso and cleared by Ocultar. While it is true,
        /// MostrarMoverPedidoHaciaTerminado returns early, so its left panel cannot replace the
        /// right-panel message that is waiting.
        /// </summary>
        [SerializeField] private bool mostrandoPendiente;
        [SerializeField] private bool primerClickTareaMostrado;

        /// <summary>
        /// Static, so it can be read through the class. Only the first instance's Awake assigns it.
        /// </summary>
        public static MensajesAyuda constantesMensaje;

        public enum PanelAyuda {
            Derecho,
            Izquierdo
        }

        public static AyudaController instance;

        private void Awake()
        {
            if (instance == null)
            {
                status = GameManager.instance.GetStatus();
                constantesMensaje = Loader.GetConstantesMensaje();
                spritesMocos = Loader.GetSpritesMocos();

                primerClickTareaMostrado = false;

                instance = this;
            } else if (instance != this) {
                Destroy(gameObject);
            }

            Ocultar();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Hides both panels and clears mostrandoPendiente. Both Show overloads call this first, so
        /// at most one panel is visible at a time.
        /// </summary>
        public void Ocultar() {
            panelDerecho.SetActive(false);
            panelIzquierdo.SetActive(false);

            mostrandoPendiente = false;
        }

        private GameObject GetPanel(PanelAyuda panel) {
            return panel == PanelAyuda.Derecho
                ? panelDerecho
                : panelIzquierdo;
        }

        private void ArmarMensaje(string mensaje, PanelAyuda panel) {
            if (panel == PanelAyuda.Derecho)
            {
                textoDerecha.text = mensaje;
                // Random.Range with int bounds excludes the upper bound, so with 3 sprites the
                // index is 0, 1 or 2.
                imagenDerecha.sprite = spritesMocos[Random.Range(0, spritesMocos.Count)];
            } else {
                textoIzquierda.text = mensaje;
                imagenIzquierda.sprite = spritesMocos[Random.Range(0, spritesMocos.Count)];
            }
        }
        
        /// <summary>
        /// Timed variant. WaitForSeconds counts scaled time, so while Time.timeScale is 0 the panel
        /// stays up.
        /// </summary>
        private IEnumerator Show(GameObject panel, float seconds) {
            Ocultar();

            panel.SetActive(true);
            yield return new WaitForSeconds(seconds);
            panel.SetActive(false);
        }

        private void Show (GameObject panel)
        {
            Ocultar();
            panel.SetActive(true);
        }

        public void Mostrar (string mensaje, PanelAyuda panel, float seconds = 0) 
        {
            // Cancels any earlier timed Show. Otherwise its delayed SetActive(false) could hide
            // this new message too early.
            StopAllCoroutines();
            ArmarMensaje(mensaje, panel);

            // The default of 0 leaves the panel up until Ocultar or another message replaces it.
            // Any other value, such as 1.5f, hides it after that many seconds.
            if (seconds == 0) {
                Show(GetPanel(panel));
                return;
            }
            
            StartCoroutine(Show(GetPanel(panel), seconds));
        }

        public void MostrarMoverPedidoHaciaProceso(bool show = true) {
            // The counter is touched only when show is true. It returns 0 only on the first
            // registration since the last status.Reset, so this message appears once per game.
            if (show && status.AgregarAyudaMostrada(constantesMensaje.MoverPedidoHaciaProceso) == 0) {
                ArmarMensaje(constantesMensaje.MoverPedidoHaciaProceso, PanelAyuda.Derecho);
                Show(panelDerecho);
                // Must come after Show, because Show calls Ocultar, which would clear the flag
                // again.
                mostrandoPendiente = true;
            } 
        }

        public void MostrarHacerClickPedidoEnProceso() {
            if (status.AgregarAyudaMostrada(constantesMensaje.HacerClickPedidoEnProceso) == 0) {
                ArmarMensaje(constantesMensaje.HacerClickPedidoEnProceso, PanelAyuda.Derecho);
                Show(panelDerecho);
            } 
        }

        public void MostrarMoverPedidoHaciaTerminado() {
            if (mostrandoPendiente) {
                return;
            }

            // Exactly one Pedido in EnProcesoCompleto gives the one-time message. Two or more give
            // the reminder on a coin flip each call. None shows nothing.
            int cantPedidos = status.GetCantidadPedidos(EstadosPedidos.EnProcesoCompleto);
            if (cantPedidos == 1) {
                if (status.AgregarAyudaMostrada(constantesMensaje.MoverPedidoHaciaTerminado) == 0) {
                    ArmarMensaje(constantesMensaje.MoverPedidoHaciaTerminado, PanelAyuda.Izquierdo);
                    Show(GetPanel(PanelAyuda.Izquierdo));
                } 
            } else if (cantPedidos > 1) {
                // Random.Range(0, 2) returns 0 or 1, so this branch runs about half the time.
                if (Random.Range(0, 2) < 1) {
                    ArmarMensaje(constantesMensaje.RecordatorioMoverPedidoHaciaTerminado, PanelAyuda.Izquierdo);
                    Show(GetPanel(PanelAyuda.Izquierdo)); 
                }
            }
        }

        public void MostrarPrimerPedidoTerminado() {
            if (status.AgregarAyudaMostrada(constantesMensaje.PrimerPedidoTerminado) == 0) {
                ArmarMensaje(constantesMensaje.PrimerPedidoTerminado, PanelAyuda.Izquierdo);
                // Shows it through Mostrar, so the panel hides itself after 5 seconds.
                Mostrar(constantesMensaje.PrimerPedidoTerminado, PanelAyuda.Izquierdo, 5);
            } 
        }

        public void MostrarPrimerPedidoNuevo() {
            if (status.AgregarAyudaMostrada(constantesMensaje.PrimerPedidoNuevo) == 0) {
                ArmarMensaje(constantesMensaje.PrimerPedidoNuevo, PanelAyuda.Derecho);
                Mostrar(constantesMensaje.PrimerPedidoNuevo, PanelAyuda.Derecho, 5);
            } 
        }

        public void MostrarClickEnTareaPendiente() {
            if (status.AgregarAyudaMostrada(constantesMensaje.ClickEnTareaPendiente) == 0) {
                primerClickTareaMostrado = true;
                ArmarMensaje(constantesMensaje.ClickEnTareaPendiente, PanelAyuda.Derecho);
                Show(GetPanel(PanelAyuda.Derecho));
            } 
        }

        public void MostrarMoverTareaHaciaSiguiente() {
            // CantidadAyudaMostrada reports 0 both before and after the first registration of
            // ClickEnTareaPendiente. This method therefore continues only after that text has been
            // registered at least twice.
            if (status.CantidadAyudaMostrada(constantesMensaje.ClickEnTareaPendiente) == 0) {
                return; 
            }

            if (status.AgregarAyudaMostrada(constantesMensaje.MoverTareaHaciaSiguiente) == 0) {
                ArmarMensaje(constantesMensaje.MoverTareaHaciaSiguiente, PanelAyuda.Derecho);
                Show(GetPanel(PanelAyuda.Derecho));
            } 
        }

        public void MostrarPrimerTareaCompletada() {
            if (status.AgregarAyudaMostrada(constantesMensaje.PrimerTareaCompletada) == 0) {
                ArmarMensaje(constantesMensaje.PrimerTareaCompletada, PanelAyuda.Derecho);
                Show(GetPanel(PanelAyuda.Derecho));
            } 
        }


        public void MostrarPedidoMalMovido() {
            // Shown on a coin flip for 1.5 seconds. Because it goes through Mostrar, it replaces
            // whatever message is up.
            if (Random.Range(0, 2) < 1) {
                Mostrar(constantesMensaje.PedidoMalMovido, PanelAyuda.Derecho, 1.5f);    
            }
        }

        public void MostrarErrorClickEnPedidoCompleto() {
            if (Random.Range(0, 2) < 1) {
                Mostrar(constantesMensaje.ClickEnPedidoCompleto, PanelAyuda.Izquierdo, 1.5f);
            }
        }

        public void MostrarErrorClickEnPedidoPendiente() {
            if (Random.Range(0, 2) < 1) {
                Mostrar(constantesMensaje.ClickEnPedidoPendiente, PanelAyuda.Derecho, 1.5f);
            }
        }

        public void MostrarErrorClickEnPedidoTerminado() {
            if (Random.Range(0, 2) < 1) {
                Mostrar(constantesMensaje.ClickEnPedidoTerminado, PanelAyuda.Izquierdo, 1.5f);
            }
        }
        }
}
