/*
 * Puts order id n in slot (n-1) mod cantidadLugares, stacked downward from this object by
 * separacion; with 6 slots, ids 1 and 7 share the top slot.
 */
using UnityEngine;

namespace FENNONOR.Tableros
{
    public class AcomodadorController : MonoBehaviour
    {
        [SerializeField] private float separacion = 1f;
        [SerializeField] private int cantidadLugares = 6;

        public Vector3 GetPosition(int idPedido)
        {
            int lugar = (idPedido - 1) % cantidadLugares;
            return transform.position + Vector3.down * separacion * lugar;
        }
    }
}
