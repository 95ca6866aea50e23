/*
 * Static cache of assets from Resources folders: single configuration assets plus lists of
 * Jugador, Figura, EstadoPedido, EstadoTarea and Minijuego assets. Each getter loads on its first
 * call and then returns the cached object. The lookup helpers search those cached lists by id or
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

namespace FENNONOR {
    [Serializable]
    public static class Loader {

        /// <summary>
        /// Paths are relative to a Resources folder. The single assets are loaded from
        /// MAINGAMESETTING_PATH plus a fixed file name.
        /// </summary>
        private const string MAINGAMESETTING_PATH = "SO/Runtime";
        private const string JUGADORES_PATH = "SO/Players";
        private const string FIGURAS_PATH = "SO/Figuras";
        private const string ESTADOSPEDIDOS_PATH = "SO/EstadosPedido";
        private const string ESTADOSTAREAS_PATH = "SO/EstadosTarea";
        private const string MINIJUEGOS_PATH = "SO/Minijuego";

        private static MainGameSetting currentGameSetting;
        public static MainGameSetting GetCurrentGameSetting() {
            // If Resources.Load finds nothing, it returns null, and the null check makes the next
            // call try again.
            if (currentGameSetting == null) {
                currentGameSetting = Resources.Load<MainGameSetting>(MAINGAMESETTING_PATH + "/CurrentGameSetting");
            }

            return currentGameSetting;
        }

        private static Pedido currentPedido;
        /// <summary>
        /// Every caller receives the same cached instance, so changes made through one caller are
        /// seen by all.
        /// </summary>
        public static Pedido GetCurrentPedido() {
            if (currentPedido == null) {
                currentPedido = Resources.Load<Pedido>(MAINGAMESETTING_PATH + "/CurrentPedido");
            }

            return currentPedido;
        }

        private static Tarea currentTarea;
        public static Tarea GetCurrentTarea() {
            if (currentTarea == null) {
                currentTarea = Resources.Load<Tarea>(MAINGAMESETTING_PATH + "/CurrentTarea");
            }

            return currentTarea;
        }

        private static Puntaje constantesPuntaje;
        public static Puntaje GetConstantesPuntaje()
        {
            if (constantesPuntaje == null)
            {
                constantesPuntaje = Resources.Load<Puntaje>(MAINGAMESETTING_PATH + "/ConstantesPuntaje");
            }

            return constantesPuntaje;
        }

        private static MensajesAyuda constantesMensajes;
        public static MensajesAyuda GetConstantesMensaje()
        {
            if (constantesMensajes == null)
            {
                constantesMensajes = Resources.Load<MensajesAyuda>(MAINGAMESETTING_PATH + "/ConstantesMensaje");
            }

            return constantesMensajes;
        }

        private static List<Jugador> jugadores;
        public static List<Jugador> GetJugadores() {
            if (jugadores == null) {
                // LoadAll runs once and the list is then shared, so a caller that modifies it
                // affects all later callers.
                jugadores = new List<Jugador>(Resources.LoadAll<Jugador>(JUGADORES_PATH));
            }

            return jugadores;
        }

        public static Jugador GetJugador(int id)
        {
            // List.Find returns the first match, or null when no Jugador has that id.
            return GetJugadores().Find(x => x.id == id);
        }

        private static List<Figura> figuras;
        public static List<Figura> GetFiguras() {
            if (figuras == null) {
                figuras = new List<Figura>(Resources.LoadAll<Figura>(FIGURAS_PATH));
            }

            return figuras;
        }

        public static Figura GetFigura(string nombre) {
            // Compares against the asset's name with case-sensitive string equality.
            return GetFiguras().Find(x => x.name == nombre);
        }

        private static List<EstadoPedido> estadosPedidos;
        public static List<EstadoPedido> GetEstadosPedidos() {
            if (estadosPedidos == null) {
                estadosPedidos = new List<EstadoPedido>(Resources.LoadAll<EstadoPedido>(ESTADOSPEDIDOS_PATH));
            }

            return estadosPedidos;
        }

        public static EstadoPedido GetEstadoPedido(EstadosPedidos id) {
            // Returns null when no loaded asset carries that id.
            return GetEstadosPedidos().Find(x => x.id == id);
        }

        private static List<EstadoTarea> estadosTareas;
        public static List<EstadoTarea> GetEstadosTareas() {
            if (estadosTareas == null) {
                estadosTareas = new List<EstadoTarea>(Resources.LoadAll<EstadoTarea>(ESTADOSTAREAS_PATH));
            }

            return estadosTareas;
        }

        public static EstadoTarea GetEstadoTarea(EstadosTareas id) {
            return GetEstadosTareas().Find(x => x.id == id);
        }

        private static List<Minijuego> minijuegos;
        public static List<Minijuego> GetMinijuegos() {
            if (minijuegos == null) {
                minijuegos = new List<Minijuego>(Resources.LoadAll<Minijuego>(MINIJUEGOS_PATH));
            }

            return minijuegos;
        }

        public static Minijuego GetMinijuego(Minijuegos id) {
            return GetMinijuegos().Find(x => x.id == id);
        }

        /// <summary>
        /// Builds a new list on every call, with one sprite per Jugador in the order LoadAll
        /// returned them.
        /// </summary>
        public static List<Sprite> GetSpritesMocos() {

            List<Sprite> moquitos = new List<Sprite>();

            foreach (var jugador in GetJugadores())
            {
                moquitos.Add(jugador.spriteMoco);
            }

            return moquitos;
        }
    }
}
