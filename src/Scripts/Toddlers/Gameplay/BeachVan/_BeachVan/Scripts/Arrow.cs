/*
 * Swings the object left and right around its starting local X each frame, keeping its starting
 * local Y and current Z.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public float Amplitude;

    private float m_initPosX;
    private float posY;

    #region MonoBehavior Callbacks

    void Start() {
        m_initPosX = transform.localPosition.x;
        posY = transform.localPosition.y;
    }

    void Update() {
        // Sin(6t) repeats about every 1.05 seconds, so X moves between the start X minus Amplitude
        // and the start X plus Amplitude.
        float posX = m_initPosX + Amplitude * Mathf.Sin(6 * Time.time);
        transform.localPosition = new Vector3(posX, posY, transform.localPosition.z);
    }
    #endregion
}
