/*
 * Runs the startup intro. Start sets the Intro state, applies quality and frame-rate settings,
 * begins loading the first scene additively with activation held, and plays the intro animation
 * after one second. OnIntroEnded only sets a flag. On the next frame, Update releases activation,
 * hides the intro canvas and switches to GameTitle, all exactly once.
 */
using System.Collections;
using ZenraNia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    public AudioClip introClip;
    public Canvas introCanvas;

    private Animator animator;
    private AsyncOperation sceneLoader;
    private bool isVideoEnded;
    private bool isSceneLoaded;

    public void OnIntroStarted()
    {
        GameManager.instance.soundKit.PlayClip(introClip, SoundKitChannel.SFX_CHANNEL);
    }

    public void OnIntroEnded()
    {
        isVideoEnded = true;
    }

    private void ApplySettings()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iPhones with a screen width of 1334 pixels or more get level 2 and narrower ones
            // level 1. Platforms other than iOS and Android keep their current quality level.
            if (Screen.width >= 1334)
            {
                QualitySettings.SetQualityLevel(2);
            }
            else
            {
                QualitySettings.SetQualityLevel(1);
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            QualitySettings.SetQualityLevel(1);
        }

        Application.targetFrameRate = 60;
    }

    private IEnumerator LoadLevel()
    {
        // An empty firstSceneName skips the load and leaves sceneLoader null, so Update then only
        // hides the canvas and changes state.
        if (GameManager.instance.firstSceneName.Length > 0)
        {
            sceneLoader = SceneManager.LoadSceneAsync(GameManager.instance.firstSceneName,
                LoadSceneMode.Additive);
            sceneLoader.allowSceneActivation = false;
            // While activation is held the operation does not finish, so this coroutine waits
            // until Update allows activation.
            yield return sceneLoader;
        }
    }

    private IEnumerator PlayDelayed()
    {
        yield return new WaitForSeconds(1f);
        animator.Play("IntroAnimation");
    }

    private void Start()
    {
        GameManager.instance.SetGameState(GameState.Intro);
        ApplySettings();
        animator = GetComponent<Animator>();
        StartCoroutine(LoadLevel());
        StartCoroutine(PlayDelayed());
    }

    private void Update()
    {
        if (isVideoEnded && isSceneLoaded == false)
        {
            // Set first so the whole block runs only once, even if the video flag stays true.
            isSceneLoaded = true;
            if (sceneLoader != null)
            {
                sceneLoader.allowSceneActivation = true;
            }

            introCanvas.gameObject.SetActive(false);

            GameManager.instance.SetGameState(GameState.GameTitle);
        }
    }
}
