/*
 * Asset pairing a minigame identifier with the scene it uses, created from the editor menu.
 */
using UnityEngine;

namespace FENNONOR
{
    [CreateAssetMenu(fileName = "NewMinijuego", menuName = "Tipos/Minijuego", order = 4)]
    public class Minijuego : ScriptableObject
    {
        public Minijuegos id;
        public Escenas escena;
    }
}
