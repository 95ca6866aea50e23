/*
 * Designer asset with level settings for the change mini-game: target card count and time limit.
 */
using UnityEngine;

namespace FENNONOR.Mini
{
    [CreateAssetMenu(fileName = "NewCambiaMiniConfig", menuName = "Config/MiniConfig/Cambia", order =3)]
    public class CambiaMiniConfig : MiniConfig
    {
        public int cantidadCorrectas = 6;
        public float tiempoDisponible = 5f;
    }
}
