/*
 * Plays a looping hair-dryer sound while dragged and stops it on drop; ChangeStyle also calls
 * OnDrop to silence it after a hair colour change.
 */
using UnityEngine;

public class HairDryer : MonoBehaviour, IWhileDragAndDropEvents
{

    private AudioSource hairDryerSound;

    public void OnDrag()
    {
        hairDryerSound = GameManager.instance.soundKit.PlayClip(SceneSound.instance.HairDryer);
        hairDryerSound.loop = true;
    }

    public void OnDrop(bool isCaptured)
    {
        if (hairDryerSound != null)
        {
            hairDryerSound.Stop();
            hairDryerSound.loop = false;
            hairDryerSound = null;
        }
    }
}
