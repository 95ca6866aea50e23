/*
 * Moving ball for a circle mini-game. It plays a sound on collisions, can be launched, halted or
 * have its figure hidden by outside callers, and passes a single click on to the shared
 * CirculoMiniController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENNONOR.Mini
{
    public class Bola : MonoBehaviour, IPointerClickHandler
    {

        public float maxSpeed;
        public Vector2 velocidadInicial;
        public SpriteRenderer figura;
        public SpriteRenderer fondo;
        public bool isPlayer;
        public Color colorNormal;

        public CirculoMiniController control;

        AudioSource audioSource;

        Rigidbody2D rb;

        void Awake()
        {
            rb = GetComponent<Rigidbody2D>();

            audioSource = GetComponent<AudioSource>();
            fondo = GetComponent<SpriteRenderer>();
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // Skipping while a clip is still playing keeps rapid bounces from stacking sounds.
            if (!audioSource.isPlaying)
            { 
                audioSource.PlayOneShot(audioSource.clip);
            }
        }

        public void Arrancar()
        {
            rb.velocity = velocidadInicial;
            // Adds a further force of magnitude 0.02, in the body's local frame, on top of the
            // velocity just set.
            rb.AddRelativeForce(rb.velocity.normalized * 0.02f);
        }
        public void Stop()
        {

            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0f;
        }


        public void Ocultar()
        {
            figura.gameObject.SetActive(false);
            fondo.color = colorNormal;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (control.clickActivo)
            {
                // The flag is cleared before Seleccion, so later clicks on any ball sharing this
                // controller are ignored while it stays false.
                control.clickActivo = false;
                control.Seleccion(isPlayer);
            }
        }
    }
}
