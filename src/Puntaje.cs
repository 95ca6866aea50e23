/*
 * Scoring constants, plus the points awarded for a finished Pedido.
 */
using UnityEngine;

namespace FENNONOR {
    public class Puntaje : ScriptableObject
    {
        public int pedidoMalMovido = -10;
        public int tareaMalMovida = -10;
        public int pedidoBienMovido = 10;
        public int tareaBienMovida = 10;

        public int multiplicadorCantidad = 100;
        public int multiplicadorIntentos = -50;

        public int PuntosPedidoTerminado(Pedido pedido)
        {
            int puntos = 0;
            foreach(var tarea in pedido.tareas) {
                puntos += tarea.cantidad * multiplicadorCantidad;
                // Per Tarea: cantidad × 100 plus (intentos − 1, at most 3) × -50. Cantidad 2 with
                // 2 attempts gives 200 − 50 = 150. The total is floored at 0.
                puntos += (tarea.intentos > 3 ? 3 : tarea.intentos - 1) * multiplicadorIntentos;
            }

            return puntos >= 0 ? puntos : 0;
        }
    }
}
