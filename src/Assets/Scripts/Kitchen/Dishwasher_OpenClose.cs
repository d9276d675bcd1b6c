/*
 * Slides the dishwasher tray out to local z -1 when the door opens and back to -0.22 when it
 * closes, each over 0.3 s.
 */
using UnityEngine;
using DG.Tweening;

public class Dishwasher_OpenClose : MonoBehaviour, IDoorEvents {
    public Transform DishwasherTray;

    public void OnDoorChanged (bool isDoorOpen) {
        if (isDoorOpen) {
            //Drops the rack
            DishwasherTray.DOLocalMoveZ(-1, 0.3f);
        }
        else {
            //Close the rack
            DishwasherTray.DOLocalMoveZ(-0.22f, 0.3f);
        }
    }
}
