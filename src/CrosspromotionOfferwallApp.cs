/*
 * Makes the attached Button open the store page of the app set through bundle, with referral
 * parameters carrying this app's ID. The editor gets the web URL, Android the market URL, and
 * other platforms get nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CrosspromotionOfferwallApp : MonoBehaviour {
	public string bundle {
		set {bundleID = value;}
	}
	public Text appName;
	string bundleID;
	string referral = "&referrer=utm_source=";
	void Awake(){
		referral = referral + Crosspromotion.appID + "&utm_medium=Offerwall";
		GetComponent<Button>().onClick.AddListener(OpenApp);
	}

	void OpenApp(){
		if(Application.isEditor){
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleID + referral);
		} else if (Crosspromotion.Instance.promotionData.Platform == CrossPromotionSetup.Platforms.Android) {
			Application.OpenURL("market://details?id=" + bundleID + referral);
		} else {
		}
	}

	void OnDestroy(){
		// Drops the OpenApp listener that Awake added.
		GetComponent<Button>().onClick.RemoveAllListeners();
	}
}
