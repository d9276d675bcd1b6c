/*
 * Serializable inspector record pairing an app id, an ad sprite and a name.
 */
using System;
using UnityEngine;

[Serializable]
public struct FullScreenAd
{
    public string appId;
    public Sprite adSprite;
    public string adName;
}
