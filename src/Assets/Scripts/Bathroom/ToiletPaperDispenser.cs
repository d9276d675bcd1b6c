using UnityEngine;

/// <summary>
/// This object represents a paper dispenser within the world. Each time a piece of paper is released
/// it will reduce its contents. When a toilet roll is dropped onto it, it will be refilled.
/// </summary>
public class ToiletPaperDispenser : MonoBehaviour, IClusterEvents
{
    public Transform ToiletRollView;                                    // View of the toilet roll.
    public Transform ToiletPaperView;                                   // View of the toilet paper.
    public Transform ToiletPaperGroup;                                  // The paper picker that was used to pick the paper top and drag.
    public BoxCollider2D TouchDetector;                                         // Touch detector of the toilet paper. Disabled while the dispenser is empty.
    /// <summary>
    /// Full is 5, as set by RefillPaper; the scale and offset formulas below assume that maximum.
    /// </summary>
    public int RemainingPapers;                                         // Contains the paper count.

    // Interface method implementation

    /// <summary>
    /// See the interface definition to find out more.
    /// Not used.
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnInteractableCollected(Interactable interactable)
    {
    }

    /// <summary>
    /// This method is called when a piece of toilet paper has been released. This shrinks the roll
    /// to let the user know and clears it once it is empty. 
    /// </summary>
    /// <param name="interactable">Interactable.</param>
    public void OnInteractableReleased(Interactable interactable)
    {
        // Decrement the paper counter.
        RemainingPapers--;

        // Perform the animation that will let the user know as the paper has been reducing on each drag and drop.
        ToiletRollView.localScale = new Vector3(0.5f + (RemainingPapers * 0.1f), 1f, 0.5f + (RemainingPapers * 0.1f));
        // Example: with 3 papers left the roll scales to 0.8 on X and Z and the paper shifts 0.1
        // to the left. A full roll of 5 gives scale 1 and no shift.
        ToiletPaperView.localPosition = new Vector3(-((5 - RemainingPapers) * 0.05f), 0f, 0f);

        // Uses <= 0 so a count pushed below zero still clears the dispenser.
        if(RemainingPapers <= 0)
        {
            // Perform clean up stuff as objects like the paper top need to be disabled from now.

            ClearPaper();
        }
    }

    /// <summary>
    /// This method hides the toilet roll and the paper and disables the touch detector. 
    /// </summary>
    private void ClearPaper()
    {
        // Resets the count to zero, so the next refill check (< 5) always passes.
        RemainingPapers = 0;
        ToiletRollView.localScale = Vector3.zero;
        ToiletPaperView.localPosition = Vector3.zero;
        ToiletPaperView.gameObject.SetActive(false);
        // With the touch detector off, no more paper can be pulled until a refill.
        TouchDetector.enabled = false;
    }

    /// <summary>
    /// This method reloads the paper on the toilet onto its full stage.
    /// </summary>
    public void RefillPaper()
    {
        // 5 is the full count that the shrink formula and the receiver's "< 5" check rely on.
        RemainingPapers = 5;
        ToiletRollView.localScale = new Vector3(1f, 1f, 1f);
        ToiletPaperView.localPosition = Vector3.zero;
        ToiletPaperView.gameObject.SetActive(true);
        TouchDetector.enabled = true;
    }

    /// <summary>
    /// Called when the scene has been loaded. Fills the toilet roll paper.
    /// </summary>
    private void Start()
    {
        RefillPaper();
    }
}
