/*
 * Asks the user to tap one of three colored locks a random number of times before it runs a
 * callback. Each correct tap lowers the count and fills that lock. A wrong lock empties every fill
 * and restores the count, keeping the same color. At zero, further taps are blocked, success goes
 * to analytics, and the window closes before the callback runs.
 */
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using ZenraNia;

public class ParentalGate : PopupUIManagerWindowBase
{
	public CanvasGroup	parentalGateCanvasGroup;
	public Text			instructionsLabel;
	public Image		pinkButtonProgress;
	public Image		yellowButtonProgress;
	public Image		greenButtonProgress;

	private System.Action	onParentalGateSuccess;
	private string			parentalGateReason;

	private string			selectedColor;
	private int				remainingTaps;
	private int				originalRemainingTaps;
	private bool			parentalGateSuccees;

	/// <summary>
	/// Rows follow languageIndex (English, Spanish, Portuguese) and columns follow buttonColorIndex
	/// (pink, yellow, green), matching the order of colors.
	/// </summary>
	private string[] colors = {"Pink", "Yellow", "Green"};
	private string [,] ColorsText = new string[3,3] {
		{ "pink", "yellow", "green" },
		{ "rosa", "amarillo", "verde" },
		{ "rosa", "amarelo", "verde" }
	};

	/// <summary>
	/// Each row holds the prefix, the text between color and count, the text after the count, and
	/// the closing text.
	/// </summary>
	private string [,] InstructionsText = new string [3,4] {
		{ "Tap the ", " lock ", " times", " to continue" },
		{ "Pulsa el candado ", " ", " veces", " para continuar" },
		{ "Toque o cadeado ", " ", " vezes", " para continuar" }
	};

	public void Show(string parentalGateReason, System.Action onParentalGateSuccess)
	{
		this.parentalGateReason = parentalGateReason;
		this.onParentalGateSuccess = onParentalGateSuccess;

		pinkButtonProgress.fillAmount = 0;
		greenButtonProgress.fillAmount = 0;
		yellowButtonProgress.fillAmount = 0;

		parentalGateSuccees = false;

		// SetChallenge must run before SetText, which reads the chosen color and the original
		// count.
		SetChallenge();
		SetText();

		Show(true, 0f);
	}


	///
	///	COROUTINES
	///		---
	///

	private IEnumerator PlayOpenWindowClip(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GameManager.instance.soundKit.PlayClip(UIController.instance.openWindowClip, SoundKitChannel.SFX_CHANNEL);
	}

	private void SetChallenge()
	{
		selectedColor = colors[UnityEngine.Random.Range(0, 3)];
		// Integer Random.Range excludes its maximum, so the count is 3 or 4 and the color index is
		// 0 to 2.
		remainingTaps = Random.Range(3, 5);
		originalRemainingTaps = remainingTaps;
	}

	private void SetText()
	{
		int buttonColorIndex = 0;
		int languageIndex = 0;

		// Any other language falls back to index 0, English.
		SupportedLanguage lang = GameManager.instance.languageKit.GetLanguage();
		if (lang == SupportedLanguage.English)
			languageIndex = 0;
		else if (lang == SupportedLanguage.Spanish)
			languageIndex = 1;
		else if (lang == SupportedLanguage.Portuguese)
			languageIndex = 2;

		if (selectedColor == "Pink")
			buttonColorIndex = 0;
		else if (selectedColor == "Yellow")
			buttonColorIndex = 1;
		else if (selectedColor == "Green")
			buttonColorIndex = 2;
		
		// For example, English with Yellow and 4 taps gives Tap the <color=#9f6cfa>yellow lock 4
		// times</color> to continue.
		instructionsLabel.text = InstructionsText[languageIndex,0] + "<color=#9f6cfa>" + ColorsText[languageIndex,buttonColorIndex] + 
			InstructionsText[languageIndex,1] + (originalRemainingTaps).ToString () + InstructionsText[languageIndex,2] + "</color>" + InstructionsText[languageIndex,3];
	}


	///
	///	EVENTS
	///		---
	///
	
	public void OnCloseButtonTap()
	{
		if(!isTapAllowed) return;

		isTapAllowed = false;

		// Closing by the user posts its own analytics event and never runs the success callback.
		GameManager.instance.soundKit.PlayClip(UIController.instance.closeWindowClip, SoundKitChannel.SFX_CHANNEL);
		GameManager.instance.analyticsKit.Post("ParentalGateClosedByUser", 
			new System.Collections.Generic.Dictionary<string, object>{{"GateReason", parentalGateReason}});

		Close(true, 0f, false);
	}

	public void OnLockTap(string lockColor)
	{
		if(!isTapAllowed) return;

		// lockColor must match Pink, Yellow or Green exactly. The success check runs before the
		// highlight, so the last fill still animates during the closing delay.
		if(lockColor == this.selectedColor)
		{			
			remainingTaps--;
			CheckIfParentalGateSucceeded();
			HighlightLock(lockColor);

			GameManager.instance.soundKit.PlayClip(UIController.instance.parentalGateRightButtonClip, SoundKitChannel.SFX_CHANNEL);
		}
		else
		{
			// Unhighlight other clicked lock, reset challenge
			pinkButtonProgress.DOKill();
			yellowButtonProgress.DOKill();
			greenButtonProgress.DOKill();
			pinkButtonProgress.DOFillAmount(0f, 0.3f).SetEase(Ease.InOutQuad);
			yellowButtonProgress.DOFillAmount(0f, 0.3f).SetEase(Ease.InOutQuad);
			greenButtonProgress.DOFillAmount(0f, 0.3f).SetEase(Ease.InOutQuad);
			remainingTaps = this.originalRemainingTaps;

			GameManager.instance.soundKit.PlayClip(UIController.instance.parentalGateWrongButtonClip, SoundKitChannel.SFX_CHANNEL);
		}
	}

	private void HighlightLock(string lockColor)
	{
		// Highlight clicked lock
		float newFillAmount = (this.originalRemainingTaps - this.remainingTaps) * (1.0f/this.originalRemainingTaps);
		if(lockColor == "Pink") 
		{
			pinkButtonProgress.DOKill();
			pinkButtonProgress.DOFillAmount(newFillAmount, 0.3f).SetEase(Ease.InOutQuad);
		} 
		else if (lockColor == "Yellow") 
		{
			yellowButtonProgress.DOKill();
			yellowButtonProgress.DOFillAmount(newFillAmount, 0.3f).SetEase(Ease.InOutQuad);
		} 
		else if (lockColor == "Green") 
		{
			greenButtonProgress.DOKill();
			greenButtonProgress.DOFillAmount(newFillAmount, 0.3f).SetEase(Ease.InOutQuad);
		}
	}
	
	private void CheckIfParentalGateSucceeded()
	{
		if(remainingTaps <= 0)
		{
			isTapAllowed = false;

			GameManager.instance.soundKit.PlayClip(UIController.instance.parentalGateSuccessClip, SoundKitChannel.SFX_CHANNEL);
			GameManager.instance.analyticsKit.Post("ParentalGateSuccess", 
				new System.Collections.Generic.Dictionary<string, object>{{"GateReason", parentalGateReason}});

			parentalGateSuccees = true;

			// Closes 0.4 s after the final tap, then runs the success callback 0.1 s later.
			DOTween.Sequence ()
				.AppendInterval (0.4f)
				.AppendCallback (() => 
					{
						Close (false, 0f, this.parentalGateSuccees);
					}
				)
				.AppendInterval (0.1f)
				.AppendCallback (() => 
					{
						onParentalGateSuccess ();
					}
				);
		}
	}
}
