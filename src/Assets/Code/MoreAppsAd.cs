using UnityEngine;
using UnityEngine.UI;
using ZenraNia;
using System.Collections.Generic;

public class MoreAppsAd : MonoBehaviour
{
    public Image icon;
    public GameObject newBadge;
    public Text title;
    public Text subtitle;

    /// <summary>
    /// Not set in the inspector, so both must be filled before OnTap. Id goes to analytics, and
    /// AppLink opens only after the parental gate passes.
    /// </summary>
    [HideInInspector]
    public string AppLink;
    [HideInInspector]
    public string Id;

    public void OnTap()
    {
        // Send analytics
        Singleton<GameManager>.instance.analyticsKit.Post("TapOnMoreAppsAd", new Dictionary<string, object>() { { "SelectedAd", Id } });
        // Show parental gate and wait for reply
        Singleton<UIController>.instance.parentalGate.Show("TapOnMoreAppsAd", delegate
        {
            // Open ad's app download url
            Application.OpenURL(AppLink);
        });
    }
}
