using DG.Tweening;
using ZenraNia;
using UnityEngine;

/// <summary>
/// Capture handler for the shower. A captured character starts the water, shows clothes for
/// grown-ups and prepares the washing machine and puddle. Releasing the character stops the water.
/// </summary>
public class Shower : MonoBehaviour, ICaptureCharacterEvents
{
    public Transform ShowerCurtainView;                 // View of the shower curtain to be animated.
    public GameObject RunningWaterParticles;            // Running water particles to be shown as the shower is running.

    public BathroomClothes[] Clothes;                   // Bathroom clothes which reside in the bathroom to be cleaned.
    public WashingMachine WashingMachine;               // Washing machine in which the bathroom clothes would be cleaned.
    public BathroomPuddle BathroomPuddle;               // Bathroom puddle which will be shown as the bath is getting wet.

    public GameObject showerCurtainTapDetector;         // Touch or collider component of the shower curtains. It allows user to close the curtains while with bath.
    public GameObject showerTapDetector;                // Touch or collider component of the shower to turn it on / off.  
    public BoxCollider2D touchDetectorShower;           // Touch detector of the play area of the shower 

    public RoomController roomController;               // Room controller component. Contains all information about general things in the room. 

    // Application state

    [HideInInspector]
    public bool isShowerOpen;                           // Is the shower currently running ?
    [HideInInspector]
    public bool isCharacterInside;                      // Is the character current inside the shower ?

    private Tweener showerCurtainTweener;               // Tweener component of the shower curtains. Used when opening and closing the shower curtains.

    private Character characterInShower;                // Character component that is currently inside the shower.
    private BoxCollider characterDetector;              // Collider component of the shower. 

    private AudioSource runningWaterSource;             // Audio source that plays the running water sound.

    /// <summary>
    /// Flag that tells whether the shower is currently running or not.
    /// </summary> 
    private bool isWaterRunning;

    // Interface method implementation

    /// <summary>
    /// Nothing happens when a character is captured while another character is inside the shower.
    /// </summary>
    /// <returns><c>false</c></returns>
    /// <param name="interactable">Interactable.</param>
    public bool OnOtherInteractableCaptured(Interactable interactable)
    {
        return false;
    }

    /// <summary>
    /// Called when the user taps on the main touch detector of the bathub. Nothing happens in here.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnTouchDetectorTap(Interactable interactable)
    {
    }

    /// <summary>
    /// Called when the user drags an interactable while no character is inside this object. Nothing happens in here.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragWithoutCapturedCharacter(Interactable interactable)
    {
    }

    /// <summary>
    /// Called when a character is dragged over the shower. Nothing happens in here.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragCharacterOver(Interactable interactable)
    {
    }

    /// <summary>
    /// Called when a character is dragged out of the shower. Nothing happens in here.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnDragCharacterExit(Interactable interactable)
    {
    }

    /// <summary>
    /// Called when a character has been dropped into the shower.
    /// Shows the bathroom clothes that are not on the floor while the washing machine is closed,
    /// turns on the shower, notifies the washing machine and shows the puddle.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnCharacterCaptured(Interactable interactable)
    {
        characterInShower = interactable.InteractableCharacter;
        isCharacterInside = true;

        // Clothes appear only while the washing machine is CLOSED and the character shares at
        // least one bit with Any_GrownUp. The bitwise AND treats CharacterType as a flag set.
        if(this.WashingMachine.State == WashingMachineState.CLOSED && (characterInShower.CharacterType & CharacterType.Any_GrownUp) > 0)
        {
            for (int i = 0; i < this.Clothes.Length; i ++)
            {
                if(!this.Clothes[i].IsInFloor)
                {
                    // Each garment is delayed by 0.1 s per index, so the third one (i = 2) shows
                    // after 0.2 s.
                    this.Clothes[i].Show(i * 0.1f);
                }
            }
        }

        this.TurnOnShower();
        characterInShower.HasBeenInShower = true;
        // The tap detector stays off while a character is inside, and OnCharacterReleased turns it
        // back on.
        showerTapDetector.SetActive(false);

        // The washing machine reacts here only if a garment is on the floor and it is still
        // CLOSED.
        this.WashingMachine.OnCharacterIsOnShower();
        this.BathroomPuddle.Show();
    }

    /// <summary>
    /// Called when a character has been released from the shower. Turns off the shower
    /// and enables the shower tap detector again.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnCharacterReleased(Interactable interactable)
    {
        isCharacterInside = false;
        characterInShower = null;
        showerTapDetector.SetActive(true);
        TurnOffShower();
    }

    // Callback methods

    /// <summary>
    /// Called when the use taps on the shower curtain to open or close it.
    /// </summary>
    public void OnShowerCurtainTap()
    {
        // Toggle first, then derive both colliders from the new state. The character collider
        // follows the curtain, and the play area needs the curtain open and a character inside.
        isShowerOpen = !isShowerOpen;

        if (isShowerOpen)
        {
            OpenCurtains();
        }
        else
        {
            CloseCurtains();
        }

        characterDetector.enabled = isShowerOpen;
        touchDetectorShower.enabled = isShowerOpen && isCharacterInside;
    }

    /// <summary>
    /// Called when the user taps on the shower to apply water.
    /// </summary>
    public void OnShowerTap()
    {
        if(!isWaterRunning)
        {
            TurnOnShower();
        }
        else
        {
            TurnOffShower();
        }
    }

    /// <summary>
    /// Turns on the shower. Enables the water particles and plays the 
    /// running water sound.
    /// </summary>
    private void TurnOnShower()
    {
        // Without this guard a second capture or tap would start another looping clip on top of
        // the first.
        if(!isWaterRunning)
        {
            RunningWaterParticles.SetActive(true);
            runningWaterSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.RunningWater, SoundKitChannel.SFX_CHANNEL);
            // Registered with the room controller, so TurnOffShower and OnEnable must remove it
            // again.
            roomController.AddAudioSource(runningWaterSource);
            runningWaterSource.loop = true;
            isWaterRunning = true;
        }
    }

    /// <summary>
    /// Turns off the shower. Disables the water particles and stops the 
    /// running water sound.
    /// </summary>
    private void TurnOffShower()
    {
        // This is null only before the first TurnOnShower. The particles and the flag are reset in
        // either case.
        if(runningWaterSource != null)
        {
            roomController.RemoveAudioSource(runningWaterSource);
            runningWaterSource.loop = false;
            runningWaterSource.Stop();
        }

        RunningWaterParticles.SetActive(false);
        isWaterRunning = false;
    }

    /// <summary>
    /// Closes the shower curtains with a scale animation.
    /// </summary>
    private void CloseCurtains()
    {
        // Killing the running tween keeps fast taps from letting an open and a close animation
        // fight over the same scale.
        if(showerCurtainTweener != null)
        {
            showerCurtainTweener.Kill();
        }

        showerCurtainTweener = ShowerCurtainView.DOScaleX(1f, 0.5f);
        // The tap detector follows the curtain. Closed, it spans 4 units at x = -0.39; open, it
        // shrinks to 1 unit at the mirrored x = 0.39.
        showerCurtainTapDetector.gameObject.transform.localPosition = new Vector3(-0.39f, 0.88f, -0.15f);
        showerCurtainTapDetector.gameObject.transform.localScale = new Vector3(4f, 1f, 1f);
    }

    /// <summary>
    /// Opens the shower curtains with a scale animation.
    /// </summary>
    private void OpenCurtains()
    {
        if (showerCurtainTweener != null)
        {
            showerCurtainTweener.Kill();
        }

        showerCurtainTweener = ShowerCurtainView.DOScaleX(0.2f, 0.5f);
        showerCurtainTapDetector.gameObject.transform.localPosition = new Vector3(0.39f, 0.88f, -0.15f);
        showerCurtainTapDetector.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    private void Awake()
    {
        characterDetector = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Called when the shower object is set to active. Stops the running water sound when no character
    /// is inside this object. 
    /// </summary>
    private void OnEnable()
    {
        // The water is reset only when no character is inside, so re-enabling the room while
        // someone is showering keeps the sound running.
        if (runningWaterSource != null && characterInShower == null)
        {
            roomController.RemoveAudioSource(runningWaterSource);
            runningWaterSource.loop = false;
            runningWaterSource.Stop();
            RunningWaterParticles.SetActive(false);
            isWaterRunning = false;
        }
    }

    private void Start()
    {
        RunningWaterParticles.SetActive(false);
        // The curtains start open, so the first tap closes them.
        isShowerOpen = true;
    }
}
