using UnityEngine;

public class RateThisApp : PopupUIManagerWindowBase
{
}
