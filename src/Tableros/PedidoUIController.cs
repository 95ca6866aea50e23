/*
 * Fills an order card's UI. The header shows the order id, and one row prefab is created under
 * TareasPanel for each task. Child references are looked up by path each time the object is
 * enabled. The canvas sorting layer is exposed so drag code can raise the card above the others.
 */
using UnityEngine;
using TMPro;

namespace FENNONOR.Tableros
{
    public class PedidoUIController : MonoBehaviour
    {
        [SerializeField] private GameObject renglonTareaUIPrefab;
        private TMP_Text txtID;
        private RectTransform tareasPanelTransform;
        private Canvas canvas;

        private void OnEnable()
        {
            txtID = transform.Find("CabeceraPanel/Id").gameObject.GetComponent<TMP_Text>();
            if (txtID == null)
            {
                Debug.Log("txtId nulo");
            }
            tareasPanelTransform = transform.Find("TareasPanel").gameObject.GetComponent<RectTransform>();
            canvas = transform.GetComponent<Canvas>();
            if (canvas != null) canvas.worldCamera = Camera.main;
        }

        public void ConfigurarPedidoUI(Pedido _pedido)
        {
            // A null order leaves the card as it is.
            if (_pedido == null)
                return;

            txtID.text = $"# {_pedido.id}";
            // Rows are added, not replaced, so configuring the same card twice duplicates them.
            foreach (Tarea tarea in _pedido.tareas)
            {
                GameObject renglonUI = Instantiate(renglonTareaUIPrefab, tareasPanelTransform);
                RenglonTareaUIController controller = renglonUI.GetComponent<RenglonTareaUIController>();
                controller.SetTarea(tarea);
            }
        }

        public int SortingLayerID
        {
            // Depends on a Canvas on the same object; OnEnable sets canvas to null when there is
            // none.
            get { return canvas.sortingLayerID; }
            set { canvas.sortingLayerID = value; }
        }
    }
}
