/*
 * Pedido asset with an id, a state asset and a list of Tarea. SetEstado raises the static change
 * event only when the state actually changes. When the new state's id is Terminado, it then also
 * raises the finished event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNONOR {
    public class Pedido : ScriptableObject {
        public int id;

        [SerializeField]
        private EstadoPedido estado;
        public EstadoPedido GetEstado() {
            return estado;
        }

        public void SetEstado(EstadoPedido value)
        {
            if (estado != value)
            {
                estado = value;
            
                _onEstadoPedidoChanged?.Invoke(this);

                if (estado.id == EstadosPedidos.Terminado)
                {
                    _onEstadoPedidoTerminado?.Invoke(this);
                }
            }
        }
        
        public List<Tarea> tareas = new List<Tarea>();

        public delegate void OnEstadoPedidoChanged(Pedido pedido);
        /// <summary>
        /// Static, so subscribers hear every Pedido and receive the instance as the argument. The
        /// empty initial handler keeps the event non-null.
        /// </summary>
        public static event OnEstadoPedidoChanged _onEstadoPedidoChanged = delegate {};
        
        public delegate void OnEstadoPedidoTerminado(Pedido pedido);
        public static event OnEstadoPedidoTerminado _onEstadoPedidoTerminado = delegate {};
    }
}
