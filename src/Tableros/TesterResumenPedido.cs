/*
 * Test helper that shows a freshly generated order through the PedidoController on the same object
 * and loads the order-board scene on a quick tap.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace FENNONOR.Tableros
{
    public class TesterResumenPedido : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
    {
        public GeneradorPedidos generador;
        private float minClickTime = .2f;
        [SerializeField] private float downClickTime;
        public void OnPointerClick(PointerEventData eventData)
        {
            // Only a click within 0.2 seconds of the press counts, so longer presses do nothing.
            if (Time.time - downClickTime < minClickTime)
            {
                SceneManager.LoadScene((int)Escenas.TableroPedido);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            downClickTime = Time.time;
        }

        void OnEnable()
        {
            generador = GeneradorPedidos.Instance;
        }

        // Start is called before the first frame update
        void Start()
        {
            // Relies on OnEnable, which runs before Start, having already fetched the generator
            // singleton.
            Pedido pedido = generador.CrearPedido();

            PedidoController pc = GetComponent<PedidoController>();
            pc.pedido = pedido;
            pc.ConfiguracionVisual();
        }
    }
}
