using UnityEngine;

namespace FENNONOR.Mini
{
    [CreateAssetMenu(fileName = "NewCirculoMiniConfig", menuName = "Config/MiniConfig/Circulo", order =3)]
    public class CirculoMiniConfig : MiniConfig
    {
        public int cantidadBolas = 5;
        public float tamanoBola = 1f;
        public float tiempoInvisible = 3f;
        public float maxVelocidad = 10f;
    }
}
