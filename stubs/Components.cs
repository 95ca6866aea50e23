// Stand-in for Unity (UnityEngine): renderers, camera, sound, animation and 2D physics components; they keep their
// state and draw or sound nothing. Only the members that src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public int sortingLayerID;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Gives the first Camera under the scene roots; Unity gives the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var raiz in EngineLoop.Raices())
                {
                    var camara = raiz.GetComponentInChildren<Camera>();
                    if (camara != null) return camara;
                }
                return null;
            }
        }

        /// <summary>
        /// Gives the point back unchanged; Unity maps screen pixels to world space through the
        /// camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class SortingLayer
    {
        private static readonly List<string> nombres = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            if (!nombres.Contains(name)) nombres.Add(name);
            return nombres.IndexOf(name);
        }
    }

    public static class Screen
    {
        public static int height = 1080;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public AudioClip ultimoSonido { get; private set; }

        public void Play() { isPlaying = true; ultimoSonido = clip; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { ultimoSonido = clip; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> valores = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { valores[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 escala = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * escala.x, size.y * escala.y, 0));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>
        /// Adds force × fixedDeltaTime to velocity at once, ignoring mass and rotation; Unity
        /// applies it in local space, divided by mass, at the next physics step.
        /// </summary>
        public void AddRelativeForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static partial class Physics2D
    {
        public const int AllLayers = -1;

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers)
        {
            return Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Contains(point));
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var caja = new Bounds(origin + direction.normalized * distance / 2, (Vector3)size + (Vector3)(direction.normalized * distance));
            // Ignores angle and gives the first matching collider in scene order; Unity gives the
            // nearest hit along the cast.
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Intersects(caja)) };
        }

        internal static IEnumerable<Collider2D> Colliders()
        {
            var lista = new List<Collider2D>();
            foreach (var raiz in EngineLoop.Raices()) lista.AddRange(raiz.GetComponentsInChildren<Collider2D>().Where(c => c.enabled));
            return lista;
        }

        static partial void Paso(float dt);

        internal static void Simular(float dt) { Paso(dt); }
    }
}
