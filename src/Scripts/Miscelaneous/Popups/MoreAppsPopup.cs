/*
 * Lists the other apps from the loaded ad bundle as tiles and sizes the scroll area to fit them.
 * The first Show clones the first child of adsGroup once for each app other than this one. Each
 * clone gets an icon, a Spanish, Portuguese or English title and subtitle, and a store link. If
 * the bundle has not finished loading, nothing is built and isAdLoaded stays false, so the next
 * Show tries again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using ZenraNia;

public class MoreAppsPopup : PopupUIManagerWindowBase
{
	public RectTransform 	moreAppsRectTransform;
	public CanvasGroup 		moreAppsPopupCanvasGroup;

	public RectTransform 	adsGroup;

	private bool 			isAdLoaded;


	///
	///	PUBLIC APIS
	///		---
	///

	public void Show()
	{
		if(!isAdLoaded)
			LoadAds();

		Show(true, 0f);
	}

	public void OnTapCloseButton()
	{
		Close(true,0f,false);
	}


	///
	/// PRIVATE
	/// ---
	///

	private void LoadAds()
	{
		// We fill one ad per other app of the loaded bundle, from the tile placed under the ads group
		if(!GameManager.instance.adBundleLoader.isAdBundleLoaded)
			return;

		MoreAppsAd tile = adsGroup.GetChild(0).GetComponent<MoreAppsAd>();

		foreach(MoreAppsUnit moreApp in GameManager.instance.adBundleLoader.loadedMoreAppsAssetBundle.moreAppsUnits)
		{
			if(moreApp.id == GameManager.instance.appDefinition.appNameID) continue;

			MoreAppsAd ad = Instantiate(tile, adsGroup);
			ad.Id = moreApp.id;
			ad.icon.sprite = moreApp.icon;

			switch(GameManager.instance.languageKit.GetLanguage())
			{
				case SupportedLanguage.Spanish:
					ad.title.text = moreApp.titleES;
					ad.subtitle.text = moreApp.subtitleES;
					break;
				case SupportedLanguage.Portuguese:
					ad.title.text = moreApp.titleBR;
					ad.subtitle.text = moreApp.subtitleBR;
					break;
				default:
					ad.title.text = moreApp.titleEN;
					ad.subtitle.text = moreApp.subtitleEN;
					break;
			}

			// The macOS editor also gets the iOS link; every other platform gets the Android
			// market link.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
				ad.AppLink = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?pt=PROVIDER_TOKEN&ct=MoreAppsPopup-" + GameManager.instance.appDefinition.appNameID + "&id=" + moreApp.iosAppId + "&mt=8";
			else
				ad.AppLink = "market://details?id=" + moreApp.androidAppId;
		}

		// The template is hidden only after cloning, so the clones keep its active state and only
		// they are counted in CalculateScrollBounds.
		tile.gameObject.SetActive(false);
		isAdLoaded = true;

		CalculateScrollBounds();
	}

	private void CalculateScrollBounds(){

		// We recalculate how many ads are on the popup
		int adCounter = 0;
		for(int i = 0; i < adsGroup.childCount; i++){
			if(adsGroup.GetChild(i).gameObject.activeSelf){
				adCounter ++;
			}
		} 

		float bannerCounter = 1.0f;
		// Landscape rows hold three tiles: 5 tiles make 2 rows, 820 * 2 + 40 = 1680 high, and 0 to
		// 3 tiles still make one row.
		if(adCounter > 9 ) 
			bannerCounter = 4.0f;
		else if(adCounter > 6 ) 
			bannerCounter = 3.0f;
		else if(adCounter > 3 ) 
			bannerCounter = 2.0f;

		float extraBottomSpace = 40.0f;

		Vector2 sizeDelta = new Vector2 (1900.0f, ((820.0f) * bannerCounter) + extraBottomSpace);

		// Portrait stacks one tile per row: 5 tiles give 410 * 5 + 50 = 2100.
		if(Screen.height > Screen.width){ // Portrait Orientation
			extraBottomSpace = 50.0f;
			sizeDelta = new Vector2 (1120.0f, (410.0f * adCounter) + extraBottomSpace);
		}

		adsGroup.sizeDelta = sizeDelta;
	}
}
