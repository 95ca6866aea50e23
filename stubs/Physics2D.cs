// Stand-in for Unity (UnityEngine): the 2D physics step with boxes. Bodies move by their velocity and stay out of
// solid colliders; the trigger and collision messages go out when two boxes begin or end touching.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    public static partial class Physics2D
    {
        private const float margen = 0.001f;
        private static HashSet<(Collider2D, Collider2D)> contactos = new HashSet<(Collider2D, Collider2D)>();

        static partial void Paso(float dt)
        {
            var colliders = Colliders().ToList();
            var cuerpo = colliders.ToDictionary(c => c, c => c.GetComponentInParent<Rigidbody2D>());
            foreach (var rb in EngineLoop.Raices().SelectMany(r => r.GetComponentsInChildren<Rigidbody2D>()))
            {
                // Each body moves by its velocity alone, with no gravity, mass or drag, unlike a
                // dynamic Rigidbody2D in Unity.
                rb.transform.position += (Vector3)(rb.velocity * dt);
                var propios = colliders.Where(c => !c.isTrigger && cuerpo[c] == rb).ToList();
                foreach (var otro in colliders.Where(c => !c.isTrigger && cuerpo[c] != rb))
                    foreach (var propio in propios) Separar(rb, propio.bounds, otro.bounds);
            }
            var ahora = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => cuerpo[c] != null))
                foreach (var b in colliders.Where(c => cuerpo[c] != cuerpo[a] && Tocan(a.bounds, c.bounds))) { ahora.Add((a, b)); ahora.Add((b, a)); }
            foreach (var (a, b) in ahora.Except(contactos).ToList())
            {
                if (a.isTrigger || b.isTrigger) EngineLoop.EnviarATodos(a.gameObject, "OnTriggerEnter2D", b);
                else EngineLoop.EnviarATodos(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
            }
            // Only pairs with a trigger get an exit message here; OnCollisionExit2D is never sent,
            // unlike Unity, which sends it when two colliders stop touching.
            foreach (var (a, b) in contactos.Except(ahora).ToList())
                if ((a.isTrigger || b.isTrigger) && a != null && a.gameObject.activeInHierarchy) EngineLoop.EnviarATodos(a.gameObject, "OnTriggerExit2D", b);
            contactos = ahora;
        }

        private static bool Tocan(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x + margen && b.min.x <= a.max.x + margen && a.min.y <= b.max.y + margen && b.min.y <= a.max.y + margen;
        }

        // Pushes the body out along the axis of least overlap; a bouncy body turns that part of its velocity back.
        private static void Separar(Rigidbody2D rb, Bounds a, Bounds b)
        {
            float dx = Mathf.Min(a.max.x - b.min.x, b.max.x - a.min.x), dy = Mathf.Min(a.max.y - b.min.y, b.max.y - a.min.y);
            if (dx <= 0 || dy <= 0) return;
            bool enX = dx < dy;
            float lado = (enX ? a.center.x < b.center.x : a.center.y < b.center.y) ? -1 : 1;
            rb.transform.position += enX ? new Vector3(dx * lado, 0, 0) : new Vector3(0, dy * lado, 0);
            float rebote = rb.sharedMaterial == null ? 0 : -rb.sharedMaterial.bounciness;
            Vector2 v = rb.velocity;
            if (enX && v.x * lado < 0) v.x *= rebote;
            if (!enX && v.y * lado < 0) v.y *= rebote;
            rb.velocity = v;
        }
    }
}
