/*
 * Asset holding one EstadosPedidos value, which Loader.GetEstadoPedido matches by id.
 */
using UnityEngine;

namespace FENNONOR {
    [CreateAssetMenu(fileName = "NewEstadoPedido", menuName = "Tipos/EstadoPedido", order = 3)]
    public class EstadoPedido : ScriptableObject
    {
        public EstadosPedidos id;
    }
}
