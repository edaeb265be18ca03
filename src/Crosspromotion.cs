using UnityEngine;

/// <summary>
/// Keeps this app's ID and the cross-promotion settings for the offerwall's buttons.
/// </summary>
public class Crosspromotion : MonoBehaviour {
	public static Crosspromotion Instance;
	public static string appID;
	public CrosspromotionSettings promotionData;

	void Awake(){
		Instance = this;
		appID = Application.identifier;
	}
}
