using UnityEngine;

using ZenraNia;

public class RateThisApp : PopupUIManagerWindowBase
{
	public void OnTapRateButton()
	{
		if(!isTapAllowed) return;

		isTapAllowed = false;

		GameManager.instance.analyticsKit.Post("RateThisApp_RateButton");

		// Open rate URL based on platform
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL("https://itunes.apple.com/app/apple-store/id" + GameManager.instance.appDefinition.appID);
		else if (Application.platform == RuntimePlatform.Android)
			Application.OpenURL("market://details?id=" + GameManager.instance.appDefinition.appID);

		// This version was rated: the start popups show more apps instead from now on
		PlayerPrefs.SetString("LastRateVersion", Application.version);

		Close(true, 0f, false);
	}

	public void OnTapCloseButton()
	{
		if(!isTapAllowed) return;

		isTapAllowed = false;

		GameManager.instance.analyticsKit.Post("RateThisApp_CloseButton");

		Close(true, 0f, false);
	}
}
