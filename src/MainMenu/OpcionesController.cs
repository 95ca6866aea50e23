/*
 * Options screen linking two sliders to the shared settings from Loader. Game time is shown in
 * steps of multiplicadorTiempoJuego minutes, and the order interval in steps of
 * multiplicadorEntrePedido seconds. OnShow loads the stored values into the sliders, Changed
 * refreshes the labels as the sliders move, and Save writes the slider values back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using FENNONOR;
using FENNONOR.Tableros;

namespace FENNONOR.MainMenu
{
    public class OpcionesController : MonoBehaviour
    {
        public TextMeshProUGUI textoTiempoJuego;
        public TextMeshProUGUI textoSegundosEntrePedidos;
        public Slider sliderTiempoJuego;
        public Slider sliderSegundosEntrePedidos;
        [SerializeField] private int multiplicadorTiempoJuego = 5;
        [SerializeField] private int multiplicadorEntrePedido = 15;
        private MainGameSetting currentGameSetting;

        private void Start()
        {
            currentGameSetting = Loader.GetCurrentGameSetting();
        }

        private void Update()
        {
        }

        public void OnShow()
        {
            ShowTotalGameTime(currentGameSetting.totalGameTime);
            ShowEntrePedidos(currentGameSetting.tiempoEntrePedidoNuevo);
        }

        public void Changed()
        {
            // Passing an int chooses the minutes overload, which only updates the label and does
            // not reset the slider.
            ShowTotalGameTime((int)sliderTiempoJuego.value);
            ShowEntrePedidos((int)sliderSegundosEntrePedidos.value * multiplicadorEntrePedido);
        }

        public void Save()
        {
            // Slider steps are converted to seconds; for example, slider 2 with multiplier 5 gives
            // 2 × 5 × 60 = 600.
            currentGameSetting.totalGameTime = sliderTiempoJuego.value * multiplicadorTiempoJuego * 60;
            currentGameSetting.tiempoEntrePedidoNuevo = sliderSegundosEntrePedidos.value * multiplicadorEntrePedido;
        }

        void ShowTotalGameTime(int minutes)
        {
            textoTiempoJuego.text = (minutes * multiplicadorTiempoJuego).ToString();
        }

        void ShowTotalGameTime(float seconds)
        {
            // The cast truncates: 600 seconds / 60 / 5 = 2, and 700 seconds also gives 2, so odd
            // times are rounded down on display.
            sliderTiempoJuego.value = (int)(seconds / 60.0f / multiplicadorTiempoJuego);
            textoTiempoJuego.text = (sliderTiempoJuego.value * multiplicadorTiempoJuego).ToString();
        }

        void ShowEntrePedidos(float seconds)
        {
            // The slider holds seconds divided by the step (60 / 15 = 4), while the label shows
            // the raw seconds.
            sliderSegundosEntrePedidos.value = (int)seconds / multiplicadorEntrePedido;
            textoSegundosEntrePedidos.text = ((int)seconds).ToString();
        }
    }
}
