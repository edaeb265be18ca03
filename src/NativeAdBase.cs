using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of a native ad panel, filled by the panel that derives from it.
/// </summary>
public class NativeAdBase : MonoBehaviour {
	public string placementID;
	public GameObject icon;
	public GameObject adChoice;
	public GameObject titleText;
	public GameObject callToActionText;
	public List<GameObject> cover;
	public bool hasCoverPhoto;
	public bool hasDualAd;
	[Header("Holders")]
	public GameObject admobNativeAdHolder;
	public GameObject crossPromoNativeAdHolder;
	public GameObject loadingHolder;
}
