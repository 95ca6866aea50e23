using System.Linq;
using FENNONOR.Ejemplo;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FENNONOR.Tests
{
    // Plays the game as a user does: the example's start, then typed commands.
    public static class Juego
    {
        public static string Iniciar(int semilla = 1)
        {
            string salida = Consola.Iniciar();
            Random.InitState(semilla);
            return salida;
        }

        public static string Hacer(params string[] comandos)
        {
            return string.Concat(comandos.Select(Consola.Ejecutar));
        }

        /// <summary>From the Kanban board (its first order opened) or the order board: the first task, made the wanted minigame and level, is clicked.</summary>
        public static Tarea EntrarAMinijuego(Minijuegos minijuego, int cantidad)
        {
            if (EngineLoop.escenaActual == (int)Escenas.KanbanBoardScene)
                Hacer("drag TableroKanban/Pedidos/0 TableroKanban/EnProceso", "click TableroKanban/Pedidos/0", "wait 0.1");
            Tarea tarea = GameManager.instance.CurrentPedido.tareas[0];
            tarea.minijuego = Loader.GetMinijuego(minijuego);
            tarea.cantidad = cantidad;
            Hacer("click TableroPedido/AreaTablero/0/Tarea(Clone)", "wait 0.02");
            Assert.Equal(tarea.minijuego.escena, (Escenas)EngineLoop.escenaActual);
            return tarea;
        }

        public static GameObject Objeto(string ruta) { return Consola.Buscar(ruta); }

        public static string Texto(string ruta) { return Objeto(ruta).GetComponent<TMP_Text>().text; }
    }
}
