// Stand-in for the asset-store package Path Magic (Jacovone.PathMagicAnimator): while playing, it moves its
// transform along the local waypoints the scene gives, at a constant speed, looping.
using UnityEngine;

namespace Jacovone
{
    public class PathMagicAnimator : MonoBehaviour
    {
        public Vector3[] waypoints = new Vector3[0];
        public float speed = 1f;
        public bool isPlaying { get; private set; }
        float travelled;

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }

        void Update()
        {
            if (!isPlaying || waypoints.Length < 2) return;
            travelled += speed * Time.deltaTime;
            float left = travelled;
            for (int lap = 0; lap < 2; lap++)
                for (int i = 0; i < waypoints.Length; i++)
                {
                    Vector3 a = waypoints[i], b = waypoints[(i + 1) % waypoints.Length];
                    float length = Vector3.Distance(a, b);
                    if (left <= length) { transform.localPosition = Vector3.Lerp(a, b, length == 0f ? 1f : left / length); return; }
                    left -= length;
                }
            travelled = 0f;
        }
    }
}
