/*
 * Central UI singleton that picks portrait or landscape variants of several popups at Awake by
 * comparing screen height to width, and tracks how popups stack. Popups report through
 * OnPopupShowed and OnPopupClosed: a newly shown popup hides the current one and pushes it onto a
 * standby list, and closing brings back the most recently stacked one. A dimmed background and a
 * reference-counted blur over registered cameras accompany the popups, and game-state changes
 * drive the blur and a first-time title sequence that lifts the curtain and shows a rotating start
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class UIController : ZenraNia.Singleton<UIController> {

	[Header ("--- CalviLio Curtain ---")]
	public CalviLioCurtain curtain;

	[Header ("--- User Interface Audio ---")]
	[Space (20)]
	public AudioClip openWindowClip;
	public AudioClip closeWindowClip;
	public AudioClip parentalGateRightButtonClip;
	public AudioClip parentalGateWrongButtonClip;
	public AudioClip parentalGateSuccessClip;
	public AudioClip genericButton;

	[Space (20)]
	[Header ("--- Components ---")]
	public Image background;

	[Space (10)]
	public GameObject moreAppsButton;
	public ParentalGate parentalGate;
	public RateThisApp rateThisApp;
	public InfoWindow infoTextWindow;
	public LoadingWindow loadingWindow;

	[Space (20)]
	public bool debugUIController;

	public MoreAppsPopup moreAppsPopup { get; private set; }

	public ParentalControl parentalControl { get; private set; }

	public FullScreenPopup fullScreenPopup { get; private set; }

	/// <summary>
	/// The popup currently in front, or null when none is open.
	/// </summary>
	public PopupUIManagerWindowBase actualPopup { get; private set; }

	[SerializeField]
	private MoreAppsPopup moreAppsPopupPortrait;
	[SerializeField]
	private MoreAppsPopup moreAppsPopupLandscape;
	[SerializeField]
	private ParentalControl parentalControlPortrait;
	[SerializeField]
	private ParentalControl parentalControlLandscape;
	[SerializeField]
	private FullScreenPopup fullScreenPopupPortrait;
	[SerializeField]
	private FullScreenPopup fullScreenPopupLandscape;

	private bool isShowingGameTitleForFirstTime = true;

	private List<BlurOptimized> camerasBlur;
	/// <summary>
	/// Used as a stack: the last element is restored first when the front popup closes.
	/// </summary>
	private List<PopupUIManagerWindowBase> popupsInStandBy;
	/// <summary>
	/// Scratch list reused by close-all so the standby list can be cleared before popups are
	/// closed.
	/// </summary>
	private List<PopupUIManagerWindowBase> popupsToClose;
	private Tween backgroundTweener;
	/// <summary>
	/// Raised by each ShowBlur and lowered by each HideBlur; the camera blur is on while it is
	/// above zero.
	/// </summary>
	private int showingBlurCount;

	/// <summary>
	/// Event raised when a popup is showed
	/// </summary>
	public void OnPopupShowed(PopupUIManagerWindowBase popup) {
		if (debugUIController) {
			Debug.Log ("<color=green>UIController Event - Popup Showed : " + popup.ToString () + "</color>");
		}
		// Showing the popup that is already in front changes nothing; a different popup stacks the
		// current one and adds a blur level, while the first popup fades the background in.
		if (actualPopup != null) {
			if (popup != actualPopup) {
				popupsInStandBy.Add (actualPopup);
				actualPopup.Hide ();
				ShowBlur ();
			}
		} else { //No popup was showed before
			ShowBackground ();
			ShowBlur ();
		}
		actualPopup = popup;
	}

	public void OnPopupClosed(PopupUIManagerWindowBase popup, bool closeOthers = false) {
		if (debugUIController) {
			Debug.Log ("<color=green>UIController Event - Popup Closed " + popup.ToString () + "</color>");
		}
		// With closeOthers, standby popups are copied out and the standby list cleared before any
		// Close(true) runs, so the loop walks a fixed copy.
		actualPopup = null;
		if (popupsInStandBy.Count > 0 && !closeOthers) {
			actualPopup = popupsInStandBy [popupsInStandBy.Count - 1];
			actualPopup.UnHide ();
			popupsInStandBy.Remove(actualPopup);
		} else if (closeOthers) {
			popupsToClose.Clear ();
			for (int i = 0; i < popupsInStandBy.Count; i++) {
				if (debugUIController) {
					Debug.Log (popupsInStandBy [i].gameObject.name);
				}
				popupsToClose.Add (popupsInStandBy [i]);
			}
			popupsInStandBy.Clear ();
			for (int i = 0; i < popupsToClose.Count; i++) {
				popupsToClose [i].Close (true);
			}
			HideBackground();
		} else {
			HideBackground ();
		}
		// Every close lowers the blur count by one.
		HideBlur ();
	}

	public void ShowBlur() {
		showingBlurCount++;
		// Only the first request enables the blur components. Example: the title screen makes the
		// count 1 and a popup makes it 2; closing the popup returns it to 1, so the blur stays on.
		if (showingBlurCount > 1) {
			return;
		}
		foreach (BlurOptimized cameraBlur in camerasBlur) {
			cameraBlur.enabled = true;
		}
	}

	/// <summary>
	/// forceHideBlur turns the blur off regardless of the count and resets it to zero; Intro and
	/// Playing states use this.
	/// </summary>
	public void HideBlur(bool forceHideBlur = false) {
		showingBlurCount--;
		if (showingBlurCount <= 0 || forceHideBlur == true) {
			foreach (BlurOptimized cameraBlur in camerasBlur) {
				cameraBlur.enabled = false;
			}
			showingBlurCount = 0;
		}
	}

	public void AddCameraBlur(BlurOptimized cameraBlur) {
		camerasBlur.Add (cameraBlur);
		// Cameras registered later pick up the current blur state.
		cameraBlur.enabled = showingBlurCount > 0;
	}

	public void RemoveCameraBlur(BlurOptimized cameraBlur) {
		cameraBlur.enabled = false;
		camerasBlur.Remove (cameraBlur);
	}

	public void ShowMoreApps() {
		moreAppsPopup.Show ();
	}

	/// <summary>
	/// Runs when the stored session count is even and above zero, read before the increment. The
	/// rotation is: 0 shows the rate prompt, or more apps when LastRateVersion equals the app
	/// version; 1 shows more apps; 2 shows the full-screen popup, then it wraps to 0. Example:
	/// count 4 with LastPopupShowed 1 shows more apps, saves 2, and stores the count as 5.
	/// </summary>
	private void ShowStartPopup() {
		int appSessions = PlayerPrefs.GetInt ("ApplicationSessions");
		int lastShownStartPopup = PlayerPrefs.GetInt ("LastPopupShowed");

		if (appSessions % 2 == 0 && appSessions > 0) {
			if (lastShownStartPopup == 0) {
				if (PlayerPrefs.GetString ("LastRateVersion") == Application.version) {
					moreAppsPopup.Show ();
				} else {
					rateThisApp.Show ();
				}
			} else if (lastShownStartPopup == 1) {
				moreAppsPopup.Show ();
			} else if (lastShownStartPopup == 2) {
				fullScreenPopup.Show ();
			}

			lastShownStartPopup++;
			if (lastShownStartPopup > 2) {
				lastShownStartPopup = 0;
				PlayerPrefs.SetInt ("LastPopupShowed", 0);
			} else {
				PlayerPrefs.SetInt ("LastPopupShowed", lastShownStartPopup);
			}
		}

		appSessions++;
		PlayerPrefs.SetInt ("ApplicationSessions", appSessions);
	}

	private void ShowBackground() {
		// DOKill stops a running fade, so a pending hide's OnComplete cannot deactivate the
		// background after it is shown again. The fade goes to half alpha over 0.3 seconds.
		background.DOKill (false);
		background.gameObject.SetActive (true);
		background.DOFade (0.5f, 0.3f).SetEase (Ease.OutQuad);
	}

	private void HideBackground() {
		background.DOKill (false);
		background.DOFade (0f, 0.3f).SetEase (Ease.OutQuad).OnComplete (() => {
			background.gameObject.SetActive (false);
		});
	}

	IEnumerator StartSequence() {
		// The curtain hides after one second, and the start popup follows two seconds later.
		yield return new WaitForSeconds (1);
		ZenraNia.Singleton<UIController>.instance.curtain.HideWithDelay ();
		yield return new WaitForSeconds (2);
		ShowStartPopup ();
	}

	void OnGameStateChanged() {
		switch (ZenraNia.Singleton<GameManager>.instance.gameState) {
		case GameState.Intro:
			HideBlur (true);
			break;
		case GameState.Paused:
			break;
		case GameState.GameTitle:
			ShowBlur ();
			// The start sequence runs only on the first GameTitle state; later visits only add a
			// blur level.
			if (isShowingGameTitleForFirstTime) {
				isShowingGameTitleForFirstTime = false;
				StartCoroutine (StartSequence ());
			}
			break;
		case GameState.Playing:
			HideBlur (true);
			break;
		}
	}

	void Awake() {
		popupsInStandBy = new List<PopupUIManagerWindowBase> ();
		popupsToClose = new List<PopupUIManagerWindowBase> ();
		camerasBlur = new List<BlurOptimized> ();

		// A screen taller than it is wide selects the portrait variants; the unused orientation's
		// objects are deactivated.
		if (UnityEngine.Screen.height > UnityEngine.Screen.width) {
			moreAppsPopup = moreAppsPopupPortrait;
			fullScreenPopup = fullScreenPopupPortrait;
			parentalControl = parentalControlPortrait;

			moreAppsPopupLandscape.gameObject.SetActive (false);
			fullScreenPopupLandscape.gameObject.SetActive (false);
			parentalControlLandscape.gameObject.SetActive (false);
		} else {
			moreAppsPopup = moreAppsPopupLandscape;
			fullScreenPopup = fullScreenPopupLandscape;
			parentalControl = parentalControlLandscape;

			moreAppsPopupPortrait.gameObject.SetActive (false);
			fullScreenPopupPortrait.gameObject.SetActive (false);
			parentalControlPortrait.gameObject.SetActive (false);
		}
	}

	void Start() {
		moreAppsPopup.gameObject.SetActive (false);
		parentalControl.gameObject.SetActive (false);
		parentalGate.gameObject.SetActive (false);
		rateThisApp.gameObject.SetActive (false);
		fullScreenPopup.gameObject.SetActive (false);
		infoTextWindow.gameObject.SetActive (false);
		loadingWindow.gameObject.SetActive (false);

		// Enables blur on cameras registered before Start, even though showingBlurCount is still
		// zero.
		foreach (BlurOptimized cameraBlur in camerasBlur) {
			cameraBlur.enabled = true;
		}

		ZenraNia.Singleton<GameManager>.instance.gameStateChanged += OnGameStateChanged;
	}

}
