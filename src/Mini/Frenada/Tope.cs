/*
 * Plays feedback whenever something collides with this object: a child particle system, if there
 * is one, and the choque clip through a child AudioSource.
 */
using UnityEngine;

namespace FENNONOR.Mini.Frenada
{
    public class Tope : MonoBehaviour
    {
        public AudioClip choque;
        ParticleSystem particle;
        AudioSource audioSource;



        // Start is called before the first frame update
        void Start()
        {
            particle = GetComponentInChildren<ParticleSystem>();
            audioSource = GetComponentInChildren<AudioSource>();

        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (particle!=null)
                particle.Play();
            // Unlike the particle system, the AudioSource is not checked, so a child AudioSource
            // is required.
            audioSource.PlayOneShot(choque);


        }

    }
}
