/*
 * Tarea asset holding a Jugador, a Figura, a cantidad limited to 1–3 in the Inspector, a
 * Minijuego, an orden, an attempt count and a state. SetEstado raises the static change event only
 * when the state really changes, passing the Tarea.
 */
using UnityEngine;

namespace FENNONOR {
    public class Tarea : ScriptableObject
    {
        public Jugador jugador;
        public Figura figura;
        
        [Range(1, 3)]
        public int cantidad;
        public Minijuego minijuego;
        public int orden;
        public int intentos = 0;
        
        [SerializeField]
        private EstadoTarea estado;
        public EstadoTarea GetEstado() { 
            return estado;
        }

        public void SetEstado(EstadoTarea _estado)
        {
            if (estado != _estado)
            {
                estado = _estado;

                _onEstadoTareaChanged?.Invoke(this);
            }
        }
        
        public delegate void OnEstadoTareaChanged(Tarea tarea);
        public static event OnEstadoTareaChanged _onEstadoTareaChanged = delegate {};
    }
}
