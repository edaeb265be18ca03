/*
 * Holds a title sprite, an array of content sprites and an integer array of locked items, all
 * created as an editor asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ContentDataAsset", menuName = "ScriptableObject/ContentData")]
public class ContentDataAsset : ScriptableObject {
    [Header("Title sprite")]
    public Sprite title;

    [Header("Content")]
    public Sprite[] content;

    [Header("LockedItems")]
    public int[] lockedItems;
}
