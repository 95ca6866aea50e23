/*
 * Designer asset for the circle mini-game; the Range attributes limit the inspector sliders for
 * ball size, invisible time, maximum speed and ball count.
 */
using UnityEngine;

namespace FENNONOR.Mini
{
    [CreateAssetMenu(fileName = "NewCirculoMiniConfig", menuName = "Config/MiniConfig/Circulo", order =3)]
    public class CirculoMiniConfig : MiniConfig
    {
        [Range(0.25f, 5f)]
        public float tamanoBola = 1f;
        [Range(0.5f, 10f)]
        public float tiempoInvisible = 3f;
        [Range(1f, 15f)]
        public float maxVelocidad = 1f;
        [Range(2, 10)]
        public int cantidadBolas = 2;
    }
}
