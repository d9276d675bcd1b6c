/*
 * Loops a shaver sound while dragged and stops it on drop, or when ChangeStyle finishes with the
 * shaver.
 */
using UnityEngine;

public class Shaver : MonoBehaviour, IWhileDragAndDropEvents
{

    private AudioSource shaverSound;

    public void OnDrag()
    {
        shaverSound = GameManager.instance.soundKit.PlayClip(SceneSound.instance.Shaver);
        shaverSound.loop = true;
    }

    public void OnDrop(bool isCaptured)
    {
        if (shaverSound != null)
        {
            shaverSound.Stop();
            shaverSound.loop = false;
            shaverSound = null;
        }
    }
}
