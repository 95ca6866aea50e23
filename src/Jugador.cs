/*
 * Asset made from the Tipos/Jugador menu holding a player's id, two colours and a sprite; data
 * only.
 */
using UnityEngine;

namespace FENNONOR
{
    [CreateAssetMenu(fileName = "NewJugador", menuName = "Tipos/Jugador", order = 1)]
    public class Jugador : ScriptableObject
    {
        public int id;
        public Color color;
        public Color colorFondoAreaTarea;
        public Sprite spriteMoco;
    }
}
