/*
 * Singleton that coordinates the scene's top-level flow around GameManager's game state. Start
 * registers for state changes and store purchases and sets up the camera blur. Unless
 * BybassIntroduction is set, it also hides the light slider and character dock and moves the
 * camera to a preset intro pose. It then calls OnGameStateChanged once to apply the current state.
 * Each state sets the 2D touch raycaster, so scene touches are enabled only in Playing.
 * OnGameStartedAfterIntroduction reveals the hidden panels and starts the scene timer.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;



public class GameDelegate : Singleton<GameDelegate>
{
    public CharacterSelectionDock CharacterSelectionDock;
    public AmbientLightSelection ambientLightSelection;

    public GameTitleController GameTitle;
    public BlurOptimized mainCamera;

    public bool BybassIntroduction;

    public Physics2DRaycaster touchRaycaster;

    Introduction introduction;

    public void PlayGame()
    {
        // Only plays the generic button sound; it changes no state.
        GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);
    }
    
    public void OnGameStartedAfterIntroduction()
    {
        ambientLightSelection.Show();
        CharacterSelectionDock.Show();
        SceneController.instance.StartCountingTime();
    }

    public void OnBuyFullVersionButtonTap()
    {
        GameManager.instance.storeKit.AskToBuy();
    }

    void OnUserBoughtFullVersion()
    {
        GameUIManager.instance.HideBuyFullVersion();
    }

    void OnGameStateChanged()
    {
        switch (GameManager.instance.gameState)
        {
            case GameState.Intro:
                touchRaycaster.enabled = false;

                GameTitle.gameObject.SetActive(false);
                if (!BybassIntroduction)
                {
                    introduction.ShowIntroduction();
                    GameUIManager.instance.HideMenuButtonForIntroduction();
                }
                else
                    GameManager.instance.SetGameState(GameState.Playing);
                break;

            case GameState.GameTitle:
                touchRaycaster.enabled = false;
                GameTitle.Show();
                break;

            case GameState.Paused:
                touchRaycaster.enabled = false;
                break;

            case GameState.Playing:
                GameTitle.gameObject.SetActive(false);
                touchRaycaster.enabled = true;
                GameUIManager.instance.HideGameTitle();
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        UIController.instance.AddCameraBlur(mainCamera);
        GameManager.instance.gameStateChanged += OnGameStateChanged;
        GameManager.instance.storeKit.onStorePurchaseSuccess += OnUserBoughtFullVersion;

        GameTitle.gameObject.SetActive(false);

        if (!BybassIntroduction)
        {
            ambientLightSelection.Hide();
            CharacterSelectionDock.Hide();

            mainCamera.transform.localPosition = new Vector3(10.0f, 3.2f, -2.7f);
            mainCamera.transform.localRotation = Quaternion.Euler(new Vector3(15.0f, 10.0f, 0));
        }

        // Must be fetched before the OnGameStateChanged call below, because the Intro case calls
        // ShowIntroduction on it.
        introduction = GetComponent<Introduction>();

        OnGameStateChanged();
    }

}
