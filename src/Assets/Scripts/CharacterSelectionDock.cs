using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using ZenraNia;

/// <summary>
/// Controls the bottom character selection tray interface. The tray (the small bag at one corner) contains familiar characters
/// objects that are not placed in the environment. It allows children to memorize and recognize the story's characters.
/// </summary>
public class CharacterSelectionDock : MonoBehaviour
{
    /// <summary>
    /// The parent anchor transform containing all character buttons 
    /// </summary>
    public Transform charactersGroup;

    /// <summary>
    /// Class controlling a slider that appear to user buy the "premium" version of the app.
    /// </summary>
    public CharacterSelectionDockSlider slider;

    /// <summary>
    /// Box that detect touches and allows user to slide (to show/hide) the character selection dock.
    /// </summary>
    public BoxCollider characterDetector;

    /// <summary>
    /// The dock button that appear on background bottom right corner.
    /// </summary>
    public Transform dockButton;

    /// <summary>
    /// An auxiliary anchor to save bottom right corner position.
    /// </summary>
    public Transform bottomRightAnchor;

    /// <summary>
    /// An auxiliary anchor to save bottom center position.
    /// </summary>
    public Transform bottomAnchor;

    /// <summary>
    /// The list of all character that can be videos on the environment.
    /// </summary>
    [HideInInspector]
    public List<CharacterSelectionButton> characterSelectionButtons = new List<CharacterSelectionButton>();

    /// <summary>
    /// The list of all character buttons that are in the actual room.
    /// </summary>
    private List<CharacterSelectionButton> activeButtons = new List<CharacterSelectionButton>();

    /// <summary>
    /// The starting touch position to calculate the drag direction.
    /// </summary>
    private Vector3 startingTouchPosition = Vector3.zero;

    /// <summary>
    /// The touch delta position actual vector.
    /// </summary>
    private Vector3 deltaTouchPosition = Vector3.zero;

    /// <summary>
    /// The last touch position.
    /// </summary>
    private Vector3 lastTouchPosition = Vector3.zero;

    /// <summary>
    /// The screen size (width, height).
    /// </summary>
    private Vector2 screenSize = Vector2.zero;

    /// <summary>
    /// The actual character button that will be pulled from the dock.
    /// </summary>
    private CharacterSelectionButton actualButton;

    /// <summary>
    /// The actual character object that will be pulled from the dock.
    /// </summary>
    private Character actualCharacter;

    /// <summary>
    /// The tweener for control when the dock has been scrolled.
    /// </summary>
    private Tweener scrollTweener;

    /// <summary>
    /// The max scroll distance.
    /// </summary>
    private float maxScrollDist;

    /// <summary>
    /// The half width of the visible part of the screen.
    /// </summary>
    private float halfWidth;

    /// <summary>
    /// Shows the character selection dock.
    /// </summary>
    public void ShowCharacterSelectionDock()
    {
        // Set a position for each one of active buttons.
        SetActiveButtons();

        // Shows all character buttons on the dock animating.
        for (int i = 0; i < activeButtons.Count; i++)
        {
            // The value passed to Pop grows with the button's distance from the row centre. With
            // three buttons at x -0.7, 0 and 0.7 it is 0.105, 0 and 0.105, so the centre button
            // gets the smallest value.
            activeButtons[i].Pop((Mathf.Abs(activeButtons[i].transform.localPosition.x) * 0.15f));
        }

        // Return scroll position to initial (left).
        charactersGroup.localPosition = new Vector3(0, charactersGroup.localPosition.y, charactersGroup.localPosition.z);
    }

    /// <summary>
    /// Show the character selection dock.
    /// </summary>
    public void Show()
    {
        // Set a position for each one of active buttons.
        SetActiveButtons();

        // Shows all character buttons on the dock animating.
        for (int i = 0; i < activeButtons.Count; i++)
        {
            // Same as ShowCharacterSelectionDock: the Pop value is |x| * 0.15, so buttons further
            // from the centre get a larger value.
            activeButtons[i].Pop((Mathf.Abs(activeButtons[i].transform.localPosition.x) * 0.15f));
        }

        // Return scroll position to initial (left).
        charactersGroup.localPosition = new Vector3(0, charactersGroup.localPosition.y, charactersGroup.localPosition.z);
    }

    /// <summary>
    /// Hide the character selection dock animating (slide it down) all visible buttons.
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].GoDown();
        }
    }

    /// <summary>
    /// When user drags a button.
    /// </summary>
    /// <param name="eventData">The event data.</param>
    /// <param name="button">The drag receiver button.</param>
    public void OnDragBeginOnButton(PointerEventData eventData, CharacterSelectionButton button)
    {
        // Depth from the camera to the point the press ray hit, so ScreenToWorldPoint maps the
        // finger onto the plane of the pressed button.
        float distance = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;

        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, distance));

        // All three positions start at the press point, so the first delta in OnDragOnButton is
        // measured from where the finger went down.
        startingTouchPosition = touchWorldPosition;
        deltaTouchPosition = startingTouchPosition;
        lastTouchPosition = deltaTouchPosition;
        // Half the row width plus one spacing of margin, minus the visible half width. With 10
        // buttons and halfWidth 3 this is 11 * 0.35 - 3 = 0.85. When the row fits on screen the
        // value is zero or negative, and the clamps in OnDragEndOnButton and ReorderButtons do
        // nothing.
        maxScrollDist = ((activeButtons.Count + 1) * 0.35f) - halfWidth;

        // A running scroll tween is stopped before a new drag starts.
        if (scrollTweener != null)
        {
            scrollTweener.Kill();
        }

        // The button and its character are cached here because the drag and pull steps use these
        // fields rather than their own parameters.
        actualCharacter = button.originalCharacter;
        actualButton = button;
    }

    /// <summary>
    /// Use then when user slide button up.
    /// </summary>
    /// <param name="eventData">The event data.</param>
    /// <param name="button">The button controller.</param>
    public void OnDragOnButton(PointerEventData eventData, CharacterSelectionButton button)
    {
        // Calculate touch position
        float distance = eventData.pointerPressRaycast.worldPosition.z - Camera.main.transform.position.z;
        Vector3 touchPosition = new Vector3(eventData.position.x, eventData.position.y, distance);

        // Convert touch position from pixel to world point
        Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(touchPosition);

        // Calculate the delta
        deltaTouchPosition = touchWorldPosition - lastTouchPosition;

        // Save last touch position
        lastTouchPosition = touchWorldPosition;

        // Move the button new height position
        Vector3 buttonPos = actualButton.view.transform.localPosition;

        // Move scrolling using the calculated delta
        if ((buttonPos.y < actualButton.posY && deltaTouchPosition.y < 0) || (startingTouchPosition.y - deltaTouchPosition.y) < -100f)
        {
            // When the button is already below its rest height and the finger keeps moving down,
            // the button moves only a tenth of the finger's motion.
            buttonPos.y = (buttonPos.y + (deltaTouchPosition.y * 0.1f));
        }
        else
        {
            // Otherwise the button follows the finger's vertical motion one to one.
            buttonPos.y = (buttonPos.y + deltaTouchPosition.y);
        }

        // Update view position
        actualButton.view.transform.localPosition = buttonPos;

        // If user start slidding and touch is close to another character
        if (Mathf.Abs(startingTouchPosition.x - touchWorldPosition.x) > 1.1f)
        {
            // Sideways motion of more than 1.1 world units from the press point ends the pull as
            // if the finger were released. Clearing pointerDrag stops the event system from
            // sending further drag events for this gesture to the button.
            OnDragEndOnButton(eventData, button);
            eventData.pointerDrag = null;
            return;
        }

        // Verify if the pulling has completed (user has swiped up the character more than 100 pixels from the starting position).
        Vector2 pressPosition = eventData.pressPosition;

        // Verify if the button has been pulled out of the dock (start position from the final position is elegible)
        if (pressPosition.y - eventData.position.y < -100)
        {
            // The pull happens once the finger is more than 100 screen pixels above where it was
            // pressed.
            PullCharacterFromDock(eventData);
        }
    }

    /// <summary>
    /// Use then when user finish swiping up buttons.
    /// </summary>
    /// <param name="eventData">The event data.</param>
    /// <param name="button">The button controller.</param>
    public void OnDragEndOnButton(PointerEventData eventData, CharacterSelectionButton button)
    {
        Vector3 scrollPosition = charactersGroup.localPosition;

        // Keep the scroll position within its limits
        if (scrollPosition.x < -maxScrollDist && maxScrollDist > 0)
        {
            // Ease the row back to the left limit. This only happens when the row is wider than
            // the visible area (maxScrollDist > 0).
            scrollTweener = charactersGroup.DOLocalMoveX(-maxScrollDist, 0.5f).SetEase(Ease.OutExpo);
        }
        else if (scrollPosition.x > maxScrollDist && maxScrollDist > 0)
        {
            // Ease the row back to the right limit, under the same condition.
            scrollTweener = charactersGroup.DOLocalMoveX(maxScrollDist, 0.5f).SetEase(Ease.OutExpo);
        }

        // Return the button to normal height position
        actualButton.view.transform.DOLocalMoveY(actualButton.posY, 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Adds a character to dock.
    /// </summary>
    /// <param name="character">The character.</param>
    /// <param name="position">The <paramref name="character"/> position on dock.</param>
    public void AddCharacterToDock(Character character, int position)
    {
        for (int i = 0; i < characterSelectionButtons.Count; i++)
        {
            if (characterSelectionButtons[i].originalCharacter == character)
            {
                // Insert throws if position is greater than activeButtons.Count. If no button
                // holds this character, nothing is inserted, but the re-layout and the room
                // notification below still run.
                activeButtons.Insert(position, characterSelectionButtons[i]);
                characterSelectionButtons[i].SetButtonEnabled(true);
                characterSelectionButtons[i].AddCharacterToButton();
                break;
            }
        }

        // Lay out the row and recompute the scroll limit first, then resize the detectors by their
        // new index.
        ReorderButtons();
        UpdateDetectors();

        // The current room is told the character has left only after its button is back in the
        // dock.
        ZenraNia.Singleton<SceneController>.instance.GetActualRoom().OnCharacterLeft(character);
    }

    /// <summary>
    /// Hides the character selection dock animating buttons.
    /// </summary>
    public void HideCharacterSelectionDock()
    {
        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].GoDown();
        }
    }

    /// <summary>
    /// When user has bought full version (premium).
    /// </summary>
    public void OnUserBoughtFullVersion()
    {
        // Close the premium slider, then re-activate every character button.
        slider.CloseDock(true);
        CreateCharacterButtons();
    }

    /// <summary>
    /// When room has changed.
    /// </summary>
    public void OnRoomChanged()
    {
    }

    /// <summary>
    /// Pulls the character from dock.
    /// </summary>
    /// <param name="eventData">The event data.</param>
    private void PullCharacterFromDock(PointerEventData eventData)
    {
        // Character ground depth limits
        float minZ = Camera.main.transform.position.z + 9.7f - 4f;
        // Together with minZ, this keeps the character between 5.7 and 11.2 units in front of the
        // camera on z.
        float maxZ = Camera.main.transform.position.z + 9.7f + 1.5f;

        // The button is disabled before the character takes over the touch.
        actualButton.SetButtonEnabled(false);

        // Sets the new property and activates it.
        actualCharacter.isCharacterInDock = false;
        actualCharacter.gameObject.SetActive(true);
        // The character now belongs to the current room's hierarchy.
        actualCharacter.transform.SetParent(ZenraNia.Singleton<SceneController>.instance.GetActualRoom().transform);

        // Calls a character action for when is pulled from dock.
        actualCharacter.OnCharacterPulledFromDock();

        // Activate character touch detectors for interaction.
        actualCharacter.SetTouchDetectorsState(true);

        // Let's transfer touch from "slide" to "drag".
        InteractableDragAndDrop.TransferTouch(eventData, actualCharacter.GetComponent<Interactable>().TouchCollider.gameObject);

        // Store character to new location on game
        actualCharacter.MoveToNewRoom(ZenraNia.Singleton<SceneController>.instance.GetActualRoom().RoomNumber);

        // Calculate character distance from the camera to position it at new room
        float z = Mathf.Clamp(actualCharacter.transform.position.z, minZ, maxZ);
        // Distance from the camera to a point 7 units above the character, at its clamped depth.
        // This is used as the length along the touch ray.
        float posCharacter = Vector3.Distance(new Vector3(actualCharacter.transform.position.x, actualCharacter.transform.position.y + 7f, z), Camera.main.transform.position);

        // Calculate character position relative to screen projection
        Ray ray = Camera.main.ScreenPointToRay(eventData.position);
        // Point under the finger at that distance from the camera.
        Vector3 pos = ray.GetPoint(posCharacter);

        // Effect: word smoke
        ZenraNia.Singleton<EffectsController>.instance.ShowSmokeParticles(eventData.position);

        // Move new character to the new position
        pos.z = Mathf.Clamp(pos.z, minZ, maxZ);
        // z is clamped again because the point along the ray can leave the depth band.
        actualCharacter.transform.position = pos;

        // Resets character animation and eyes.
        actualCharacter.characterAnimation.ShowAnimation(CharacterAnimation.IDLE);
        actualCharacter.characterAnimation.ShowEyesNormal();

        // Disable the collider between interactables on room
        actualCharacter.GetComponent<Interactable>().BetweenInteractablesCollider.enabled = false;

        // Remove current button from the dock.
        this.activeButtons.Remove(actualButton);
        // Close the gap left by the pulled button. If the dock is now empty, UpdateDetectors turns
        // the dock-wide detector on.
        ReorderButtons();
        UpdateDetectors();
    }

    /// <summary>
    /// Sets the active buttons (character objects that was brought from the dock).
    /// </summary>
    private void SetActiveButtons()
    {
        // The list is rebuilt from scratch before positions are set.
        UpdateActiveButtons();

        int cont = 0;
        foreach (var item in activeButtons)
        {
            item.SetButtonEnabled(true);

            // Buttons are 0.7 apart and centred on x = 0. With 4 buttons the first is at 3 * -0.35
            // = -1.05, then -0.35, 0.35 and 1.05. ReorderButtons uses the same formula, and the
            // two must stay in step.
            item.transform.localPosition = new Vector3((((activeButtons.Count - 1) * -0.35f) + (cont * 0.7f)), item.transform.localPosition.y, item.transform.localPosition.z);
            cont++;
        }
    }

    /// <summary>
    /// Updates the active buttons list.
    /// </summary>
    private void UpdateActiveButtons()
    {
        activeButtons.Clear();
        foreach (var item in characterSelectionButtons)
        {
            // Only buttons whose character is not in the current room stay in the dock, in the
            // order of characterSelectionButtons.
            if (!item.CheckIfCharacterIsInActualRoom())
            {
                this.activeButtons.Add(item);
            }
        }

        // Reposition each button
        for (int i = 0; i < this.activeButtons.Count; i++)
        {
            this.activeButtons[i].positionInDock = i;
        }

        UpdateDetectors();
    }

    /// <summary>
    /// Updates detector position and sizes.
    /// </summary>
    private void UpdateDetectors()
    {
        for (int i = 0; i < activeButtons.Count; i++)
        {
            activeButtons[i].SetDetectorsSizeAndPosition(i, activeButtons.Count);
        }

        // The dock-wide detector is enabled only while the dock has no buttons. Otherwise the
        // per-button detectors take touches.
        if (activeButtons.Count == 0)
        {
            characterDetector.enabled = true;
        }
        else
        {
            characterDetector.enabled = false;
        }
    }

    /// <summary>
    /// Reorders the buttons, distributing on screen.
    /// </summary>
    private void ReorderButtons()
    {
        // Left-most x of the centred row, matching SetActiveButtons. With 1 button this is 0, and
        // with none it is 0.35, but the loop then does nothing.
        float initial = ((activeButtons.Count - 1) * -0.35f);

        for (int i = 0; i < activeButtons.Count; i++)
        {
            // Reposition each button
            activeButtons[i].positionInDock = i;

            // A button in the middle of its own animation gets its x set directly instead of
            // through a tween.
            if (activeButtons[i].isAnimating)
            {
                // Reposition only x position (do not apply animation)
                activeButtons[i].transform.localPosition = new Vector3(initial + (i * 0.7f), activeButtons[i].transform.localPosition.y, activeButtons[i].transform.localPosition.z);
            }
            else
            {
                // Reposition with animation
                activeButtons[i].transform.DOLocalMoveX(initial + (i * 0.7f), 0.2f).SetEase(Ease.OutExpo);
            }
        }

        // Recalculate the max scroll distance
        maxScrollDist = ((activeButtons.Count + 1) * 0.35f) - halfWidth;
        Vector3 scrollPosition = charactersGroup.localPosition;

        // Keep the scroll position within its limits
        if (scrollPosition.x < -maxScrollDist && maxScrollDist > 0)
        {
            // Same clamp as in OnDragEndOnButton, but with a shorter 0.2 s ease.
            scrollTweener = charactersGroup.DOLocalMoveX(-maxScrollDist, 0.2f).SetEase(Ease.OutExpo);
        }
        else if (scrollPosition.x > maxScrollDist && maxScrollDist > 0)
        {
            scrollTweener = charactersGroup.DOLocalMoveX(maxScrollDist, 0.2f).SetEase(Ease.OutExpo);
        }
    }

    /// <summary>
    /// Coroutine that shows character idle animation with a small delay awaiting character to spawn.
    /// </summary>
    private IEnumerator ShowCharacterIdleAnimation()
    {
        yield return new WaitForSeconds(0.01f);
        actualCharacter.characterAnimation.ShowAnimation(CharacterAnimation.IDLE);
    }

    /// <summary>
    /// Enables all touch detectors with a small delay.
    /// </summary>
    private IEnumerator EnableTouchDetectors()
    {
        // Buttons are re-enabled only after 0.3 s.
        yield return new WaitForSeconds(0.3f);
        foreach (var item in characterSelectionButtons)
        {
            item.enabled = true;
        }
    }

    /// <summary>
    /// Creates the character buttons, activating all of them.
    /// </summary>
    /// <param name="userBoughtFullVersion">The flag indicating that user has bought the "premium" version.</param>
    private void CreateCharacterButtons(bool userBoughtFullVersion = false)
    {
        foreach (var item in characterSelectionButtons)
        {
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Starts this instance.
    /// </summary>
    private void Start()
    {
        // Buttons are activated before the active list is built and laid out.
        CreateCharacterButtons();

        // Get screen size
        screenSize = new Vector2(Screen.width, Screen.height);

        // Set all buttons on dock
        SetActiveButtons();

        // Save bottom right and bottom anchors position
        bottomRightAnchor.position = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 5.5f));

        // halfWidth is the local x of the bottom-right screen corner at depth 5.5. It stays 0
        // until Start runs, and the scroll limits and dock button position depend on it.
        halfWidth = bottomRightAnchor.localPosition.x;

        // Bottom centre is at the same height as the corner, at x = 0.
        bottomAnchor.localPosition = new Vector3(0, bottomRightAnchor.localPosition.y, 5.5f);

        // Bottom right corner of slider button
        dockButton.localPosition = new Vector3(halfWidth - 0.5f, -0.07f, 0);
    }
}
