using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the rounds of the game share: the hand as the painting rounds left it, and the item that a
/// rewarded video unlocks.
/// </summary>
public static class GlobalVariables
{
    public static int currentSkin;
    public static int currentNailShape;
    //per finger, 5
    public static Texture2D[] nailTextures = new Texture2D[5];
    public static List<NailDecorationData>[] nailDecoDataPerFinger = new List<NailDecorationData>[5];
    public static Sprite[] savedRings = new Sprite[5];
    public static Sprite selectedRing;
    public static Sprite currentBracelet;
    public static ContentDataAsset currentSelectionGroup;

    //unlocking
    public static string popUpName;
    public static int itemToUnlock;
}
