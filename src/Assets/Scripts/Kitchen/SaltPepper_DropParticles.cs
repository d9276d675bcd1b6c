/*
 * Dragging a salt or pepper shaker flips its view upside down and then loops a shaking hop that
 * fires the particle burst at the bottom of each hop. Dropping kills the loop and tweens the view
 * back to its rest pose.
 */
using UnityEngine;
using DG.Tweening;

public class SaltPepper_DropParticles : MonoBehaviour, IWhileDragAndDropEvents
{
    public GameObject Particles;
    public Transform VesselView;

    public void OnDrag()
    {
        CancelTweeners();
        // The shake loop only starts once the 0.2 s flip has completed.
        VesselView.DOLocalRotate(new Vector3(0, 0, 180), 0.2f).OnComplete(StartJump);
        Particles.SetActive(true);
    }

    public void OnDrop(bool isCaptured)
    {
        CancelTweeners();
        VesselView.DOLocalRotate(Vector3.zero, 0.2f);
        VesselView.DOLocalMove(Vector3.zero, 0.2f);
        Particles.SetActive(false);
    }

    void PlayParticles()
    {
        Particles.GetComponent<ParticleSystem>().Play();
    }
    /// <summary>
    /// One cycle lasts 0.8 s: up to 0.65 by 0.2 s, down to 0.5 by 0.4 s (particles), up by 0.6 s,
    /// down by 0.8 s (particles). The last rotation's completion calls StartJump again, so the loop
    /// only stops through DOKill.
    /// </summary>
    void StartJump()
    {
        VesselView.DOLocalMoveY(0.65f, 0.2f).SetEase(Ease.OutExpo);
        VesselView.DOLocalRotate(new Vector3(0, 0, 180), 0.2f);
        VesselView.DOLocalMoveY(0.5f, 0.2f).SetDelay(0.2f).SetEase(Ease.InExpo).OnComplete(PlayParticles);
        VesselView.DOLocalRotate(new Vector3(0, -20, 170), 0.2f).SetDelay(0.2f);

        VesselView.DOLocalMoveY(0.65f, 0.2f).SetDelay(0.4f).SetEase(Ease.OutExpo);
        VesselView.DOLocalRotate(new Vector3(0, 0, 180), 0.2f).SetDelay(0.4f);
        VesselView.DOLocalMoveY(0.5f, 0.2f).SetDelay(0.6f).SetEase(Ease.InExpo).OnComplete(PlayParticles);
        VesselView.DOLocalRotate(new Vector3(0, 20, 190), 0.2f).SetDelay(0.6f).OnComplete(StartJump);
    }

    void CancelTweeners()
    {
        // Kills every tween on the view, including the delayed ones of a pending cycle, so no
        // queued OnComplete restarts the loop after the drop.
        VesselView.DOKill();
    }
    void Start()
    {
        Particles.SetActive(false);
    }
}
