/*
 * Drives the in-game overlay: the menu button, the left and right room arrows, the
 * buy-full-version panel and the letterbox bars of the intro. Awake hides every group, then Start
 * subscribes to GameManager state changes and applies the current state once right away. A
 * room-change tap locks input for one second, moves the scene, and refreshes the arrows. Outside
 * the full version it also slides the purchase panel in when room 3 is reached, scrolls its
 * screenshots in later rooms, and slides it out below room 3. isFirstTime sends the first Play tap
 * to the Intro state, and closing the intro bars switches to Playing.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;
using UnityEngine.UI;

public class GameUIManager : Singleton<GameUIManager>
{
	[Header("View Elements")]
	public GameObject MenuButton;
	public GameObject LeftArrow;
	public GameObject RightArrow;

	[Header("View Windows")]
	public GameObject GameTitleGroup;

	[Header("Full Version")]
	public GameObject BuyFullVersionGroup;
	public Text BuyButtonText;
	public RectTransform ScreenshotsGroup;
	public BuyFullVersionController BuyFullVersionController;

	[Header("Game Intro")]
	public Introduction Introduction;
	public GameObject GameIntroGroup;
	public RectTransform GameIntroLowerBar;
	public RectTransform GameIntroUpperBar;

	/// <summary>
	/// Set for one second after each room change so that repeated taps cannot stack room moves.
	/// </summary>
	private bool isMovingRooms = false;
	private bool isShowingBlur = false;
	private bool isShowingBackground = false;
	private bool isShowingFullVersion = false;
	private bool isFirstTime = true;

	void Awake()
	{
		MenuButton.SetActive(false);
		GameTitleGroup.SetActive(false);
		BuyFullVersionGroup.SetActive(false);
		GameIntroGroup.SetActive(false);
	}

	// Use this for initialization
	void Start ()
	{
		GameManager.instance.gameStateChanged += OnGameStateChanged;

		// Applied once directly so the UI matches a state that was set before this subscription
		// existed.
		OnGameStateChanged();
	}

	public void OnTapChangeRoomButton(int direction)
	{
		if (isMovingRooms)
		{
			return;
		}


		isMovingRooms = true;

		GameManager.instance.soundKit.PlayClip(SceneSound.instance.ChangeRoom, SoundKitChannel.SFX_CHANNEL);

		// The one-second sequence only clears the lock; the room change below runs at once, not
		// after the interval.
		Sequence sequence = DOTween.Sequence();
		sequence
			.AppendInterval(1)
			.AppendCallback(()=> {
				isMovingRooms = false;
			});
		
		SceneController.instance.ChangeRoom(direction);
		SetDirectionArrows();

		// In the full version the purchase panel is never shown.
		if (!GameManager.instance.appDefinition.isFullVersion)
		{
			CheckIfShowFullVersionAd();
			CheckIfHideFullVersionAd();
		}
	}

	public void CheckIfShowFullVersionAd()
	{
		int roomNumber = SceneController.instance.GetActualRoomNumber();

		// Example: going from room 2 to 3 with the panel hidden puts the panel at x=3000, slides
		// it to 0 over 1s and pushes the menu button off to -3000; the blur appears only once the
		// slide ends.
		if (roomNumber == 3 && !isShowingFullVersion)
		{
			isShowingFullVersion = true;

			BuyButtonText.text = GameManager.instance.storeKit.GetProductPrice(GameManager.instance.appDefinition.inAppId);
			BuyFullVersionController.ShowBuyFullVersionBackground();
			BuyFullVersionGroup.SetActive(true);
			BuyFullVersionGroup.transform.localPosition = new Vector3(3000f, 0f, 0f);
			BuyFullVersionGroup.transform
			.DOLocalMoveX(0, 1.0f)
			.SetEase(Ease.InOutQuad)
			.OnComplete(UIController.instance.ShowBlur);

			MenuButton.GetComponent<RectTransform>()
			.DOAnchorPosX(-3000f, 1.0f)
			.SetEase(Ease.InOutQuad);

		}
		else if(roomNumber > 2 && isShowingFullVersion)
		{
			// Each room past 3 shifts the screenshots one 1560 step left: room 3 gives 0, room 4
			// gives -1560, room 5 gives -3120.
			ScreenshotsGroup.DOLocalMoveX(-1560*(roomNumber-3), 1.0f).SetEase(Ease.InOutQuad);
		}
	}

	public void CheckIfHideFullVersionAd()
	{
		int roomNumber = SceneController.instance.GetActualRoomNumber();

		// Clearing the flag right away lets a later return to room 3 show the panel again; the
		// group is deactivated only after its slide-out ends.
		if (roomNumber < 3 && isShowingFullVersion)
		{
			BuyFullVersionController.HideBuyFullVersionBackground();
			UIController.instance.HideBlur(false);
			isShowingFullVersion = false;
			BuyFullVersionGroup.transform
			.DOLocalMoveX(3000f, 1.0f)
			.SetEase(Ease.InOutQuad)
			.OnComplete(()=> {
				BuyFullVersionGroup.SetActive(false);
			});

			MenuButton.GetComponent<RectTransform>()
			.DOAnchorPosX(160f, 1.0f)
			.SetEase(Ease.InOutQuad);
		}
	}

	public void OnTapOnPlayButton()
	{
		// isFirstTime is cleared in OnGameStateChanged when Intro arrives, so only later taps play
		// the button sound and go straight to Playing.
		if (isFirstTime)
		{
			GameManager.instance.SetGameState(GameState.Intro);
		}
		else
		{
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, SoundKitChannel.SFX_CHANNEL);

			GameManager.instance.SetGameState(GameState.Playing);
		}
	}

	public void OnTapOnHomeButton()
	{
		GameManager.instance.soundKit.PlayClip(SceneSound.instance.CloseWindow, SoundKitChannel.SFX_CHANNEL);

		GameManager.instance.SetGameState(GameState.GameTitle);
	}

	public void OnTapOnParentalControlButton()
	{
		UIController.instance.parentalGate.Show("ParentalControl", UIController.instance.parentalControl.Show);
	}


	public void HideMenuButtonForIntroduction()
	{
		MenuButton.SetActive(false);
	}

	public void HideGameTitle()
	{
		MenuButton.SetActive(true);

		// Arrows are only switched on here; room 0 gets no left arrow and room 6 no right arrow,
		// matching SetDirectionArrows.
		if (SceneController.instance.GetActualRoomNumber() != 0)
		{
			LeftArrow.SetActive(true);
		}
		if (SceneController.instance.GetActualRoomNumber() != 6)
		{
			RightArrow.SetActive(true);
		}
	}

	public void HideBuyFullVersion()
	{
		// Same slide-out as CheckIfHideFullVersionAd, but it also reactivates the menu button;
		// nothing happens when the panel is not showing.
		if(isShowingFullVersion)
		{
			UIController.instance.HideBlur(false);
			MenuButton.SetActive(true);
			isShowingFullVersion = false;
			BuyFullVersionController.HideBuyFullVersionBackground();
			BuyFullVersionGroup.transform
			.DOLocalMoveX(3000f, 1.0f)
			.SetEase(Ease.InOutQuad)
			.OnComplete(()=> {
				BuyFullVersionGroup.SetActive(false);
			});
			MenuButton.GetComponent<RectTransform>()
			.DOAnchorPosX(160f, 1.0f)
			.SetEase(Ease.InOutQuad);
		}

	}

	public void ShowGameIntroBars()
	{
		GameIntroGroup.SetActive(true);
		// Scaling to 1 opens the bars; HideGameIntroBars closes them by scaling Y to 0.
		GameIntroUpperBar.DOScale(new Vector3(1,1,1), 0.5f).SetEase(Ease.InOutQuint);
		GameIntroLowerBar.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InOutQuint);
	}

	public void HideGameIntroBars()
	{
		GameIntroUpperBar.DOScale(new Vector3(1, 0, 1), 0.5f).SetEase(Ease.InOutQuint);

		GameIntroLowerBar.DOScale(new Vector3(1, 0, 1), 0.5f)
		.SetEase(Ease.InOutQuint)
		.OnComplete(()=> {
			GameDelegate.instance.OnGameStartedAfterIntroduction();
			GameIntroGroup.SetActive(false);
			GameManager.instance.SetGameState(GameState.Playing);
		});
	}


	void SetDirectionArrows()
	{
		if (SceneController.instance.GetActualRoomNumber() == 0)
		{
			LeftArrow.SetActive(false);
			RightArrow.SetActive(true);
		}
		else if (SceneController.instance.GetActualRoomNumber() == 6)
		{
			LeftArrow.SetActive(true);
			RightArrow.SetActive(false);
		}
		else
		{
			LeftArrow.SetActive(true);
			RightArrow.SetActive(true);
		}
	}

	void OnGameStateChanged()
	{
		switch (GameManager.instance.gameState)
		{
			case GameState.Intro:
				isFirstTime = false;
				break;

			// Pausing leaves the overlay untouched.
			case GameState.Paused:
				break;

			case GameState.GameTitle:
				MenuButton.SetActive(false);
				LeftArrow.SetActive(false);
				RightArrow.SetActive(false);
				break;

			case GameState.Playing:
				SetDirectionArrows();
				break;
		}
	}
}
