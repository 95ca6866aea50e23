/*
 * Builds random orders for testing and is marked obsolete in favor of GeneradorPedidos. Each order
 * gets an id from 0 to 99 and a number of tasks, and each task gets a random player, a random
 * figure looked up by name and a quantity.
 */
using FENNONOR;
using FENNONOR.Tableros;
using UnityEngine;

namespace FENNONOR.Tableros
{
    [System.Serializable]
    [System.Obsolete("Usar GeneradorPedidos")]
    public class PedidoRandom
    {
        private Jugador jugador;
        private Figura figura;

        public int jugadoresCreados = 6;
        public int figurasCreadas = 4;
        public int minimoJugadores = 3;

        public Pedido CrearPedido()
        {
            Pedido pedido = ScriptableObject.CreateInstance<Pedido>();
            pedido.id = Random.Range(0, 100);
            // Unity's integer Random.Range excludes its upper bound, hence the +1: with the
            // defaults this gives 3 to 6 tasks.
            int cantJugadores = Random.Range(minimoJugadores, jugadoresCreados + 1);
            for (int i = 0; i < cantJugadores; i++)
            {
                pedido.tareas.Add(CrearTarea());
            }
            return pedido;
        }

        public Pedido CrearPedido(int cantJugadores)
        {
            Pedido pedido = ScriptableObject.CreateInstance<Pedido>();
            pedido.id = Random.Range(0, 100);
            for (int i = 0; i < cantJugadores; i++)
            {
                // Passes the task count on so that player indices stay below it.
                pedido.tareas.Add(CrearTarea(cantJugadores));
            }
            return pedido;
        }

        public Tarea CrearTarea()
        {
            int jugadorIndex = Random.Range(0, jugadoresCreados);
            jugador = Loader.GetJugador(jugadorIndex);
            figura = Loader.GetFigura(GetFiguraName());

            Tarea tarea = ScriptableObject.CreateInstance<Tarea>();
            tarea.jugador = jugador;
            tarea.figura = figura;
            // The quantity is 1, 2 or 3.
            tarea.cantidad = Random.Range(1,4);
            return tarea;
        }
        public Tarea CrearTarea(int cantidad)
        {
            // The player index ranges from 0 to cantidad minus 1; for example, 4 tasks draw from
            // the first four players.
            int jugadorIndex = Random.Range(0, cantidad);
            jugador = Loader.GetJugador(jugadorIndex);
            figura = Loader.GetFigura(GetFiguraName()); 

            Tarea tarea = ScriptableObject.CreateInstance<Tarea>();
            tarea.jugador = jugador;
            tarea.figura = figura;
            tarea.cantidad = Random.Range(1, 4);
            return tarea;
        }

        private string GetFiguraName()
        {
            string fig = "";
            // Numbers 0 to 3 map to the four shape names; if figurasCreadas is raised above 4,
            // draws of 4 or more return an empty name.
            int figNum = Random.Range(0, figurasCreadas);
            if (figNum == 0)
            {
                fig = "Circulo";
            }
            else if (figNum == 1)
            {
                fig = "Cuadrado";
            }
            else if (figNum == 2)
            {
                fig = "Rombo";
            }
            else if (figNum == 3)
            {
                fig = "Triangulo";
            }
            return fig;
        }

    }
}
