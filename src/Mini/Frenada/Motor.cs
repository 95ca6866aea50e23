/*
 * Moves a Rigidbody2D back and forth along a line. Arrancar sets an upward target velocity; each
 * collision zeroes it, and LateUpdate then reverses the last direction, so the body bounces
 * between obstacles while Update eases the real velocity toward the target. Stop drops the target
 * and shortens the easing time for a quick halt, and Test toggles between the two. Trigger
 * callbacks track overlap with an object named "Cabezona", which IsEnlaCabezona reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNONOR.Mini.Frenada
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class Motor : MonoBehaviour
    {
        public float speed = 5f;
        [SerializeField] float accelerationDuration = .2f;
        /// <summary>
        /// Holds the Inspector value saved by Arrancar, so Test can restore it after Stop has
        /// shortened accelerationDuration.
        /// </summary>
        float originalAccelerationDuration = 0.2f;

        float delay = .02f;
        Vector2 goalVelocity;
        Vector2 previousVelocity;
        Vector2 currentVelocityRef;
        bool playing;

        float nextTime;
        bool enLaCabezona = false;
        [SerializeField] LayerMask layerMask;

        // Components
        Rigidbody2D rb;
        Collider2D coll;

        void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            coll = GetComponent<Collider2D>();
        }

        void Update()
        {
            // Keeps the target at length speed in its current direction; a zero target stays zero,
            // which is how Stop and collisions halt the push.
            goalVelocity.Normalize();
            goalVelocity *= speed;

            // Apply the velocity to the rigidbody
            rb.velocity = Vector2.SmoothDamp(rb.velocity, goalVelocity, ref currentVelocityRef, accelerationDuration, float.MaxValue, Time.deltaTime);
        }

        private void LateUpdate()
        {
            if (playing)
            {
                // A collision has just zeroed the target, so the direction saved there is
                // reversed: moving up at (0,5) becomes (0,-5).
                if (goalVelocity == Vector2.zero)
                {
                    goalVelocity = previousVelocity * -1;
                }
            }

        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            CameraShake.Shake(accelerationDuration, 0.1f);
            nextTime = Time.time + delay;
            previousVelocity = goalVelocity;
            goalVelocity = Vector2.zero;

        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == "Cabezona")
                enLaCabezona = true;

        }
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.name == "Cabezona")
                enLaCabezona = false;

        }

        public void Arrancar()
        {
            originalAccelerationDuration = accelerationDuration;
            playing = true;
            goalVelocity = Vector2.up * speed;
            previousVelocity = goalVelocity;
        }

        public void Stop()
        {
            // With this short easing time SmoothDamp brings the velocity to zero almost at once;
            // clearing playing keeps LateUpdate from reversing the zero target.
            accelerationDuration = .025f;
            playing = false;
            goalVelocity = Vector2.zero;

        }

        public bool IsEnlaCabezona()
        {
            Physics2D.BoxCast(coll.bounds.center, coll.bounds.size, 0, transform.forward, 1, layerMask);

            return enLaCabezona;
        }
        public void Test()
        {
            if (!playing)
            {
                accelerationDuration = originalAccelerationDuration;
                Arrancar();
            }
            else
            {
                Stop();
                StartCoroutine(Tst());
            }
        }

        private void OnDrawGizmos()
        {
            if (coll == null) return;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(coll.bounds.center, coll.bounds.size);
            IsEnlaCabezona();
        }
        IEnumerator Tst()
        {
            yield return new WaitForSeconds(0.025f);
            IsEnlaCabezona();
        }
    }

}
