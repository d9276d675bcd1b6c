/*
 * Drives a watering can's animations for two uses: pouring over a character when released on one,
 * and a looping watering pose. Releasing it on a character marks the interactable busy and turns
 * off its physics. A timed tween chain then flies the can above the character, tips it with a
 * splash sound and particles, tips it back, and returns it before restoring physics and clearing
 * busy. ShowWateringTransition and EndWateringTransition work as a start/stop pair that shares the
 * looping sound source, the two tweeners and the isAlreadyWateringFlower guard. End stops the
 * sound that Show started, so Show is expected to run first.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class WateringCan : InteractableWithCharacter {
    public GameObject WateringParticles, WaterSplashParticles;

    private Interactable interactable;

    /// <summary>
    /// A 90-degree Z rotation tips the can into its pouring pose, both for the splash over a
    /// character and for the watering pose.
    /// </summary>
    private Vector3 wateringCanRotation = new Vector3(0, 0, 90);
    private Vector3 wateringPosition = new Vector3(0, 0.5f, 0);

    /// <summary>
    /// Set when the watering pose starts, so repeated Show calls do not restart the sound and
    /// tweens. It is cleared when the return tweens finish, or at once if the can is worn.
    /// </summary>
    bool isAlreadyWateringFlower = false;
    AudioSource wateringClipSource;

    /// <summary>
    /// These keep handles to the current rotate and move tweens so a new transition can kill them
    /// before starting its own.
    /// </summary>
    private Tweener wateringTweener, wateringPositionTweener;

    #region InteractableWithCharacter Members
    public override void OnDraggingOverCharacter(Character character) {

    }

    public override void OnDraggingExitCharacter(Character character) {

    }

    /// <summary>
    /// Timeline from release: the can moves over the character from 0 to 0.2s, tips from 0.21 to
    /// 0.41s, tips back from 0.8 to 1.0s, and moves back from 1.01 to 1.21s. Always returns true.
    /// </summary>
    public override bool OnReleasedOnCharacter(Character character) {
        interactable.SetBusy(true);
        character.characterAnimation.ShowAnimation(CharacterAnimation.SURPRISE);
        interactable.Rigidbody.isKinematic = true;
        interactable.Rigidbody.useGravity = false;
        Vector3 position = character.transform.position;
        // The target is 0.5 right of and 2 above the character, and adults add another 1.25. For
        // example, an adult standing at y 0 puts the can at y 3.25.
        position.x += 0.5f;
        position.y += 2;
        if (character.CharacterType == CharacterType.Adult_Male || character.CharacterType == CharacterType.Adult_Female) {
            position.y += 1.25f;
        }

        // The position is captured before any tween starts so the final move can return the can to
        // where it was dropped.
        Vector3 currentPosition = interactable.View.transform.position;

        WaterSplashParticles.SetActive(false);
        interactable.View.transform.DOMove(position, 0.2f);
        // The splash sound starts with the tip. Once the tip completes, the splash particles
        // appear 0.4 left of and 0.4 below the can's target.
        interactable.View.transform.DOLocalRotate(wateringCanRotation, 0.2f).SetDelay(0.21f).OnStart(() => {
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.WaterSplash, SoundKitChannel.SFX_CHANNEL);
        }).OnComplete(() => {
            WaterSplashParticles.transform.position = position - new Vector3(0.4f, 0.4f, 0);
            WaterSplashParticles.SetActive(true);
        });

        interactable.View.transform.DOLocalRotate(Vector3.zero, 0.2f).SetDelay(0.8f);
        // Gravity, physics and the busy flag are restored only when the return move completes, so
        // physics stays off for the whole animation.
        interactable.View.transform.DOMove(currentPosition, 0.2f).SetDelay(1.01f).OnComplete(() => {
            WaterSplashParticles.SetActive(false);
            interactable.Rigidbody.useGravity = true;
            interactable.Rigidbody.isKinematic = false;
            interactable.SetBusy(false);
        });

        return true;
    }

    #endregion 

    /// <summary>
    /// Starts the watering pose: a looping running-water sound, the can tipped 90 degrees and moved
    /// to local (0, 0.5, 0), and the particles switched on.
    /// </summary>
    public void ShowWateringTransition() {
        if (isAlreadyWateringFlower) {
            return;
        }

        isAlreadyWateringFlower = true;

        wateringClipSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.RunningWater, SoundKitChannel.SFX_CHANNEL);
        wateringClipSource.loop = true;

        // Tweens still running from an earlier end transition are killed so they do not fight the
        // new ones.
        if (wateringTweener != null) {
            wateringTweener.Kill();
            wateringTweener = null;
        }
        if (wateringPositionTweener != null) {
            wateringPositionTweener.Kill();
            wateringPositionTweener = null;
        }

        wateringTweener = interactable.View.transform.DOLocalRotate(wateringCanRotation, 0.2f);
        wateringPositionTweener = interactable.View.transform.DOLocalMove(wateringPosition, 0.2f);
        WateringParticles.SetActive(true);
    }

    /// <summary>
    /// Stops the sound and particles. A worn can stays where it is and clears the guard at once.
    /// Otherwise it tweens back to local zero and clears the guard only when that move completes.
    /// </summary>
    public void EndWateringTransition() {
        wateringClipSource.Stop();
        wateringClipSource.loop = false;

        if (wateringTweener != null) {
            wateringTweener.Kill();
            wateringTweener = null;
        }
        if (wateringPositionTweener != null) {
            wateringPositionTweener.Kill();
            wateringPositionTweener = null;
        }

        WateringParticles.SetActive(false);

        if (interactable.InteractableWearable.IsWeared) {
            isAlreadyWateringFlower = false;
            return;
        }

        wateringTweener = interactable.View.transform.DOLocalRotate(Vector3.zero, 0.2f);
        wateringPositionTweener = interactable.View.transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() => {
            isAlreadyWateringFlower = false;
        });
    }

    #region MonoBehavior callbacks

    /// <summary>
    /// Caches the Interactable that every other method relies on and hides both particle systems at
    /// start.
    /// </summary>
    protected void Start() {
        interactable = GetComponent<Interactable>();
        WateringParticles.SetActive(false);
        WaterSplashParticles.SetActive(false);
    }
    #endregion
}
