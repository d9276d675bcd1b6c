using DG.Tweening;
using ZenraNia;
using UnityEngine;

/// <summary>
/// Washing machine states.
/// </summary>
public enum WashingMachineState
{
    /// <summary>
    /// The cycle runs CLOSED, then WAITING_CLOTHES (character in shower, clothes on floor), then
    /// WAITING_DETERGENT (all clothes in), then WORKING, and back to CLOSED after the spin.
    /// </summary>
    CLOSED,                 // Is the washing machine is closed.
    WAITING_CLOTHES,        // Is the washing machine is waiting for clothes.
    WAITING_DETERGENT,      // Is the washing machine is waiting for detergent.
    WORKING                 // Is washing.
}

/// <summary>
/// Drop target for bathroom clothes and detergent, driven by State. Only the item type that matches
/// the current state is accepted.
/// </summary>
public class WashingMachine : MonoBehaviour, IDragAndDropEvents
{
    public WashingMachineState State;
    public BathroomClothes[] Clothes;
    public Transform DetergentDrawer;
    public Transform WashingMachineDoor;
    public Transform DetergentView;
    public GameObject DetergentParticles;
    public GameObject WashingMachineContent;



    private Tweener washingMachineDoorTweener; 

        /// <summary>
    /// Called when the use dragging the an interactable on top of this. Opens the washing machine door
    /// if it is currently waiting for clothes.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDraggingOver(Interactable interactable)
    {
        // The door reacts only to clothes, and only while it is waiting for them.
        if (interactable.InteractableType == InteractableType.WASHINGMACHINE_CLOTHES && State == WashingMachineState.WAITING_CLOTHES)
        {
            OpenDoor();
        }
    }

    /// <summary>
    /// Called when the interactable is no longer over this object. Closes the washing machine door if 
    /// it is currently waiting for clothes.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragExit(Interactable interactable)
    {
        if (interactable.InteractableType == InteractableType.WASHINGMACHINE_CLOTHES && State == WashingMachineState.WAITING_CLOTHES)
        {
            CloseDoor();
        }
    }

    /// <summary>
    /// Notifies the washing machine that a bathroom cloth or a detergent has been dropped over this object.
    /// Performs different actions depending on the current state of the washing machine. 
    /// </summary>
    /// <returns><c>true</c>, if drag and ended over was successful, <c>false</c> otherwise.</returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnDragEndedOverThis(Interactable interactable)
    {
        if (interactable.InteractableType == InteractableType.WASHINGMACHINE_CLOTHES && State == WashingMachineState.WAITING_CLOTHES)
        {
            // Get ready to collect the clothes.
            BathroomClothes bathroomCloth = interactable.GetComponent<BathroomClothes>();
            // Collect runs before the count below, so the count reflects the garment state after
            // this drop.
            bathroomCloth.Collect();

            int clothesInside = 0;

            for(int i = 0; i < Clothes.Length; i ++)
            {
                if(Clothes[i].IsInsideWashingMachine)
                {
                    clothesInside++;
                }
            }

            // Once every garment is inside, the door closes and the detergent drawer opens.
            if (clothesInside >= Clothes.Length )
            {
                WaitForDetergent();
            }

            WashingMachineContent.SetActive(true);
            // The content rises 0.166 per garment from -0.28. With 3 inside it moves to -0.28 +
            // 0.498 = 0.218.
            WashingMachineContent.transform.DOLocalMoveY(-0.28f + (clothesInside * 0.166f), 0.2f);

            // Play the particles that represent the fact that the bathroom cloth had been accepted.
            EffectsController.instance.ShowSuccessParticles(Camera.main.WorldToScreenPoint(new Vector3(45.75f, 0.6f, 2.28f)));
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess, SoundKitChannel.SFX_CHANNEL);

            return true;
        }
        else if(interactable.InteractableType == InteractableType.WASHINGMACHINE_DETERGENT && State == WashingMachineState.WAITING_DETERGENT)
        {
            // Takes the control of the detergent.
            interactable.SetBusy(true);
            // The detergent is kept busy and kinematic so that neither the user nor physics moves
            // it during the 1.5 s pour.
            interactable.Rigidbody.isKinematic = true;
            interactable.Rigidbody.useGravity = false;

            // Moves the detergent towards the detergent box.

            interactable.transform.DOLocalMove(new Vector3(-2.03f, 1.45f, 3f), 0.5f);
            DetergentView.DOMove(new Vector3(46.17f, 1.7f, 2.1f), 0.5f);

            // Timeline: from 0 to 0.5 s the view tilts to 60 degrees with particles on. From 1 s
            // the particles stop, the view returns and the drawer closes. At 1.5 s the detergent
            // is released and the wash starts.
            DetergentView.DOLocalRotate(new Vector3(0f, 0f, 60f), 0.5f).OnStart(

                () => 
                { 
                    // Pours down the detergent.
                    DetergentParticles.SetActive(true); 
                }

            );

            DetergentView.DOLocalMove(new Vector3(0f, 0f, 0f), 0.5f).SetDelay(1f).OnStart(

                () => 
                {
                    DetergentParticles.SetActive(false);
                
                }

            );

            DetergentView.DOLocalRotate(new Vector3(0f, -35f, 0f), 0.5f).SetDelay(1f).OnComplete(

                delegate ()
                {
                    // Release control of the detergent.
                    interactable.SetBusy(false);
                    interactable.Rigidbody.isKinematic = false;
                    interactable.Rigidbody.useGravity = true;
                    interactable.Rigidbody.velocity = Vector3.zero;
                    interactable.BetweenInteractablesCollider.enabled = true;
                }

            );

            // TurnOn waits for the drawer to finish closing, so WORKING is set only after the
            // pour.
            DetergentDrawer.DOLocalMoveZ(-0.785f, 0.5f).SetEase(Ease.InBack).SetDelay(1f).OnComplete(

                delegate ()
                {
                    // When the drawer hides the detergent, the washing machine can start to work!

                    TurnOn();
                }

            );


            return true;

        }

        return false;
    }

    /// <summary>
    /// Opens the washing machine door slightly if clothes are on the floor and the washing machine is closed.
    /// </summary>
    public void OnCharacterIsOnShower()
    {
        // When the character is inside the shower... 
        // Open the washing machine door so as to put the clothes inside.

        for(int i = 0; i < Clothes.Length; i++)
        {
            // This may be true for several garments, but OpenDoorSlightly switches State away from
            // CLOSED, so only the first match opens the door.
            if (Clothes[i].IsInFloor && State == WashingMachineState.CLOSED)
            {
                OpenDoorSlightly();
            }
        }
    }

    /// <summary>
    /// Sets the washing machine to wait for a detergent cup to be poured inside.
    /// </summary>
    public void WaitForDetergent()
    {
        if(washingMachineDoorTweener != null)
        {
            washingMachineDoorTweener.Kill();
        }

        // The door closes to 0 before the drawer opens at 0.4 s. The detergent then hops to 0.3
        // and bounces back down.
        washingMachineDoorTweener = WashingMachineDoor.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f).SetEase(Ease.InBack);
        State = WashingMachineState.WAITING_DETERGENT;
        DetergentDrawer.DOLocalMoveZ(-1.3f, 0.5f).SetEase(Ease.OutBack).SetDelay(0.4f).OnStart(PlayDetergentDrawerSound);
        DetergentView.DOLocalMoveY(0.3f, 0.1f).SetDelay(0.7f);
        DetergentView.DOLocalMoveY(0f, 0.5f).SetDelay(0.8f).SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// Turns on the washing machine, when water and detergent has been poured in. 
    /// </summary>
    public void TurnOn()
    {
        this.State = WashingMachineState.WORKING;
        // 2160 degrees is six full turns over 2 s. FastBeyond360 spins the whole amount instead of
        // taking the shortest path.
        WashingMachineContent.transform.DOLocalRotate(new Vector3(0f, 0f, 2160f), 2f, RotateMode.FastBeyond360).OnComplete(

            () => 
            {
                this.DoneWashing();
            
            }

        );
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.WashingMachine, SoundKitChannel.SFX_CHANNEL);
    }

    private void PlayDetergentDrawerSound()
    {
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OpenDrawer, SoundKitChannel.SFX_CHANNEL);
    }

    private void DoneWashing()
    {
        EffectsController.instance.ShowTapParticles(Camera.main.WorldToScreenPoint(new Vector3(45.75f, 0.6f, 2.28f)));

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.WashingMachineEnd, SoundKitChannel.SFX_CHANNEL);

        // Resets the content to its starting height so the next load stacks from -0.28 again.
        this.WashingMachineContent.transform.localPosition = new Vector3(0f, -0.28f, -1.21f);
        this.State = WashingMachineState.CLOSED;
    }

    /// <summary>
    /// Opens the washing machine door.
    /// </summary>
    private void OpenDoor()
    {
        // Killing the previous door tween keeps two rotations from running at once.
        if(washingMachineDoorTweener != null)
        {
            washingMachineDoorTweener.Kill();
        }

        washingMachineDoorTweener = WashingMachineDoor.DOLocalRotate(new Vector3(0f, 120f, 0f), 0.4f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Closes the washing machine door.
    /// </summary>
    private void CloseDoor()
    {
        if (washingMachineDoorTweener != null)
        {
            washingMachineDoorTweener.Kill();
        }

        // Closing stops at 20 degrees, the same ajar angle as OpenDoorSlightly, while the machine
        // still waits for clothes.
        washingMachineDoorTweener = WashingMachineDoor.DOLocalRotate(new Vector3(0f, 20f, 0f), 0.6f).SetEase(Ease.InOutBack);
    }

    private void OpenDoorSlightly()
    {
        // The state changes before the animation, so later checks for CLOSED in the same loop
        // fail.
        this.State = WashingMachineState.WAITING_CLOTHES;

        if (washingMachineDoorTweener != null)
        {
            washingMachineDoorTweener.Kill();
        }

        washingMachineDoorTweener = WashingMachineDoor.DOLocalRotate(new Vector3(0f, 20f, 0f), 0.4f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Called when the scene is loaded. Hides the washing machine content container. 
    /// </summary>
    private void Start()
    {
        // Hidden until the first garment is accepted.
        WashingMachineContent.SetActive(false);
    }

}
