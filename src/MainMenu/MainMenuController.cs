/*
 * Runs the main menu. It keeps a settings object, updates the player count and which color panels
 * are shown, toggles sound, and starts the game. Settings come from Loader when it has some;
 * otherwise they are a copy of OriginalGameSettings. Starting calls GameManager.IniciarJuego and
 * loads the kanban scene a quarter second later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using FENNONOR.Tableros;

namespace FENNONOR.MainMenu
{
    public class MainMenuController : MonoBehaviour
    {
        public Button botonEmpezar;
        public MainGameSetting OriginalGameSettings;
        public TextMeshProUGUI textoSonido;
        private MainGameSetting currentGameSetting;

        private void OnEnable()
        {
            // The time scale is set back to 1 every time the menu is enabled.
            Time.timeScale = 1f;
            if (currentGameSetting == null)
            {
                currentGameSetting = Loader.GetCurrentGameSetting();
            }

            if (currentGameSetting == null)
            {
                // Instantiate clones the asset, so menu edits change the copy and not
                // OriginalGameSettings itself.
                currentGameSetting = Instantiate<MainGameSetting>(OriginalGameSettings);
            }
        }

        void Start()
        {
            LoadPlayers();
            SetColorSonido();
        }

        public void SetPlayerCount(int number)
        {
            if (currentGameSetting == null)
            {
                // Without settings, the call does nothing: panels and the start button are left
                // untouched.
                return;
            }
            currentGameSetting.SetCantidadJugadores(number);
            // Panel i stays active only when i is below the requested number; for example, 4 shows
            // Panel0 to Panel3. This comparison uses the unclamped argument, while the stored
            // count is clamped.
            for (int i = 0; i < Loader.GetJugadores().Count; i++)
            {
                GameObject.Find("MainMenuCanvas/ColorPanel/AreasPanel").transform.Find($"Panel{i}").gameObject.SetActive(i < number);
            }
            // The start button is hidden for 2.5 seconds in all, and the color-choice help appears
            // after 0.5 seconds.
            StartCoroutine(BotonDesactivado());
        }

        private void LoadPlayers()
        {
            foreach (var jugador in Loader.GetJugadores())
            {
                // Each panel is found by the player's id in its path, so player ids must match the
                // panel names.
                GameObject.Find($"MainMenuCanvas/ColorPanel/AreasPanel/Panel{jugador.id}").gameObject.GetComponent<Image>().color = jugador.color;
            }
        }

        public void LoadKanbanScene()
        {
            StartCoroutine(CargaEscenaAtrasada());
        }

        public void Salir()
        {
            Debug.Log("Salir");
            Application.Quit();
        }

        public void ToggleSonido()
        {
            GameManager.instance.ToggleSonido();
            SetColorSonido();
        }

        public void SetColorSonido()
        {
            if (GameManager.instance.GetEstadoSonido())
            {
                textoSonido.color = Color.white;
            }
            else
            {
                textoSonido.color = Color.gray;
            }
        }

        IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
        }

        IEnumerator CargaEscenaAtrasada()
        {
            // The game is started before the delay; the scene switch follows 0.25 seconds later.
            GameManager.instance.IniciarJuego();
            yield return new WaitForSeconds(0.25f);
            SceneManager.LoadScene((int)Escenas.KanbanBoardScene);
        }

        IEnumerator BotonDesactivado()
        {
            botonEmpezar.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            AyudaController.instance.Mostrar(AyudaController.constantesMensaje.ElegirColor, AyudaController.PanelAyuda.Derecho, 0f);
            yield return new WaitForSeconds(2.0f);
            botonEmpezar.gameObject.SetActive(true);
        }
    }

}
