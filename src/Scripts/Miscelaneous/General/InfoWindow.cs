/*
 * Shows a popup with a title, a message, and either one centered button or two side-by-side
 * buttons, each with an optional callback. Show fills the labels and stores the callbacks through
 * SetContent, then opens the window. A tap closes the window first and then runs the matching
 * callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using ZenraNia;

public class InfoWindow : PopupUIManagerWindowBase
{
	public CanvasGroup	infoWindowCanvasGroup;

	public Text			titleLabel;
	public Text			infoLabel;

	public RectTransform	neutralButton;
	public Text				neutralButtonLabel;
	public RectTransform	positiveButton;
	public Text				positiveButtonLabel;

	private System.Action	neutralButtonAction;
	private System.Action	positiveButtonAction;


	/// <summary>
	/// The left text and action go to the neutral button and the right ones to the positive button;
	/// leaving out the right text gives the one-button layout.
	/// </summary>
	public void Show(string newTitleText, string newInfoText, string leftButtonText = null, System.Action leftButtonAction = null, string rightButtonText = null, System.Action rightButtonAction = null)
	{
		SetContent(newTitleText, newInfoText, leftButtonText, leftButtonAction, rightButtonText, rightButtonAction);

		Show(true, 0f);
	}

	public void OnPositiveButtonTap()
	{
		if(!isTapAllowed) return;

		// Any second tap before isTapAllowed is set again returns early, so the callback cannot
		// fire twice.
		isTapAllowed = false;

		Close(true, 0f, false);

		if(positiveButtonAction != null) positiveButtonAction();
	}

	public void OnNeutralButtonTap()
	{
		if(!isTapAllowed) return;

		isTapAllowed = false;

		Close(true, 0f, false);

		if(neutralButtonAction != null) neutralButtonAction();
	}

	private void SetContent(string newTitleText, string newInfoText, string leftButtonText = null, System.Action leftButtonAction = null, string rightButtonText = null, System.Action rightButtonAction = null)
	{
		titleLabel.text = newTitleText;
		infoLabel.text = newInfoText;

		neutralButtonAction = leftButtonAction;
		positiveButtonAction = rightButtonAction;

		// If a right action is passed without right text, it is stored but can never run, because
		// the positive button stays hidden.
		if(rightButtonText == null)
		{
			neutralButton.gameObject.SetActive(true);
			positiveButton.gameObject.SetActive(false);

			Vector2 newLocalPosition = neutralButton.localPosition;
			newLocalPosition.x = 0;
			neutralButton.localPosition = newLocalPosition;

			if (leftButtonText == null)
			{
				// In one-button mode with no left text, the label falls back to OK.
				neutralButtonLabel.text = "OK";
			}
			else
			{
				neutralButtonLabel.text = leftButtonText;
			}
		}
		else
		{
			neutralButton.gameObject.SetActive(true);
			positiveButton.gameObject.SetActive(true);

			Vector2 leftButtonlocalPosition = neutralButton.localPosition;
			// The two buttons sit 216 units either side of center, 432 apart; their y positions
			// are kept.
			leftButtonlocalPosition.x = -216;
			Vector2 rightButtonlocalPosition = positiveButton.localPosition;
			rightButtonlocalPosition.x = 216;
			neutralButton.localPosition = leftButtonlocalPosition;
			positiveButton.localPosition = rightButtonlocalPosition;

			neutralButtonLabel.text = leftButtonText;
			positiveButtonLabel.text = rightButtonText;
		}
	}
}
