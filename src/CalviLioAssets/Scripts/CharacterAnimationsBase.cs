/*
 * Shared face and pose control for characters. Subclasses call ShowAnimation here first, which
 * restarts the eye-blink loop, records the current animation and sets the character's sitting
 * flag, and then map the value to Animator states. Timed effects run as DOTween sequences;
 * surprise and dressing also mark the parent Interactable busy while they play. Face-part
 * visibility is saved in OnDisable and restored in OnEnable, which also replays actualAnimation.
 * The first OnEnable after Awake is what applies InitialAnimation.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Classe base de Animações de um personagem
/// </summary>
public class CharacterAnimationsBase : MonoBehaviour
{

    [Header("Face Parts")]
    public GameObject Mouth;
    public GameObject EyesNormal;
    public GameObject EyesSurprise;
    public GameObject EyesSmile;

    [Header("Should change to new pose?")]
    public bool AllowPoseChange = true;

    [Header("Initial Animation")]
    public CharacterAnimation InitialAnimation;

    protected bool isMouthActive;
    protected bool isEyesNormalActive;
    protected bool isEyesSurpriseActive;
    protected bool isEyesSmileActive;
    protected CharacterAnimation actualAnimation;
    protected Animator animator;
    protected Interactable interactable;
    protected Tweener blinkTweener;
    protected Character character;

    /// <summary>
    /// The old blink tween is killed and the eye scale reset before Blink starts a new one, so a
    /// single blink loop runs. Without this, each call would add another chain, and a kill
    /// mid-blink could leave the eyes squashed.
    /// </summary>
    public virtual void ShowAnimation(CharacterAnimation animation)
    {
        if (blinkTweener != null)
        {
            blinkTweener.Kill();
            EyesNormal.transform.localScale = Vector3.one;
        }

        if (animation == CharacterAnimation.SIT_DOWN)
        {
            character.isSitting = true;
        }
        else
        {
            character.isSitting = false;
        }

        actualAnimation = animation;
        Blink();
    }

    /// <summary>
    /// Only runs when a Mouth exists. It shows smiling eyes, then four open/close mouth cycles of
    /// 0.2 s per step (eight steps, 1.6 s), then normal eyes.
    /// </summary>
    public void ShowEating()
    {
        if (Mouth != null)
        {


            ShowEyesSmile();

            var sequence = DOTween.Sequence();

            sequence.AppendCallback(() => {
                this.Mouth.SetActive(true);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(false);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(true);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(false);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(true);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(false);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(true);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(() =>
            {
                this.Mouth.SetActive(false);
            });

            sequence.AppendInterval(0.2f);

            sequence.AppendCallback(ShowEyesNormal);

        }
    }


    /// <summary>
    /// Marks the interactable busy, waits 0.5 s and plays the named state, then returns to IDLE
    /// with normal eyes after that state's length. Calling animator.Update(0f) right after Play
    /// makes the state info read later belong to the new state.
    /// </summary>
    public void ShowSurprise(string AnimationName)
    {
        interactable.SetBusy(true);

        var sequence = DOTween.Sequence();

        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() =>
        {
            actualAnimation = CharacterAnimation.SURPRISE;
            animator.Play(AnimationName);
            animator.Update(0f);
            ShowEyesSurprise();
        });
        // Waits for the length of the state now playing
        sequence.OnComplete(() => DOTween.Sequence().AppendInterval(animator.GetCurrentAnimatorStateInfo(0).length).OnComplete(() =>
        {
            ShowAnimation(CharacterAnimation.IDLE);
            ShowEyesNormal();
            interactable.SetBusy(false);
        }));
    }


    /// <summary>
    /// Uses the same timing as ShowSurprise, with 0.3 s added after the state's length, and leaves
    /// the eyes untouched.
    /// </summary>
    public void ShowWearing(string AnimationName)
    {
        interactable.SetBusy(true);

        var sequence = DOTween.Sequence();

        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(() =>
        {
            actualAnimation = CharacterAnimation.SURPRISE;
            animator.Play(AnimationName);
            animator.Update(0f);
        });
        sequence.OnComplete(() => DOTween.Sequence().AppendInterval(animator.GetCurrentAnimatorStateInfo(0).length + 0.3f).OnComplete(() =>
        {
            ShowAnimation(CharacterAnimation.IDLE);
            interactable.SetBusy(false);
        }));
    }

    public void SetTopHairVisible(bool isTopHairVisible)
    {
    }

    public void SetMouthVisible(bool isMouthVisible)
    {
        if (Mouth != null)
        {
            Mouth.SetActive(isMouthVisible);
            isMouthActive = isMouthVisible;
        }
    }

    public void ShowEyesSmile()
    {
        EyesNormal.SetActive(false);
        EyesSurprise.SetActive(false);
        EyesSmile.SetActive(true);
    }

    public void ShowEyesSurprise()
    {
        EyesNormal.SetActive(false);
        EyesSmile.SetActive(false);
        EyesSurprise.SetActive(true);
    }

    public void ShowEyesNormal()
    {
        EyesNormal.SetActive(true);
        EyesSmile.SetActive(false);
        EyesSurprise.SetActive(false);
    }

    /// <summary>
    /// Waits a random 2–4 s, then squashes EyesNormal to 5% height in 0.05 s and back (two yoyo
    /// loops, 0.1 s). OnComplete then schedules the next blink.
    /// </summary>
    void Blink()
    {
        var delayTime = Random.Range(2.0f, 4.0f);

        blinkTweener = EyesNormal.transform.DOScaleY(0.05f, 0.05f)
            .SetLoops(2, LoopType.Yoyo)
            .SetDelay(delayTime)
            .OnComplete(Blink);
    }

    /// <summary>
    /// Returns early when Awake found no Animator on the View. Otherwise it restores the saved face
    /// parts and replays actualAnimation, which also restarts blinking.
    /// </summary>
    void OnEnable()
    {
        if (animator == null)
        {
            return;
        }

        EyesNormal.SetActive(isEyesNormalActive);
        EyesSmile.SetActive(isEyesSmileActive);
        EyesSurprise.SetActive(isEyesSurpriseActive);
        if (Mouth != null)
        {
            Mouth.SetActive(isMouthActive);
        }
        ShowAnimation(actualAnimation);
    }

    /// <summary>
    /// Saves which face parts were active so OnEnable can bring them back.
    /// </summary>
    void OnDisable()
    {
        if (Mouth != null)
        {
            isMouthActive = Mouth.activeSelf;
        }

        isEyesNormalActive = EyesNormal.activeSelf;
        isEyesSurpriseActive = EyesSurprise.activeSelf;
        isEyesSmileActive = EyesSmile.activeSelf;
    }

    /// <summary>
    /// Interactable is searched from this object upward and the Animator is taken from its View, so
    /// this component and the Animator need not share a GameObject.
    /// </summary>
    void Awake()
    {
        interactable = GetComponentInParent<Interactable>();
        character = GetComponent<Character>();

        animator = interactable.View.GetComponent<Animator>();

        actualAnimation = InitialAnimation;

        // The face starts as the scene holds it
        isMouthActive = Mouth != null && Mouth.activeSelf;
        isEyesNormalActive = EyesNormal.activeSelf;
        isEyesSurpriseActive = EyesSurprise.activeSelf;
        isEyesSmileActive = EyesSmile.activeSelf;
    }

    void Start()
    {

    }

}
