/*
 * Empty base type for the per-level ScriptableObject settings that MiniController chooses between.
 */
using UnityEngine;

namespace FENNONOR.Mini
{
    public abstract class MiniConfig : ScriptableObject
    {
    }
}
