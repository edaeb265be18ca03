// The start: loads the hand scene, runs six seconds of frames and prints what the scene shows.
using System.Linq;
using UnityEngine;

HandScene scene = HandScene.Load();
// Six seconds at 0.1 s a tick is 60 ticks.
HandScene.Run(6);
HandSceneManager hand = scene.manager;
System.Console.WriteLine("Skin: " + hand.handImageHolder.sprite.name);
System.Console.WriteLine("Nail shape: " + hand.nailShapeMaskHolders[0].sprite.name);
for (int i = 0; i < 5; i++)
{
    // A nail counts as painted only when its RawImage shows the very texture object held in
    // GlobalVariables; any other texture is printed by its size.
    Texture nail = hand.nailImageHolders[i].texture;
    // Child 0 of each preview is the PlacedRing Image made in Build.
    UnityEngine.UI.Image ring = hand.ringsImageHoolders[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
    System.Console.WriteLine($"Finger {i}: {(nail == GlobalVariables.nailTextures[i] ? "painted " + nail.name : $"default nail {nail.width}x{nail.height}")}, "
        + $"{hand.decosHolders[i].childCount} decorations, ring: {(ring.enabled ? ring.sprite.name : "none")}");
}
System.Console.WriteLine("Bracelet: " + (hand.braceletImageHolder.gameObject.activeSelf ? hand.braceletImageHolder.sprite.name : "none"));
// A nail shape is listed as locked while its Lock child is active in itself.
System.Console.WriteLine("Locked nail shapes: " + string.Join(", ", Enumerable.Range(0, hand.nailShapesContentHolder.childCount)
    .Where(i => hand.nailShapesContentHolder.GetChild(i).Find("Lock").gameObject.activeSelf).Select(i => scene.nailShapes.content[i].name)));
System.Console.WriteLine("Idle hint: " + (hand.tapHereAnimator.GetCurrentAnimatorStateInfo(0).IsName("TapHere") ? "played" : "not played"));
