/*
 * Once the truck is dropped outside storage and has come to rest, it plays a spin-and-bounce
 * animation with timed sounds, then extends and retracts its ladder. Update polls for rest.
 * AnimTruck marks the interactable busy and makes the rigidbody kinematic, and AnimLadder runs
 * when the spin completes. AfterMovingTruck then clears busy and restores physics. Picking the
 * truck up again resets both flags.
 */
using UnityEngine;
using DG.Tweening;

public class Truck : MonoBehaviour, IWhileDragAndDropEvents
{
    public Transform Ladder_1;
    public Transform Ladder_2;
    public Transform Ladder_3;

    private Interactable interactable;

    private bool isWaitingToMove;
    private bool isBusy;
    private float lastPosY;

    private AudioSource truckClip;

    public void OnDrag ()
    {
        isBusy = false;
        isWaitingToMove = false;
    }

    public void OnDrop (bool isCaptured)
    {
        // isBusy stops a second drop from re-arming while one is already waiting or animating.
        if (isBusy)
        {
            return;
        }

        if (interactable.InteractableStorable.IsStored)
        {
            return;
        }

        isBusy = true;
        isWaitingToMove = true;

    }

    private void AnimTruck ()        
    {
        interactable.SetBusy(true);
        interactable.Rigidbody.isKinematic = true;
        interactable.View.transform.DOLocalRotate(new Vector3(0, 360, 0), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(AnimLadder);
        // Eight yoyo loops of 0.25 s take two seconds, matching the spin, and the even count ends
        // back at normal scale.
        interactable.View.transform.DOScale(new Vector3(1.2f, 0.8f, 1.2f), 0.25f).SetEase(Ease.InQuad).SetLoops(8, LoopType.Yoyo);
        // Boing sounds fall at 0, 0.5, 1.0 and 1.5 s, and the truck sounds at 2.0 and 3.0 s.
        DOTween.Sequence().AppendInterval(0f).AppendCallback(PlayBoingSound)
            .AppendInterval(0.5f).AppendCallback(PlayBoingSound)
            .AppendInterval(0.5f).AppendCallback(PlayBoingSound)
            .AppendInterval(0.5f).AppendCallback(PlayBoingSound)
            .AppendInterval(0.5f).AppendCallback(PlayTruckSound)
            .AppendInterval(1f).AppendCallback(PlayTruckSound);
    }

    private void AnimLadder()
    {

        Ladder_1.DOLocalRotate(new Vector3(35, 0, 0), 0.2f);
        // The ladder tilts over 0–0.2 s and the sections slide out over 0.2–0.4 s. They slide back
        // at 1.0–1.2 s and 1.2–1.4 s, and the ladder lowers over 1.4–1.6 s before AfterMovingTruck
        // runs.
        Ladder_2.DOLocalMoveZ(-0.14f, 0.2f).SetDelay(0.2f);
        Ladder_3.DOLocalMoveZ(-0.14f, 0.2f).SetDelay(0.2f);

        Ladder_3.DOLocalMoveZ(0, 0.2f).SetDelay(1f);
        Ladder_2.DOLocalMoveZ(0, 0.2f).SetDelay(1.2f);

        Ladder_1.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).SetDelay(1.4f).OnComplete(AfterMovingTruck);
        
    }

    public void AfterMovingTruck ()
    {
        if (truckClip != null)
        {
            truckClip.loop = false;
        }
        isBusy = false;
        interactable.SetBusy(false);
        interactable.Rigidbody.isKinematic = false;
    }

    private void PlayBoingSound()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.BirdHouseBoing,ZenraNia.SoundKitChannel.SFX_CHANNEL);
    }
    private void PlayTruckSound()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.MailboxLidUp,ZenraNia.SoundKitChannel.SFX_CHANNEL);
    }

    private void Update()
    {
        if (isWaitingToMove)
        {
            // Rest means zero vertical velocity and the same height as the previous frame;
            // lastPosY is refreshed every frame while waiting so the comparison is always with the
            // prior frame.
            if (interactable.Rigidbody.velocity.y == 0)
            {
                if (interactable.transform.position.y == lastPosY)
                {
                    isWaitingToMove = false;
                    AnimTruck();
                }
            }
            lastPosY = interactable.transform.position.y;
        }
    }

    void Start ()
    {
        interactable = GetComponent<Interactable>();
    }

}
