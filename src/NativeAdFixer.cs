using UnityEngine;

/// <summary>
/// The component the native ad panels require; nothing calls it.
/// </summary>
public class NativeAdFixer : MonoBehaviour {
}
