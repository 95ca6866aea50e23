/*
 * Holds one game's mutable state: the sound flag, the score, elapsed time, each Pedido with its
 * position, and how many times each help text was registered. Counts of pedidos and tareas are
 * recomputed from the list with LINQ on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FENNONOR {
    public class GameStatus : ScriptableObject
    {
        public bool sonidoON = true;
        public bool estanJugando;
        public bool enPausa;

        public float tiempoTranscurrido = 0;
        public int puntos = 0;

        [SerializeField]
        private List<PosicionPedido> pedidos;

        [SerializeField]
        private Dictionary<string, int> ayudaMostrada;

        private void Awake()
        {
            pedidos = new List<PosicionPedido>();
            ayudaMostrada = new Dictionary<string, int>();
        }

        public List<PosicionPedido> GetPedidos()
        {
            return pedidos;
        }

        public int GetCantidadPedidos() {
            return pedidos.Count;
        }

        public int GetCantidadPedidos(EstadosPedidos estado) {
            return pedidos
                    .Where(x => x.pedido.GetEstado().id == estado)
                    .Count();
        }

        /// <summary>
        /// Sums across every Pedido's tareas. For example, two pedidos with 1 and 2 matching tareas
        /// give 3.
        /// </summary>
        public int GetCantidadTareas(EstadosTareas estadoTarea) {
            return pedidos
                    .Sum(x => x.pedido.tareas
                                        .Where(y => y.GetEstado().id == estadoTarea)
                                        .Count());
        }

        public int GetIntentosTareas() {
            return pedidos
                        .Sum(x => x.pedido.tareas
                                            .Sum(y => y.intentos));
        }

        public void UpdatePedido(Pedido pedido, Vector3 posicion) {

            // Entries are matched by Pedido id. An existing entry is overwritten in place; a new
            // id is appended.
            int idx = pedidos.FindIndex(x => pedido.id == x.pedido.id);

            if (idx == -1) {
                pedidos.Add(new PosicionPedido { pedido = pedido, posicion = posicion });
            } else {
                pedidos[idx].pedido = pedido;
                pedidos[idx].posicion = posicion;
            }
        }

      

        public int CantidadAyudaMostrada(string mensaje) {
            if (!ayudaMostrada.ContainsKey(mensaje)) {
                return 0;
            }

            return ayudaMostrada[mensaje];
        }

        /// <summary>
        /// A new key starts at -1 and is then incremented, so the first call returns 0 and the
        /// second returns 1. CantidadAyudaMostrada reads the same stored value, which is 0 after
        /// one call.
        /// </summary>
        public int AgregarAyudaMostrada(string mensaje) {
            if (!ayudaMostrada.ContainsKey(mensaje)) {
                ayudaMostrada.Add(mensaje, -1);
            }
            ayudaMostrada[mensaje]++;

            return ayudaMostrada[mensaje];
        }

        /// <summary>
        /// sonidoON is left untouched, so the mute setting carries over to the next game.
        /// </summary>
        public void Reset() {
            tiempoTranscurrido = 0;
            puntos = 0;

            pedidos = new List<PosicionPedido>();
            ayudaMostrada = new Dictionary<string, int>();
            estanJugando = false;
        }


    }

    [System.Serializable]
    public class PosicionPedido {
        public Pedido pedido;
        public Vector3 posicion;
    }
}
