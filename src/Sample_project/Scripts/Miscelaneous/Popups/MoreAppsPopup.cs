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
		if(adCounter > 9 ) 
			bannerCounter = 4.0f;
		else if(adCounter > 6 ) 
			bannerCounter = 3.0f;
		else if(adCounter > 3 ) 
			bannerCounter = 2.0f;

		float extraBottomSpace = 40.0f;

		Vector2 sizeDelta = new Vector2 (1900.0f, ((820.0f) * bannerCounter) + extraBottomSpace);

		if(Screen.height > Screen.width){ // Portrait Orientation
			extraBottomSpace = 50.0f;
			sizeDelta = new Vector2 (1120.0f, (410.0f * adCounter) + extraBottomSpace);
		}

		adsGroup.sizeDelta = sizeDelta;
	}
}
