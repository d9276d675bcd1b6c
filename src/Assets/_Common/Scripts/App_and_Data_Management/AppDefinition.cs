/*
 * Editor-created asset that holds this app's ids, display name and full-version flag, plus the
 * in-app purchase key, price and id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAppDefinition.asset", menuName = "Create App Definition")]
public class AppDefinition : ScriptableObject
{
	[Header(" --- App Info --- ")]
	public string appNameID;
	public string appNameString;
	public string appID;
	public bool isFullVersion;

	[Header(" --- In-App Info --- ")]
	[Space(20)]
	public string fullVersionProtectionKey;
	public float inAppPriceUSD;
	public string inAppId;
}
