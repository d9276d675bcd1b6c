// Stand-in for the asset-store package Path Magic (Jacovone.PathMagicAnimator): an animator along an authored
// path that the game plays and pauses; it records whether it is playing.
using UnityEngine;

namespace Jacovone
{
    public class PathMagicAnimator : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }
}
