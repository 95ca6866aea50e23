/*
 * Asset holding the match settings: a player count kept between 3 and 6, total game time in
 * seconds, how many orders exist at the start, and the seconds between new orders. The player
 * count is private, so other code reads and writes it only through the two methods, which keep it
 * in range.
 */
using UnityEngine;

namespace FENNONOR
{
    [CreateAssetMenu(fileName = "NewMainGameSetting", menuName = "Config/MainGameSetting", order = 3)]
    public class MainGameSetting : ScriptableObject
    {
        private const int minPlayerCount = 3;
        private const int maxPlayerCount = 6;
        [SerializeField, Range(minPlayerCount, maxPlayerCount)] private int playerCount = minPlayerCount;
        [Tooltip("Tiempo total de juego (en segundos)"), Range(10f, 1800f)] public float totalGameTime = 600f;
        [Range(1, 3)] public int cantidadInicialPedidos = 2;
        [Tooltip("Tiempo aparicion pedidos (en segundos)")] public float tiempoEntrePedidoNuevo = 60f;

        public void SetCantidadJugadores(int number)
        {
            // Out-of-range values are clamped rather than rejected: 8 is stored as 6, and 1 is
            // stored as 3.
            playerCount = Mathf.Clamp(number, minPlayerCount, maxPlayerCount);
        }

        public int GetCantidadJugadores()
        {
            return playerCount;
        }
    }
}
