/*
 * Builds new orders (Pedido) with one random task per player. A shared instance is created on
 * first access and reads the players from Loader's current game settings; that list stays as read
 * until Reset runs again. CrearPedido takes the next id from GameManager and starts the order in
 * the hidden state. Each task gets a random figure, a random minigame, a quantity of 1 to 3 (the
 * int Range excludes 4) and its player's index as its order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNONOR.Tableros
{
    [System.Serializable]
    public class GeneradorPedidos
    {
        private static GeneradorPedidos instance;
        public static GeneradorPedidos Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GeneradorPedidos();
                    instance.Reset();
                }
                return instance;
            }
        }

        private List<Jugador> jugadores = new List<Jugador>();

        public void Reset()
        {
            // Clearing first keeps a repeated Reset from appending the same players twice.
            jugadores.Clear();
            int cantidadJugadores = Loader.GetCurrentGameSetting().GetCantidadJugadores();
            for (int i = 0; i < cantidadJugadores; i++)
            {
                jugadores.Add(Loader.GetJugador(i));
            }
        }

        public Pedido CrearPedido()
        {
            Pedido pedido = ScriptableObject.CreateInstance<Pedido>();
            pedido.id = GameManager.instance.GetNextIdPedido();
            pedido.SetEstado(Loader.GetEstadoPedido(EstadosPedidos.Oculto));
            for (int i = 0; i < jugadores.Count; i++)
            {
                pedido.tareas.Add(CrearTarea(jugadores[i], i));
            }
            return pedido;
        }

        private Tarea CrearTarea(Jugador jugador, int orden)
        {
            List<Figura> figuras = Loader.GetFiguras();
            List<Minijuego> minijuegos = Loader.GetMinijuegos();

            Tarea tarea = ScriptableObject.CreateInstance<Tarea>();
            tarea.jugador = jugador;
            tarea.figura = figuras[Random.Range(0, figuras.Count)];
            tarea.cantidad = Random.Range(1, 4);
            tarea.minijuego = minijuegos[Random.Range(0, minijuegos.Count)];
            tarea.orden = orden;
            tarea.SetEstado(Loader.GetEstadoTarea(EstadosTareas.Pendiente));
            return tarea;
        }
    }
}
