/*
 * Shakes the object it sits on by random x and y offsets of up to magnitud around a saved
 * position, once per frame for duracion seconds. The static Shake drives the instance whose Awake
 * ran last and does nothing without one. A Shake during a running shake stops that coroutine but
 * keeps the first saved position, so repeated shakes don't drift. At the end the coroutine puts
 * the object back at that position and clears its handle.
 */
using System.Collections;
using UnityEngine;

namespace FENNONOR
{
    public class CameraShake : MonoBehaviour
    {
        private static CameraShake instance;
        private Vector3 posicionOriginal;
        private IEnumerator sacudida;

        private void Awake()
        {
            instance = this;
        }

        public static void Shake(float duracion, float magnitud)
        {
            if (instance == null)
                return;

            if (instance.sacudida != null)
                instance.StopCoroutine(instance.sacudida);
            else
                instance.posicionOriginal = instance.transform.position;

            instance.sacudida = instance.Sacudir(duracion, magnitud);
            instance.StartCoroutine(instance.sacudida);
        }

        private IEnumerator Sacudir(float duracion, float magnitud)
        {
            float tiempo = 0;
            while (tiempo < duracion)
            {
                transform.position = posicionOriginal + new Vector3(Random.Range(-magnitud, magnitud), Random.Range(-magnitud, magnitud), 0);
                tiempo += Time.deltaTime;
                yield return null;
            }
            transform.position = posicionOriginal;
            sacudida = null;
        }
    }
}
