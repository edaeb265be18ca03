using UnityEngine;

/// <summary>
/// One decoration placed on a nail, relative to the finger's holder.
/// </summary>
public class NailDecorationData
{
    public Vector3 decoPosition;
    public Vector2 decoSizeDelta;
    public Sprite decoSprite;
    public Quaternion decoRotation;
}
