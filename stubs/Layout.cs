// Stand-in for Unity (UnityEngine.UI): a HorizontalLayoutGroup places its active children side by side, each in an
// equal share of its RectTransform's width, as Unity's layout pass does before a frame is drawn.
using System.Linq;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;

        private void OnEnable() { Acomodar(); }
        private void LateUpdate() { Acomodar(); }

        private void Acomodar()
        {
            var hijos = transform.Cast<Transform>().Where(h => h.gameObject.activeSelf).ToList();
            float ancho = ((RectTransform)transform).sizeDelta.x;
            float lugar = (ancho - spacing * (hijos.Count - 1)) / hijos.Count;
            for (int i = 0; i < hijos.Count; i++)
                hijos[i].localPosition = new Vector3(-ancho / 2 + lugar / 2 + i * (lugar + spacing), 0, hijos[i].localPosition.z);
        }
    }
}
