// Stand-in for Unity (UnityEngine): objects, game objects, components and transforms, only the members that src/ and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destruido;
        private string nombre;

        public virtual string name { get { return nombre; } set { nombre = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNulo = a is null || a.destruido, bNulo = b is null || b.destruido;
            if (aNulo || bNulo) return aNulo && bNulo;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destruido; }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the name alone, unlike Unity, whose ToString adds the type in parentheses after
        /// the name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object o) { EngineLoop.DestruirAlFinal(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            if (go != null) go.transform.root.gameObject.persistente = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Clonar(original, null, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clonar(original, parent, null, true); }
        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
        /// rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clonar(original, parent, position, true); }

        private static T Clonar<T>(T original, Transform padre, Vector3? posicion, bool conPadre) where T : Object
        {
            if (original is ScriptableObject)
            {
                var copia = (T)original.MemberwiseClone();
                copia.destruido = false;
                copia.name = original.name + "(Clone)";
                EngineLoop.Enviar(copia, "Awake");
                return copia;
            }
            GameObject fuente = original is Component comp ? comp.gameObject : (GameObject)(Object)original;
            var mapa = new Dictionary<Object, Object>();
            GameObject clon = fuente.ClonarJerarquia(mapa);
            clon.name = fuente.name + "(Clone)";
            Vector3 local = fuente.transform.localPosition;
            if (conPadre && padre != null) clon.transform.SetParent(padre, false);
            else EngineLoop.AgregarRaiz(clon);
            clon.transform.localPosition = local;
            if (posicion.HasValue) clon.transform.position = posicion.Value;
            EngineLoop.Despertar(clon);
            return (T)mapa[original];
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type tipo)
        {
            var so = (ScriptableObject)Activator.CreateInstance(tipo, true);
            so.name = "";
            EngineLoop.Enviar(so, "Awake");
            EngineLoop.Enviar(so, "OnEnable");
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        internal bool activo = true;
        internal bool persistente;
        internal bool despierto;
        public int layer;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (var tipo in components.Where(t => t != typeof(RectTransform)))
                AddComponent(tipo);
        }

        private GameObject(string nombre, bool rect, bool enEscena)
        {
            name = nombre;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            componentes.Add(transform);
            if (enEscena) EngineLoop.AgregarRaiz(this);
        }

        public bool activeSelf { get { return activo; } }

        public bool activeInHierarchy
        {
            get { return activo && !destruido && (transform.parent == null ? !EngineLoop.EsPrefab(this) : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activo == value) return;
            bool antes = activeInHierarchy;
            activo = value;
            if (antes != activeInHierarchy) EngineLoop.CambioActividad(this, !antes);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// Components named by a RequireComponent attribute on the type are not added in this stub,
        /// unlike Unity, which adds any missing ones along with the component.
        /// </summary>
        public Component AddComponent(Type tipo)
        {
            var c = (Component)Activator.CreateInstance(tipo, true);
            c.go = this;
            componentes.Add(c);
            if (activeInHierarchy && !EngineLoop.cargando)
            {
                EngineLoop.Enviar(c, "Awake");
                if (c is MonoBehaviour mb) { mb.despierto = true; if (mb.enabled) EngineLoop.Enviar(mb, "OnEnable"); }
            }
            return c;
        }

        public T GetComponent<T>() { return componentes.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return componentes.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var lista = new List<T>();
            Recorrer(this, includeInactive, go => lista.AddRange(go.componentes.OfType<T>()));
            return lista.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        internal static void Recorrer(GameObject go, bool inactivos, Action<GameObject> accion)
        {
            if (!inactivos && !go.activeInHierarchy) return;
            accion(go);
            foreach (Transform hijo in go.transform.hijos.ToList())
                Recorrer(hijo.gameObject, inactivos, accion);
        }

        public static GameObject Find(string name)
        {
            string[] partes = name.Trim('/').Split('/');
            GameObject encontrado = null;
            foreach (var raiz in EngineLoop.Raices())
            {
                Recorrer(raiz, false, go =>
                {
                    if (encontrado != null || go.name != partes[0]) return;
                    Transform t = go.transform;
                    for (int i = 1; i < partes.Length && t != null; i++)
                        t = t.hijos.FirstOrDefault(h => h.name == partes[i] && h.gameObject.activeInHierarchy);
                    if (t != null) encontrado = t.gameObject;
                });
            }
            return encontrado;
        }

        internal GameObject ClonarJerarquia(Dictionary<Object, Object> mapa)
        {
            var pares = new List<(Component, Component)>();
            GameObject clon = CopiarObjetos(mapa, pares);
            foreach (var (fuente, destino) in pares)
                CopiarCampos(fuente, destino, mapa);
            return clon;
        }

        private GameObject CopiarObjetos(Dictionary<Object, Object> mapa, List<(Component, Component)> pares)
        {
            var clon = new GameObject(name, transform is RectTransform, false) { activo = activo, layer = layer };
            mapa[this] = clon;
            mapa[transform] = clon.transform;
            clon.transform.localScale = transform.localScale;
            clon.transform.eulerAngles = transform.eulerAngles;
            pares.Add((transform, clon.transform));
            foreach (var c in componentes.Where(c => c != transform))
            {
                var copia = (Component)Activator.CreateInstance(c.GetType(), true);
                copia.go = clon;
                clon.componentes.Add(copia);
                mapa[c] = copia;
                pares.Add((c, copia));
            }
            foreach (var hijo in transform.hijos)
            {
                GameObject hijoClon = hijo.gameObject.CopiarObjetos(mapa, pares);
                hijoClon.transform.SetParent(clon.transform, false);
                hijoClon.transform.localPosition = hijo.localPosition;
            }
            return clon;
        }

        private static readonly Type[] basesMotor = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>
        /// Every instance field is copied, private and unserialized ones too, and class values
        /// other than arrays, List&lt;&gt; and engine objects are shared with the source, unlike
        /// Unity's Instantiate, which copies only serialized fields and gives the clone its own
        /// copies of serializable class values.
        /// </summary>
        private static void CopiarCampos(Component fuente, Component destino, Dictionary<Object, Object> mapa)
        {
            if (fuente is Behaviour b) ((Behaviour)destino).habilitado = b.habilitado;
            for (Type t = fuente.GetType(); !basesMotor.Contains(t); t = t.BaseType)
            {
                foreach (var campo in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    campo.SetValue(destino, Reasignar(campo.GetValue(fuente), mapa));
            }
        }

        private static object Reasignar(object valor, Dictionary<Object, Object> mapa)
        {
            if (valor is Object o) return mapa.TryGetValue(o, out var nuevo) ? nuevo : o;
            if (valor is Array arreglo)
            {
                var copia = (Array)arreglo.Clone();
                for (int i = 0; i < copia.Length; i++) copia.SetValue(Reasignar(copia.GetValue(i), mapa), i);
                return copia;
            }
            if (valor is IList lista && valor.GetType().IsGenericType && valor.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copia = (IList)Activator.CreateInstance(valor.GetType());
                foreach (var e in lista) copia.Add(Reasignar(e, mapa));
                return copia;
            }
            return valor;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool habilitado = true;

        public bool enabled
        {
            get { return habilitado; }
            set
            {
                if (habilitado == value) return;
                habilitado = value;
                if (this is MonoBehaviour mb && mb.despierto && gameObject.activeInHierarchy)
                {
                    EngineLoop.Enviar(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return habilitado && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool despierto;
        internal bool iniciado;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.IniciarCorrutina(this, routine); }
        public void StopCoroutine(IEnumerator routine) { EngineLoop.DetenerCorrutinas(this, c => ReferenceEquals(c.raiz, routine)); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.DetenerCorrutinas(this, c => c == routine); }
        public void StopAllCoroutines() { EngineLoop.DetenerCorrutinas(this, c => true); }
        public void Invoke(string methodName, float time) { EngineLoop.Invocar(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform padre;
        internal readonly List<Transform> hijos = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Only the parent's position is added, so a parent's rotation and scale have no effect
            // here, unlike Unity, which applies the parent's whole transform to the local
            // position.
            get { return padre == null ? localPosition : padre.position + localPosition; }
            set { localPosition = padre == null ? value : value - padre.position; }
        }


        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = padre == null ? Vector3.one : padre.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        /// <summary>
        /// Always the world z axis in this stub, unlike Unity, where forward turns with the
        /// transform's rotation.
        /// </summary>
        public Vector3 forward { get { return Vector3.forward; } }
        public Transform parent { get { return padre; } }
        public Transform root { get { return padre == null ? this : padre.root; } }
        public int childCount { get { return hijos.Count; } }
        public Transform GetChild(int index) { return hijos[index]; }
        public int GetSiblingIndex() { return padre == null ? 0 : padre.hijos.IndexOf(this); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 mundo = position;
            bool antes = gameObject.activeInHierarchy;
            if (padre != null) padre.hijos.Remove(this);
            else EngineLoop.QuitarRaiz(gameObject);
            padre = p;
            if (p != null) p.hijos.Add(this);
            else EngineLoop.AgregarRaiz(gameObject);
            if (worldPositionStays) position = mundo;
            if (antes != gameObject.activeInHierarchy && gameObject.despierto) EngineLoop.CambioActividad(gameObject, !antes);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var parte in n.Split('/'))
            {
                t = t.hijos.FirstOrDefault(h => h.name == parte);
                if (t == null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) { eulerAngles += eulers; }
        /// <summary>
        /// In Space.Self only the z angle turns the translation here, unlike Unity, which uses the
        /// transform's whole rotation.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            float angulo = relativeTo == Space.Self ? eulerAngles.z * Mathf.PI / 180f : 0f;
            position += new Vector3(translation.x * Mathf.Cos(angulo) - translation.y * Mathf.Sin(angulo), translation.x * Mathf.Sin(angulo) + translation.y * Mathf.Cos(angulo), translation.z);
        }
        public IEnumerator GetEnumerator() { return hijos.ToList().GetEnumerator(); }
    }

    public enum Space { World, Self }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
