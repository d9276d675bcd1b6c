/*
 * Shows a loading overlay with three spinning gears. Show and Close each stop any running
 * background fade before starting a new 0.3 second fade, to alpha 0 when showing and to 0.5 when
 * closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using ZenraNia;

public class LoadingWindow : PopupUIManagerWindowBase
{
	public bool isLoading { get; private set; }

	public CanvasGroup	loadingWindowCanvasGroup;

	public Image		background;
	public RectTransform		gear1, gear2, gear3;
	private Vector3		rotDelta = new Vector3(0f, 0f, 3f);


	public void Show()
	{
		isLoading = true;
		background.DOKill ();
		background.DOFade (0, 0.3f).SetEase(Ease.OutQuad);

		Show(false, 0f);
	}

	public void Close()
	{
		isLoading = false;
		background.DOKill ();
		background.DOFade (0.5f, 0.3f).SetEase(Ease.OutQuad);

		Close(false, 0f, false);
	}

	void Update()
	{
		if(isLoading)
		{
			// Gears turn 3 degrees per frame, with the middle one going backwards, so speed
			// follows frame rate: 180 degrees per second at 60 frames.
			gear1.localRotation = Quaternion.Euler(gear1.localRotation.eulerAngles + rotDelta);
			gear2.localRotation = Quaternion.Euler(gear2.localRotation.eulerAngles - rotDelta);
			gear3.localRotation = Quaternion.Euler(gear3.localRotation.eulerAngles + rotDelta);
		}
	}
}
