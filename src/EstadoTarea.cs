/*
 * Asset type holding a task state identifier, created from the editor menu.
 */
using UnityEngine;

namespace FENNONOR
{
    [CreateAssetMenu(fileName = "NewEstadoTarea", menuName = "Tipos/EstadoTarea", order = 3)]
    public class EstadoTarea : ScriptableObject
    {
        public EstadosTareas id;
    }
}
