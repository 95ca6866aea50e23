/*
 * Asset made from the Tipos/Figura menu that holds one figure's three sprites and an index, with
 * no behaviour of its own.
 */
using UnityEngine;

namespace FENNONOR
{
    [CreateAssetMenu(fileName = "NewFigura", menuName = "Tipos/Figura", order = 2)]
    public class Figura : ScriptableObject
    {
        public Sprite sprite;
        public Sprite sprite500;
        public Sprite spriteCentrado;
        [Tooltip("Indice del sprite de la figura en el texto del tutorial (<sprite=N>)")]
        public int idMini;
    }
}
