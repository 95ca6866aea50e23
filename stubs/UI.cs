// Stand-in for Unity (UnityEngine.UI, UnityEngine.Events, TMPro, UnityEngine.EventSystems): UI components that keep
// their state, and the EventSystem's part that hands a click or a drag to the handlers as Unity's does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> acciones = new List<UnityAction>();
        public void AddListener(UnityAction call) { acciones.Add(call); }
        public void Invoke() { foreach (var a in acciones.ToList()) a(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> acciones = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { acciones.Add(call); }
        public void Invoke(T0 arg0) { foreach (var a in acciones.ToList()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // onClick is invoked on every click here, unlike Unity's Button, which invokes it only
            // for the left button and while the button is active and interactable.
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float valor;

        public float value
        {
            get { return valor; }
            set
            {
                float nuevo = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, minValue, maxValue);
                if (nuevo == valor) return;
                valor = nuevo;
                onValueChanged.Invoke(valor);
            }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public bool havePropertiesChanged;
        /// <summary>
        /// Height is a fixed 50 per line of text in this stub, unlike TextMesh Pro, which measures
        /// the laid-out text with its font, size and width.
        /// </summary>
        public float preferredHeight { get { return 50f * (text.Split('\n').Length); } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    /// <summary>The pointer's part of Unity's EventSystem: what a click or a drag hands to whom.</summary>
    public static class EventSystem
    {
        /// <summary>Whether Unity's raycasters would hit the object: active, with an enabled UI graphic or an enabled 2D
        /// collider, that no UI image of another root covers, and not under a canvas of the sorting layer "Bloqueo" that a parent holds over it.</summary>
        public static bool Alcanzable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || Bloqueado(go.transform)) return false;
            return (go.GetComponents<UI.Graphic>().Any(g => g.enabled) || go.GetComponents<Collider2D>().Any(c => c.enabled)) && !Tapado(go.transform);
        }

        /// <summary>Whether an enabled, sized UI image of another root's canvas, drawn over it, covers that object's point.</summary>
        private static bool Tapado(Transform t)
        {
            return EngineLoop.Raices().Where(r => r.transform != t.root).SelectMany(r => r.GetComponentsInChildren<UI.Image>()).Any(i => i.enabled
                && i.GetComponentInParent<Canvas>() != null && ((RectTransform)i.transform).sizeDelta != Vector2.zero
                && new Bounds(i.transform.position, ((RectTransform)i.transform).sizeDelta).Contains(t.position));
        }

        private static bool Bloqueado(Transform t)
        {
            int bloqueo = SortingLayer.NameToID("Bloqueo");
            for (; t.parent != null; t = t.parent)
                if (t.parent.Cast<Transform>().Any(h => h != t && h.gameObject.activeInHierarchy && h.GetComponent<Canvas>() is Canvas c && c.enabled && c.sortingLayerID == bloqueo)) return true;
            return false;
        }

        private static GameObject Manejador<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<T>().Any(h => ((Behaviour)(object)h).enabled)) return t.gameObject;
            return null;
        }

        private static void Ejecutar<T>(GameObject go, Action<T> accion)
        {
            if (go == null) return;
            foreach (var h in go.GetComponents<T>().Where(h => ((Behaviour)(object)h).enabled && go.activeInHierarchy).ToList())
            {
                try { accion(h); }
                catch (Exception e) { EngineLoop.Log(e); }
            }
        }

        public static bool Click(GameObject go)
        {
            if (!Alcanzable(go)) return false;
            var datos = new PointerEventData { position = go.transform.position };
            GameObject abajo = Manejador<IPointerDownHandler>(go);
            Ejecutar<IPointerDownHandler>(abajo, h => h.OnPointerDown(datos));
            Ejecutar<IPointerUpHandler>(Manejador<IPointerUpHandler>(go), h => h.OnPointerUp(datos));
            Ejecutar<IPointerClickHandler>(Manejador<IPointerClickHandler>(go), h => h.OnPointerClick(datos));
            return true;
        }

        public static bool Drag(GameObject go, GameObject destino)
        {
            if (!Alcanzable(go)) return false;
            var datos = new PointerEventData { position = go.transform.position };
            Ejecutar<IPointerDownHandler>(Manejador<IPointerDownHandler>(go), h => h.OnPointerDown(datos));
            GameObject arrastrado = Manejador<IDragHandler>(go);
            Ejecutar<IBeginDragHandler>(arrastrado, h => h.OnBeginDrag(datos));
            datos.position = destino.transform.position;
            Ejecutar<IDragHandler>(arrastrado, h => h.OnDrag(datos));
            if (Alcanzable(destino)) Ejecutar<IDropHandler>(Manejador<IDropHandler>(destino), h => h.OnDrop(datos));
            Ejecutar<IEndDragHandler>(arrastrado, h => h.OnEndDrag(datos));
            // OnPointerUp comes last here, after the drop and the end of the drag, unlike Unity's
            // standalone input module, which sends it before them.
            Ejecutar<IPointerUpHandler>(Manejador<IPointerUpHandler>(go), h => h.OnPointerUp(datos));
            return true;
        }
    }
}
