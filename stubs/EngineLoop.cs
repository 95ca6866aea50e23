// Stand-in for Unity (UnityEngine, UnityEngine.SceneManagement): the player loop with simulated time, messages,
// coroutines, Invoke, Destroy at the end of the frame and scene loading; not Unity's API where its name says EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float paso = 0.02f;
        public static TextWriter salida = Console.Out;
        public static bool salir;
        internal static bool cargando;

        private static readonly List<GameObject> raices = new List<GameObject>();
        private static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();
        private static readonly Dictionary<int, (string, Action)> escenas = new Dictionary<int, (string, Action)>();
        private static readonly List<Coroutine> corrutinas = new List<Coroutine>();
        private static readonly List<(MonoBehaviour mb, string metodo, float cuando)> invocaciones = new List<(MonoBehaviour, string, float)>();
        private static readonly List<Object> porDestruir = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        private static int escenaPendiente = -1;
        public static int escenaActual = -1;

        public static void RegistrarEscena(int indice, string nombre, Action construir) { escenas[indice] = (nombre, construir); }

        public static IEnumerable<GameObject> Raices() { return raices.ToList(); }

        internal static void AgregarRaiz(GameObject go) { if (!raices.Contains(go)) raices.Add(go); }
        internal static void QuitarRaiz(GameObject go) { raices.Remove(go); }
        internal static bool EsPrefab(GameObject go) { return prefabs.Contains(go); }

        /// <summary>Takes a root object out of the scene: it becomes a prefab that Instantiate copies.</summary>
        public static T Prefab<T>(T objeto) where T : Object
        {
            GameObject go = objeto is Component c ? c.gameObject : objeto as GameObject;
            raices.Remove(go);
            prefabs.Add(go);
            return objeto;
        }

        public static void Log(object mensaje) { salida.WriteLine(mensaje); }

        internal static MethodInfo Metodo(Type tipo, string nombre)
        {
            if (metodos.TryGetValue((tipo, nombre), out var m)) return m;
            for (Type t = tipo; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(nombre, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return metodos[(tipo, nombre)] = m;
        }

        internal static void Enviar(object destino, string mensaje, params object[] argumentos)
        {
            MethodInfo m = argumentos.Length == 0 ? Metodo(destino.GetType(), mensaje) : destino.GetType().GetMethod(mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(destino, argumentos); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void EnviarATodos(GameObject go, string mensaje, params object[] argumentos)
        {
            foreach (var mb in go.componentes.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && !mb.destruido) Enviar(mb, mensaje, argumentos);
        }

        /// <summary>Awake then OnEnable on every active, not yet awoken object of the hierarchy.</summary>
        internal static void Despertar(GameObject raiz)
        {
            if (cargando) return;
            GameObject.Recorrer(raiz, false, go =>
            {
                go.despierto = true;
                foreach (var mb in go.componentes.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.despierto || mb.destruido) continue;
                    mb.despierto = true;
                    Enviar(mb, "Awake");
                    if (mb.enabled && go.activeInHierarchy) Enviar(mb, "OnEnable");
                }
            });
        }

        internal static void CambioActividad(GameObject raiz, bool activo)
        {
            if (cargando) return;
            if (activo) { Despertar(raiz); return; }
            GameObject.Recorrer(raiz, true, go =>
            {
                if (go != raiz && !go.activeSelf) return;
                foreach (var mb in go.componentes.OfType<MonoBehaviour>().ToList())
                {
                    corrutinas.RemoveAll(c => c.dueño == mb);
                    if (mb.despierto && mb.enabled) Enviar(mb, "OnDisable");
                }
            });
        }

        private static List<MonoBehaviour> Activos()
        {
            var lista = new List<MonoBehaviour>();
            foreach (var raiz in raices.ToList())
                GameObject.Recorrer(raiz, false, go => lista.AddRange(go.componentes.OfType<MonoBehaviour>().Where(mb => mb.enabled)));
            return lista;
        }

        private static void Fase(string mensaje)
        {
            foreach (var mb in Activos())
            {
                if (mb.destruido || !mb.isActiveAndEnabled) continue;
                if (!mb.iniciado) { mb.iniciado = true; Enviar(mb, "Start"); }
                Enviar(mb, mensaje);
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Every frame advances time by exactly paso scaled by timeScale, unlike Unity, where
            // deltaTime is the measured time since the previous frame.
            Time.deltaTime = paso * Time.timeScale;
            Time.time += Time.deltaTime;
            while (Time.timeScale > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-4f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Fase("FixedUpdate");
                Physics2D.Simular(Time.fixedDeltaTime);
                AvanzarCorrutinas(c => c.espera is WaitForFixedUpdate);
            }
            Fase("Update");
            AvanzarCorrutinas(c => c.espera == null ? c.cuadro < Time.frameCount : c.espera is WaitForSeconds && Time.time >= c.hasta);
            foreach (var inv in invocaciones.Where(i => Time.time >= i.cuando).ToList())
            {
                invocaciones.Remove(inv);
                if (inv.mb != null) Enviar(inv.mb, inv.metodo);
            }
            Fase("LateUpdate");
            AvanzarCorrutinas(c => c.espera is WaitForEndOfFrame);
            AvanzarCorrutinas(c => c.espera is Coroutine otra && otra.terminada);
            DestruirPendientes();
            if (escenaPendiente < 0) return;
            CargarEscena();
            DestruirPendientes();
        }

        public static void Esperar(float segundos)
        {
            for (int i = 0; i < Math.Round(segundos / paso) && !salir; i++) Frame();
        }

        // --- coroutines and Invoke

        internal static Coroutine IniciarCorrutina(MonoBehaviour mb, IEnumerator rutina)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Log($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { dueño = mb, raiz = rutina };
            c.pila.Push(rutina);
            corrutinas.Add(c);
            Avanzar(c);
            return c;
        }

        internal static void DetenerCorrutinas(MonoBehaviour mb, Predicate<Coroutine> cual)
        {
            foreach (var c in corrutinas.Where(c => c.dueño == mb && cual(c)).ToList())
            {
                c.terminada = true;
                corrutinas.Remove(c);
            }
        }

        private static void AvanzarCorrutinas(Func<Coroutine, bool> lista)
        {
            foreach (var c in corrutinas.ToList())
                if (!c.terminada && corrutinas.Contains(c) && lista(c)) Avanzar(c);
        }

        private static void Avanzar(Coroutine c)
        {
            while (!c.terminada)
            {
                IEnumerator actual = c.pila.Peek();
                bool sigue;
                try { sigue = actual.MoveNext(); }
                catch (Exception e) { Log(e); sigue = false; c.pila.Clear(); }
                if (!sigue)
                {
                    if (c.pila.Count > 0) c.pila.Pop();
                    if (c.pila.Count == 0) { c.terminada = true; corrutinas.Remove(c); return; }
                    continue;
                }
                object valor = actual.Current;
                if (valor is IEnumerator anidada) { c.pila.Push(anidada); continue; }
                c.espera = valor;
                c.cuadro = Time.frameCount;
                if (valor is WaitForSeconds w) c.hasta = Time.time + w.segundos;
                return;
            }
        }

        internal static void Invocar(MonoBehaviour mb, string metodo, float segundos)
        {
            invocaciones.Add((mb, metodo, Time.time + segundos));
        }

        // --- Destroy and scenes

        internal static void DestruirAlFinal(Object o)
        {
            if (o != null && !porDestruir.Contains(o)) porDestruir.Add(o);
        }

        private static void DestruirPendientes()
        {
            while (porDestruir.Count > 0)
            {
                var lista = porDestruir.ToList();
                porDestruir.Clear();
                Destruir(lista);
            }
        }

        private static void Destruir(List<Object> objetos)
        {
            var todos = new List<(GameObject go, MonoBehaviour mb)>();
            foreach (var o in objetos.Where(o => o != null))
            {
                if (o is GameObject raiz)
                    GameObject.Recorrer(raiz, true, go => todos.AddRange(go.componentes.OfType<MonoBehaviour>().Select(mb => (go, mb)).Append((go, null))));
                else if (o is MonoBehaviour mb) todos.Add((null, mb));
                else if (o is Component c) { c.gameObject.componentes.Remove(c); c.destruido = true; }
                else o.destruido = true;
            }
            foreach (var (go, mb) in todos.Where(t => t.mb != null))
            {
                if (!mb.despierto) continue;
                if (mb.enabled && mb.gameObject.activeInHierarchy) Enviar(mb, "OnDisable");
                Enviar(mb, "OnDestroy");
            }
            foreach (var (go, mb) in todos)
            {
                if (mb != null)
                {
                    corrutinas.RemoveAll(c => c.dueño == mb);
                    invocaciones.RemoveAll(i => i.mb == mb);
                    mb.destruido = true;
                    if (go == null) mb.gameObject.componentes.Remove(mb);
                    continue;
                }
                foreach (var c in go.componentes) c.destruido = true;
                go.destruido = true;
                raices.Remove(go);
                if (go.transform.padre != null && !go.transform.padre.gameObject.destruido) go.transform.padre.hijos.Remove(go.transform);
            }
        }

        internal static void PedirEscena(int indice) { escenaPendiente = indice; }

        private static void CargarEscena()
        {
            int indice = escenaPendiente;
            escenaPendiente = -1;
            Destruir(raices.Where(r => !r.persistente).Cast<Object>().ToList());
            prefabs.Clear();
            escenaActual = indice;
            if (!escenas.TryGetValue(indice, out var escena))
            {
                // An index that was never registered still leaves the old scene destroyed and
                // escenaActual changed; Unity logs this error but keeps the current scene loaded.
                Log($"Scene {indice} couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Log($"Scene {indice}: {escena.Item1}");
            var antes = raices.ToList();
            cargando = true;
            try { escena.Item2(); }
            finally { cargando = false; }
            foreach (var raiz in raices.Except(antes).ToList()) Despertar(raiz);
        }

        /// <summary>Ends whatever runs and starts anew: every object destroyed, time at zero, the assets as their files say.</summary>
        public static void Reiniciar()
        {
            porDestruir.Clear();
            Destruir(raices.Cast<Object>().ToList());
            raices.Clear();
            prefabs.Clear();
            corrutinas.Clear();
            invocaciones.Clear();
            escenaPendiente = -1;
            escenaActual = -1;
            salir = false;
            Time.time = Time.fixedTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Resources.Releer();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour dueño;
        internal IEnumerator raiz;
        internal readonly Stack<IEnumerator> pila = new Stack<IEnumerator>();
        internal object espera;
        internal int cuadro;
        internal float hasta;
        internal bool terminada;
    }

    public class WaitForSeconds
    {
        internal readonly float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public sealed class WaitForFixedUpdate { }
    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float time;
        public static float fixedTime;
        public static float deltaTime;
        public static float fixedDeltaTime = EngineLoop.paso;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to EngineLoop.salida, the console unless replaced, instead of Unity's log.
        /// </summary>
        public static void Log(object message) { EngineLoop.Log(message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets salir, which ends Esperar and the console loop; Unity closes the player
        /// itself.
        /// </summary>
        public static void Quit() { EngineLoop.salir = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.PedirEscena(sceneBuildIndex); }
    }
}
