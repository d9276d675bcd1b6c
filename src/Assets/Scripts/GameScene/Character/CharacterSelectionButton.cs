/*
 * Manages one button in the character selection dock. Its view slides with DOTween from a hidden y
 * of -1.3 up to posY and back down. isAnimating tracks only the entry slide started by
 * AddCharacterToButton. The button hides itself when its character is already in the current room,
 * and SetDetectorsSizeAndPosition sizes its left and right 3D colliders by its place in the row.
 * Awake finds the View and TouchDetector children, links the character back to this button and
 * registers it in the dock's button list.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterSelectionButton : MonoBehaviour
{
    [HideInInspector]
    public BoxCollider2D touchDetector;

    public bool isAnimating { get; private set; }

    public Character originalCharacter;
    public bool isIncludedInFreeVersion;

    [Space(12)]
    [Header("Character Detectors")]
    public BoxCollider leftCollider;
    public BoxCollider rightCollider;

    [Space(12)]
    [Header("Character position in dock")]
    public float posY;

    [HideInInspector]
    public int positionInDock;

    [HideInInspector]
    public Transform view;

    [HideInInspector]
    public Tweener edgeTweener;

    private const float hiddenVerticalPosition = -1.3f;

    /// <summary>
    /// Disables the button when the current room already holds its character and enables it
    /// otherwise. The return value tells the caller whether the character is in the room.
    /// </summary>
    public bool CheckIfCharacterIsInActualRoom()
    {
        if (ZenraNia.Singleton<SceneController>.instance.GetActualRoom().RoomCharacters.Contains(originalCharacter))
        {
            SetButtonEnabled(false);
            return true;
        }
        else
        {
            SetButtonEnabled(true);
            return false;
        }
    }

    public void SetButtonEnabled(bool isEnabled)
    {
        // The view, the touch collider and the object itself are switched together, so re-enabling
        // restores all three.
        view.gameObject.SetActive(isEnabled);
        if (touchDetector != null)
        {
            touchDetector.enabled = isEnabled;
        }
        gameObject.SetActive(isEnabled);
    }

    public void SetDetectorsSizeAndPosition(int position, int totalActiveButtons)
    {
        // A lone button gets wide 3-unit colliders centred 1.15 units out on both sides. With more
        // buttons, the first keeps a wide left area and the last a wide right area. Middle buttons
        // get only a narrow 0.7-unit right area, with the left collider disabled.
        if (totalActiveButtons == 1)
        {
            leftCollider.enabled = true;
            leftCollider.center = new Vector3(-1.15f, -0.25f, 0);
            leftCollider.size = new Vector3(3, 1.5f, 0.5f);

            rightCollider.enabled = true;
            rightCollider.center = new Vector3(1.15f, -0.25f, 0);
            rightCollider.size = new Vector3(3, 1.5f, 0.5f);
        }
        else
        {
            if (position == 0) //FIRST BUTTON
            {
                leftCollider.enabled = true;
                leftCollider.center = new Vector3(-1.15f, -0.25f, 0);
                leftCollider.size = new Vector3(3, 1.5f, 0.5f);

                rightCollider.enabled = true;
                rightCollider.center = new Vector3(0, -0.25f, 0);
                rightCollider.size = new Vector3(0.7f, 1.5f, 0.5f);
            }
            else if (position == totalActiveButtons - 1) //LAST BUTTON
            {
                leftCollider.enabled = false;
                leftCollider.center = new Vector3(0, -0.25f, 0);
                leftCollider.size = new Vector3(0.7f, 1.5f, 0.5f);

                rightCollider.enabled = true;
                rightCollider.center = new Vector3(1.15f, -0.25f, 0);
                rightCollider.size = new Vector3(3, 1.5f, 0.5f);
            }
            else
            {
                leftCollider.enabled = false;
                leftCollider.center = new Vector3(0, -0.25f, 0);
                leftCollider.size = new Vector3(0.7f, 1.5f, 0.5f);

                rightCollider.enabled = true;
                rightCollider.center = new Vector3(0, -0.25f, 0);
                rightCollider.size = new Vector3(0.7f, 1.5f, 0.5f);
            }
        }
    }

    public void SetCharacterInDock()
    {
        originalCharacter.SetCharacterInSelectionBar();
    }

    public void AddCharacterToButton()
    {
        SetCharacterInDock();

        // isAnimating is cleared only by this tween's completion callback, or by Pop and GoDown,
        // which kill running tweens first.
        isAnimating = true;
        view.transform.localPosition = new Vector3(0, 1, -0.4f);
        view.transform.DOLocalMoveY(posY, 0.4f).SetEase(Ease.OutBack).OnComplete(delegate()
        {
            isAnimating = false;
        });
    }

    public void Pop(float delay)
    {  
        // Killing tweens first stops an earlier slide from competing with this one. The view is
        // then reset to the hidden height and rises after delay seconds.
        view.transform.DOKill();
        isAnimating = false;
        if (originalCharacter != null)
        {
            SetCharacterInDock();
        }
        else
        {
            Debug.LogWarning("Character Button doesn't have a Character reference");
        }
        view.transform.localPosition = new Vector3(0, hiddenVerticalPosition, -0.4f);
        view.transform.DOLocalMoveY(posY, 0.5f).SetEase(Ease.OutBack).SetDelay(delay);
    }

    public void GoDown()
    {
        view.transform.DOKill();
        isAnimating = false;
        view.transform.DOLocalMoveY(hiddenVerticalPosition, 0.5f).SetEase(Ease.OutExpo);
    }

    void Awake()
    {
        view = transform.Find("View");
        touchDetector = transform.Find("TouchDetector").GetComponent<BoxCollider2D>();
        originalCharacter.selectionButton = this;
        ZenraNia.Singleton<SceneController>.instance.characterSelectionDock.characterSelectionButtons.Add(this);
        // The view starts at the hidden height, keeping x and z, so a later Pop can slide it into
        // view.
        view.transform.localPosition = new Vector3(view.transform.localPosition.x, hiddenVerticalPosition, view.transform.localPosition.z);
    }
}
