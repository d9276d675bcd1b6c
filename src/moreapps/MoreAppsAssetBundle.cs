/*
 * Component on the downloaded prefab; AdBundleLoader and MoreAppsPopup read its app entries.
 */
using UnityEngine;

public class MoreAppsAssetBundle : MonoBehaviour
{
	public MoreAppsUnit[] moreAppsUnits;
}
