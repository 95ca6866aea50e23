/*
 * A Button subclass that adds nothing, so it acts as a plain Button.
 */
using UnityEngine.UI;

namespace FENNONOR
{
    public class MultiImageButton : Button
    {
    }
}
