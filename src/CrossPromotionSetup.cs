using UnityEngine;

/// <summary>
/// Settings of the cross-promotion: the store that the links open.
/// </summary>
public class CrossPromotionSetup : ScriptableObject {
	public enum Platforms { Android }
	public Platforms Platform;
}
