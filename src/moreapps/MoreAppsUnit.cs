/*
 * Describes one promoted app: its id, store ids, English, Spanish and Portuguese titles and
 * subtitles, icon, and full-screen ads. The loader picks one of these ads at random and shows each
 * app's ads at most six times per app version.
 */
using UnityEngine;

public class MoreAppsUnit : MonoBehaviour
{
	[Header("--- MoreApps Unit ID ---")]
	public string			id;

	[Header("--- Store ID ---")]
	[Space(12)]
	public string			iosAppId;
	public string			androidAppId;

	[Header("--- Titles ---")]
	[Space(12)]
	public string			titleEN;
	public string			titleES;
	public string			titleBR;

	[Space(12)]
	[Header("--- Subtitles ---")]
	public string			subtitleEN;
	public string			subtitleES;
	public string			subtitleBR;

	[Header("--- Icon ---")]
	[Space(12)]
	public Sprite			icon;

	[Space(12)]
	[Header("--- Full Screen Ads ---")]
	public FullScreenAd[]	fullScreenAds;
}
