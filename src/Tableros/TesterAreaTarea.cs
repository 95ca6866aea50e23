/*
 * Test helper that fills the AreaTareaUIController on the same object with the first task of a
 * freshly generated order.
 */
using UnityEngine;

namespace FENNONOR.Tableros
{
    public class TesterAreaTarea : MonoBehaviour
    {
        AreaTareaUIController areaTarea;

        void Start()
        {
            areaTarea = GetComponent<AreaTareaUIController>();
            if (areaTarea != null)
            {
                Pedido pedido = GeneradorPedidos.Instance.CrearPedido();
                areaTarea.SetTarea(pedido.tareas[0]);
            }

        }
    }
}
