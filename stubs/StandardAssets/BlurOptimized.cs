// Stand-in for Unity Standard Assets' image effect UnityStandardAssets.ImageEffects.BlurOptimized:
// a camera component the game turns on and off; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : Behaviour
    {
    }
}
