/*
 * Central singleton that holds the kit components, the app definition, the UI roots and the
 * current game state. LoadScene swaps scenes through the curtain. When Show's callback fires, the
 * most recently loaded scene is unloaded, the requested scene starts loading additively with
 * activation held, and the loader is handed to Hide, which releases activation. SetGameState
 * records the state and then notifies listeners. When allowDebug is off, Awake and Start clear the
 * debug flags on the kits and the UI controller.
 */
using System;
using System.Collections;
using ZenraNia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public bool allowDebug;

    [Space(4)]
    [Header(" --- ZenraNia --- ")]
    public SoundKit soundKit;

    public AnalyticsKit analyticsKit;
    public LanguageKit languageKit;
    public StoreKit storeKit;
    public AdBundleLoader adBundleLoader;

    [Header(" --- App Definition --- ")]
    [Space(20)]
    public AppDefinition appDefinition;

    [Header(" --- User Interface References --- ")]
    [Space(20)]
    public GameObject userInterface;

    public GameObject calviLioIntro;

    [Header(" --- First Scene to Load --- ")]
    [Space(20)]
    public string firstSceneName = string.Empty;


    /// <summary>
    /// Invoked with no arguments after gameState is updated, so listeners read the new value from
    /// gameState.
    /// </summary>
    public Action gameStateChanged;

    private AsyncOperation sceneLoader;
    /// <summary>
    /// An empty value means no switch is pending, and AfterCurtainShow then does nothing.
    /// </summary>
    private string newSceneName = string.Empty;

    public GameState gameState { get; private set; }

    public void LoadScene(string sceneName)
    {
        UIController.instance.curtain.Show(AfterCurtainShow);
        // The name is stored even if the curtain ignores this Show because it is already
        // animating. A later Show that does complete will then load whichever name was stored
        // last.
        newSceneName = sceneName;
    }

    public void SetGameState(GameState newState)
    {
        gameState = newState;

        if (gameStateChanged != null)
        {
            gameStateChanged();
        }

        if (allowDebug)
        {
            Debug.Log("<color=green>Game State Changed : " + newState + "</color>");
        }
    }

    private void AfterCurtainShow()
    {
        if (newSceneName != string.Empty)
        {
            StartCoroutine(LoadNewScene());
        }
    }

    private IEnumerator LoadNewScene()
    {
        // Unloads the scene at the highest index, the last one loaded, and waits for that to
        // finish before the new load begins.
        yield return SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(SceneManager.sceneCount - 1).buildIndex);

        sceneLoader = SceneManager.LoadSceneAsync(newSceneName, LoadSceneMode.Additive);
        sceneLoader.allowSceneActivation = false;
        UIController.instance.curtain.Hide(sceneLoader);
        // Cleared so that a later curtain Show not started by LoadScene does not load the scene
        // again.
        newSceneName = string.Empty;
        yield return sceneLoader;
    }

    private void Awake()
    {
        userInterface.SetActive(true);
        calviLioIntro.SetActive(true);

        if (allowDebug == false)
        {
            soundKit.debugSoundKit = false;
            languageKit.debugLanguageKit = false;
            storeKit.debugStoreKit = false;
            adBundleLoader.debugAdBundleLoader = false;
        }
    }

    private void Start()
    {
        if (allowDebug == false)
        {
            UIController.instance.debugUIController = false;
        }
    }
}
