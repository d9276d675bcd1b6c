// Stand-in for Unity Standard Assets' image effect UnityStandardAssets.ImageEffects.BlurOptimized:
// a camera component the game turns on and off; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : Behaviour
    {
        public float blurSize = 3f;
        public int blurIterations = 2, downsample = 1;
    }
}
