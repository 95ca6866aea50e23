/*
 * End screen. On Start it reads the finished game's GameStatus from the persistent GameManager and
 * shows the score, the count of Terminado pedidos and task effectiveness as a percentage.
 */
using UnityEngine; 
using UnityEngine.SceneManagement; 
using TMPro;

namespace FENNONOR {
    public class FinJuegoController : MonoBehaviour
    {
        public TextMeshProUGUI puntosNro;
        public TextMeshProUGUI cantPedidosTerminados;
        public TextMeshProUGUI efectividadTareas;

        private int cantTareasTerminadas;
        private int cantIntentosTareas;

        // Start is called before the first frame update
        void Start()
        {
            puntosNro.text = GameManager.instance.GetStatus().puntos.ToString();

            cantPedidosTerminados.text = GameManager.instance.GetStatus().GetCantidadPedidos(EstadosPedidos.Terminado).ToString();

            cantTareasTerminadas = GameManager.instance.GetStatus().GetCantidadTareas(EstadosTareas.Terminada);
            cantIntentosTareas = GameManager.instance.GetStatus().GetIntentosTareas();
            // Forcing the divisor to 1 when nothing was attempted keeps the division from dividing
            // by zero.
            if (cantIntentosTareas == 0)
            {
                cantIntentosTareas = 1;
            }
            // Finished tareas over attempts, times 100. For example, 2 of 3 gives 66.666…, which
            // the 0.## format shows as "66.67%".
            efectividadTareas.text = string.Format("{0:0.##}", (cantTareasTerminadas * 100f) / cantIntentosTareas) + "%";
        }

        public void MainMenu()
        {
            SceneManager.LoadScene((int)Escenas.MainMenu);
        }
    }
}
