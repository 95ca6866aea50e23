/*
 * Runs a game session as a singleton that survives scene loads and owns the GameStatus created at
 * runtime. IniciarJuego resets state, adds the initial pedidos and starts two coroutines. One adds
 * a pedido every tiempoEntrePedidoNuevo seconds and raises _OnPedidoNuevo. The other counts
 * elapsed seconds and raises _OnFinTiempo at totalGameTime, which runs FinalizarJuego to stop the
 * session and load the end scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FENNONOR.Tableros;

namespace FENNONOR {
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;

        public static Puntaje constantesPuntaje;

        private MainGameSetting currentSetting;
        private GameStatus status;
        public GameStatus GetStatus() {
             return status;
        }

        private Pedido currentPedido;
        public Pedido CurrentPedido { 
            get {
                // Loads the shared asset through Loader on the first read. After a null
                // assignment, the next read loads it again.
                if (currentPedido == null) {
                    currentPedido = Loader.GetCurrentPedido();
                }

                return currentPedido;
            } 
            set { currentPedido = value; } 
        }

        private Tarea currentTarea;
        public Tarea CurrentTarea { 
            get {
                if (currentTarea == null) {
                    currentTarea = Loader.GetCurrentTarea();
                }

                return currentTarea;
            }
            set { currentTarea = value; } 
            
        }

        /// <summary>
        /// Last id handed out. GetNextIdPedido increments before returning, so after
        /// ConfiguracionInicial the first id is 1.
        /// </summary>
        private int currentIdPedido;

        public delegate void OnPedidoNuevo();
        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does nothing.
        /// </summary>
        public static event OnPedidoNuevo _OnPedidoNuevo = delegate { };
        
        public delegate void OnFinTiempo();
        public static event OnFinTiempo _OnFinTiempo = delegate { };
        
        void Awake()
        {
            if (instance == null)
            {
                status = ScriptableObject.CreateInstance<GameStatus>();
                DontDestroyOnLoad(gameObject);
            
                currentSetting = Loader.GetCurrentGameSetting();
                constantesPuntaje = Loader.GetConstantesPuntaje();

                instance = this;
            } else if (instance != this) {
                Destroy(gameObject);
            }
        
        }

        void ConfiguracionInicial() {
            // Clears points, elapsed time, pedidos and help counters in the shared status.
            status.Reset();

            currentIdPedido = 0;
            GeneradorPedidos.Instance.Reset();

            currentSetting = Loader.GetCurrentGameSetting();

            StopCoroutine(CrearPedidoPorTiempo());
            // Removed here before IniciarJuego adds it back, so a restarted game keeps a single
            // subscription and FinalizarJuego runs once.
            _OnFinTiempo -= FinalizarJuego;

            Time.timeScale = 1;
        }

        public void IniciarJuego()
        {
            ConfiguracionInicial();

            status.estanJugando = true;

            for(int i = 0; i < currentSetting.cantidadInicialPedidos; i++)
            {
                status.UpdatePedido(GeneradorPedidos.Instance.CrearPedido(), Vector3.negativeInfinity);
            }

            _OnFinTiempo += FinalizarJuego; 

            StartCoroutine(CrearPedidoPorTiempo());
            StartCoroutine(Reloj());
        }

        private IEnumerator CrearPedidoPorTiempo()
        {
            while (status.estanJugando)
            {
                yield return new WaitForSeconds(currentSetting.tiempoEntrePedidoNuevo);
                Pedido nuevoPedido = GeneradorPedidos.Instance.CrearPedido();
                status.UpdatePedido(nuevoPedido, Vector3.negativeInfinity);
                
                _OnPedidoNuevo?.Invoke();
            }
        }

        private IEnumerator Reloj()
        {
            // Time advances one tick per scaled second, so pausing with timeScale 0 stops the
            // clock. With totalGameTime 180, the event fires after 180 ticks.
            while (currentSetting.totalGameTime > status.tiempoTranscurrido)
            {
                yield return new WaitForSeconds(1.0f);
                status.tiempoTranscurrido += 1;
            }
            _OnFinTiempo?.Invoke();
        }        

        public void FinalizarJuego() {
            CancelarJuego();
            SceneManager.LoadScene((int)Escenas.FinJuego);
        }

        public void CancelarJuego() {
            status.estanJugando = false;
            // status is not reset here, so the end screen still reads the finished game's values.
            StopAllCoroutines();
            _OnFinTiempo -= FinalizarJuego; 
        }

        public void AddPuntos(int cantidad)
        {
            status.puntos += cantidad;

            // The score never goes below 0. For example, 5 points plus a -10 change gives 0, not
            // -5.
            if (status.puntos < 0) {
                status.puntos = 0;
            }
        }

        public int GetNextIdPedido()
        {
            currentIdPedido++;
            return currentIdPedido;
        }

        public int GetCurrentIdPedido()
        {
            return currentIdPedido;
        }

        public void ToggleSonido() {
            status.sonidoON = !status.sonidoON;
            // AudioListener.volume is global, so this mutes or restores all audio.
            AudioListener.volume = status.sonidoON ? 1 : 0;
        }

        public bool GetEstadoSonido() {
            return status.sonidoON;
        }
    }
}
