using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class AdBundleLoader : MonoBehaviour
{
	public bool debugAdBundleLoader;
	
	public string bundleInfoPHP = "http://apps.example/moreapps/moreappsbundle";

	public MoreAppsAssetBundle loadedMoreAppsAssetBundle { get; private set; }

	public bool isAdBundleLoaded { get; private set; }

	private int secondsToCheckWebsite = 604800; // One Week | 604 800

	private MoreAppsInfo moreAppsInfo;


	public FullScreenAd GetFullScreenAd()
	{
		FullScreenAd fullScreenAd = default(FullScreenAd);

		// We turn off FullScreenAds for the current app (we look only for ads from other apps).
		for(int i = 0; i < loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
		{
			if(loadedMoreAppsAssetBundle.moreAppsUnits[i].id == GameManager.instance.appDefinition.appNameID) continue;

			if(loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds.Length > 0)
			{
				int adCounter = PlayerPrefs.GetInt("FullScreenAd_" + Application.version + "_" + loadedMoreAppsAssetBundle.moreAppsUnits[i].id);

				if(adCounter == -1 || adCounter > 5) continue;

				int randomAdIndex = Random.Range(0, loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds.Length);

				PlayerPrefs.SetInt("FullScreenAd_" + Application.version + "_" + loadedMoreAppsAssetBundle.moreAppsUnits[i].id, ++adCounter);

				fullScreenAd = loadedMoreAppsAssetBundle.moreAppsUnits[i].fullScreenAds[randomAdIndex];
				break;
			}
		}

		return fullScreenAd;
	}

	public MoreAppsUnit GetMoreAppsUnit(string id)
	{
		MoreAppsUnit moreApps = new MoreAppsUnit();

		for(int i = 0; i < loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
			if(loadedMoreAppsAssetBundle.moreAppsUnits[i].id == id)
			{
				moreApps = loadedMoreAppsAssetBundle.moreAppsUnits[i];
				break;
			}

		return moreApps;
	}

	public MoreAppsUnit GetMoreAppsUnitForButton()
	{
		for(int i = 0; i < loadedMoreAppsAssetBundle.moreAppsUnits.Length; i++)
			if(loadedMoreAppsAssetBundle.moreAppsUnits[i].id != GameManager.instance.appDefinition.appNameID)
				return loadedMoreAppsAssetBundle.moreAppsUnits[i];

		return null;
	}


	void Start()
	{
		StartCoroutine(LoadBundle());
	}

	void UseCachedBundleVersion()
	{
		moreAppsInfo.bundlepathios = PlayerPrefs.GetString("AdBundleLoaderPath");
		moreAppsInfo.bundlepathandroid = PlayerPrefs.GetString("AdBundleLoaderPath");
		moreAppsInfo.bundleversion = PlayerPrefs.GetInt("AdBundleLoaderLastVersion");
	}

	IEnumerator GetLastBundleVersion()
	{
		int lastCheckDate = PlayerPrefs.GetInt("AdBundleLoaderLastDate");
		
		System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		int utcTime = (int)(System.DateTime.UtcNow - epoch).TotalSeconds;

			// Check the website once per week
		if (utcTime > (lastCheckDate + secondsToCheckWebsite))
		{
			WWW www = new WWW(bundleInfoPHP);
			
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				moreAppsInfo = JsonUtility.FromJson<MoreAppsInfo>(www.text);

				if (Application.platform == RuntimePlatform.Android)
					PlayerPrefs.SetString("AdBundleLoaderPath", moreAppsInfo.bundlepathandroid);
				else
					PlayerPrefs.SetString("AdBundleLoaderPath", moreAppsInfo.bundlepathios);

				PlayerPrefs.SetInt("AdBundleLoaderLastVersion", moreAppsInfo.bundleversion);
				PlayerPrefs.SetInt("AdBundleLoaderLastDate", utcTime);
				lastCheckDate = utcTime;
			}
			else
			{
				if(debugAdBundleLoader)
					Debug.Log("<color=green>Ad Bundle Loader Event: Error retrieving More Apps Info - " + www.error + "</color>");

				if (PlayerPrefs.GetInt("AdBundleLoaderLastVersion") != 0)
				{
					UseCachedBundleVersion();
				}

			}
			
			www.Dispose();
			www = null;
		}
		else
		{
			UseCachedBundleVersion();
		}
	}

	IEnumerator LoadBundle()
	{
		yield return StartCoroutine(GetLastBundleVersion());

		string bundlePath = moreAppsInfo.bundlepathandroid;

		#if UNITY_IOS
		bundlePath = moreAppsInfo.bundlepathios;
		#endif

		if(string.IsNullOrEmpty(bundlePath))
			yield break;

		int adBundleVersionLocal = PlayerPrefs.GetInt("AdBundleLoaderLocalVersion");

		WWW adBundle;

		if(adBundleVersionLocal > 0 && adBundleVersionLocal == moreAppsInfo.bundleversion)
		{
			if(debugAdBundleLoader)
				Debug.Log("<color=green>Ad Bundle Loader Event: Loading local Ad Bundle... Local Version = " + adBundleVersionLocal + 
					"; Live Version = " + moreAppsInfo.bundleversion + "</color>");

			adBundle = WWW.LoadFromCacheOrDownload(bundlePath, moreAppsInfo.bundleversion, 30);
		}
		else
		{
			if(debugAdBundleLoader)
				Debug.Log("<color=green>Ad Bundle Loader Event: Loading live Ad Bundle... Local Version = " + adBundleVersionLocal + 
					"; Live Version = " + moreAppsInfo.bundleversion + "</color>");
			
			// We clean out the cache
			Caching.CleanCache();
			
			adBundle = new WWW(bundlePath);
		}

		yield return adBundle;

		if(string.IsNullOrEmpty(adBundle.error))
		{
			if(debugAdBundleLoader)
				Debug.Log("<color=green>Ad Bundle Loader Event: Ad Bundle Downloaded</color>");		
			
			AssetBundle ab = adBundle.assetBundle;

			if(ab == null)
			{
				adBundle.Dispose();
				yield break;
			}

			AssetBundleRequest abr = ab.LoadAssetAsync("MoreAppsBundle", typeof(GameObject));
			yield return abr;
			
			GameObject prefab = (GameObject)abr.asset;
			
			if (prefab != null)
			{
				GameObject newAdBundle = Instantiate(prefab,gameObject.transform);

				loadedMoreAppsAssetBundle = newAdBundle.GetComponent<MoreAppsAssetBundle>();
				ab.Unload(false);
				
				adBundle.Dispose();
				adBundle = null;
				ab = null;
				
				PlayerPrefs.SetInt("AdBundleLoaderLocalVersion", moreAppsInfo.bundleversion);
				
				isAdBundleLoaded = true;
				
				if(debugAdBundleLoader)
					Debug.Log("<color=green>Ad Bundle Loader Event: Ad Bundle Completed Loading</color>");	
			}
			else
				ab.Unload(false);
		}

		if(adBundle != null)
			adBundle.Dispose();
	}

	private struct MoreAppsInfo
	{
		public int		bundleversion;
		public string	bundlepathios;
		public string	bundlepathandroid;
	}
}
