/*
 * Each test gets a freshly loaded hand scene from HandScene.Load and runs one frame with
 * Player.Tick so that Start has run. It then clicks objects by path through scene.Click and checks
 * the manager's holders and animators and the GlobalVariables state that the scene reads and
 * writes. Two tests load the scene a second time to see what carries over from the first load. The
 * last test builds a lone Animator and checks RandomAnimation outside the scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HandSceneTests : SceneTest
{
    /// <summary>
    /// Reassigned by the tests that reload the scene, so that hand then reads the new scene's
    /// manager.
    /// </summary>
    HandScene scene;
    HandSceneManager hand => scene.manager;

    public HandSceneTests()
    {
        scene = HandScene.Load();
    }

    /// <summary>
    /// The placed ring is the Image on the first child of each finger's ring preview holder.
    /// </summary>
    Image Placed(int finger) => hand.ringsImageHoolders[finger].transform.GetChild(0).GetComponent<Image>();
    Image Child(Transform holder, int index) => holder.GetChild(index).GetComponent<Image>();
    bool Playing(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);
    /// <summary>
    /// Reads activeSelf rather than activeInHierarchy, so a lock counts as shown even when its
    /// parent entry is inactive; only the first four nail shape entries are checked.
    /// </summary>
    bool[] Locks() => Enumerable.Range(0, 4).Select(i => hand.nailShapesContentHolder.GetChild(i).Find("Lock").gameObject.activeSelf).ToArray();

    [Fact]
    public void StartBuildsTheHandAsTheLastRoundLeftIt()
    {
        // Set before the first tick so that Start finds a bracelet to put on.
        Sprite bracelet = GlobalVariables.currentBracelet = scene.bracelets.content[2];
        Player.Tick(HandScene.Frame);

        Assert.Same(hand.handSprites[1], hand.handImageHolder.sprite);
        Assert.All(hand.nailShapeMaskHolders, mask => Assert.Same(scene.nailShapes.content[1], mask.sprite));
        Assert.Same(GlobalVariables.nailTextures[2], hand.nailImageHolders[2].texture);
        Texture2D defaultNail = (Texture2D)hand.nailImageHolders[1].texture;
        // A finger with no saved texture gets an 8x12 texture cut from the default nail sprite at
        // (4, 2), and fingers 1 and 4 share that one texture object.
        Assert.Equal((8, 12), (defaultNail.width, defaultNail.height));
        Assert.Equal(hand.defaultNailSprite.texture.GetPixels(4, 2, 8, 12), defaultNail.GetPixels(0, 0, 8, 12));
        Assert.Same(defaultNail, hand.nailImageHolders[4].texture);

        // Decoration counts per finger come from the saved data: two on finger 0, one on finger 2.
        Assert.Equal(new[] { 2, 0, 1, 0, 0 }, hand.decosHolders.Select(holder => holder.childCount));
        NailDecorationData saved = GlobalVariables.nailDecoDataPerFinger[0][0];
        Transform deco = hand.decosHolders[0].GetChild(0);
        Assert.Equal(saved.decoPosition, deco.localPosition);
        Assert.Equal(saved.decoSizeDelta, ((RectTransform)deco).sizeDelta);
        Assert.Same(saved.decoSprite, deco.GetComponent<Image>().sprite);
        Assert.Equal(saved.decoRotation, deco.localRotation);

        Assert.Equal(new[] { false, false, false, true, false }, Enumerable.Range(0, 5).Select(i => Placed(i).enabled));
        Assert.Same(GlobalVariables.savedRings[3], Placed(3).sprite);
        Assert.All(hand.ringsImageHoolders, preview => Assert.False(preview.enabled));
        Assert.True(hand.braceletImageHolder.gameObject.activeSelf);
        Assert.Same(bracelet, hand.braceletImageHolder.sprite);
        Assert.False(hand.copyNailsLayer.gameObject.activeSelf);

        // The bracelet chosen above does not carry over to a second load: the holder starts
        // hidden.
        scene = HandScene.Load();
        Player.Tick(HandScene.Frame);
        Assert.False(hand.braceletImageHolder.gameObject.activeSelf);
    }

    [Fact]
    public void BraceletIsPutOnSwappedAndTakenOffWithTheXOnItsButton()
    {
        Player.Tick(HandScene.Frame);
        scene.Click("SelectionButtons/Bracelet1");
        Assert.True(hand.braceletImageHolder.gameObject.activeSelf);
        Assert.Same(scene.bracelets.content[1], GlobalVariables.currentBracelet);
        // The chosen bracelet's button shows the X sprite in place of its own; choosing another
        // gives the first its sprite back.
        Assert.Same(hand.xSprite, Child(hand.selectionButtonsHolder, 1).sprite);

        scene.Click("SelectionButtons/Bracelet2");
        Assert.Same(scene.bracelets.content[2], hand.braceletImageHolder.sprite);
        Assert.Same(scene.bracelets.content[1], Child(hand.selectionButtonsHolder, 1).sprite);
        Assert.Same(hand.xSprite, Child(hand.selectionButtonsHolder, 2).sprite);

        // Clicking the chosen bracelet again takes it off and clears currentBracelet.
        scene.Click("SelectionButtons/Bracelet2");
        Assert.False(hand.braceletImageHolder.gameObject.activeSelf);
        Assert.Null(GlobalVariables.currentBracelet);
        Assert.Same(scene.bracelets.content[2], Child(hand.selectionButtonsHolder, 2).sprite);
    }

    [Fact]
    public void RingsArePreviewedPlacedRemovedAndSwapped()
    {
        Player.Tick(HandScene.Frame);
        // Set before the click so that the selection buttons stand for the ring group.
        GlobalVariables.currentSelectionGroup = scene.rings;
        Sprite ring = scene.rings.content[2];
        scene.Click("RingSelectionButtons/Ring2");
        Assert.True(Playing(hand.ringsAnimator, "RingsSelect"));
        // Every finger shows the preview except finger 3, which already holds a saved ring.
        Assert.Equal(new[] { true, true, true, false, true }, hand.ringsImageHoolders.Select(preview => preview.enabled));
        Assert.All(hand.ringsImageHoolders, preview => Assert.Same(ring, preview.sprite));

        scene.Click("Rings/Ring0");
        Assert.Same(ring, GlobalVariables.savedRings[0]);
        Assert.True(Placed(0).enabled);
        Assert.False(hand.ringsImageHoolders[0].enabled);

        // Clicking a placed ring takes it off and shows that finger's preview again, while
        // clicking finger 3's placed ring swaps in the selected one.
        scene.Click("Rings/Ring0/PlacedRing");
        Assert.Null(GlobalVariables.savedRings[0]);
        Assert.False(Placed(0).enabled);
        Assert.True(hand.ringsImageHoolders[0].enabled);

        scene.Click("Rings/Ring3/PlacedRing");
        Assert.Same(ring, GlobalVariables.savedRings[3]);
        Assert.Same(ring, Placed(3).sprite);

        scene.Click("ExitRingSelection");
        Assert.All(hand.ringsImageHoolders, preview => Assert.False(preview.enabled));
        Assert.True(Playing(hand.ringsAnimator, "RingsIdle"));
    }

    [Fact]
    public void CopyModeCopiesANailsTextureAndDecorations()
    {
        Player.Tick(HandScene.Frame);
        scene.Click("CopyNailsMode");
        Assert.True(hand.copyNailsLayer.gameObject.activeSelf);
        Assert.True(hand.copyButtonBg.enabled);

        // The first tap marks the source arrow green, and the second copies the source onto the
        // target as the same texture object.
        scene.Click("CopyNailsLayer/CopyNail0");
        Assert.Equal(Color.green, Child(hand.tapHereArrowsHolder, 0).color);
        scene.Click("CopyNailsLayer/CopyNail4");
        Assert.Same(GlobalVariables.nailTextures[0], GlobalVariables.nailTextures[4]);
        Assert.Same(GlobalVariables.nailTextures[0], hand.nailImageHolders[4].texture);
        Assert.Equal(2, hand.decosHolders[4].childCount);
        // The copied decoration lists are separate: adding to finger 4's list leaves finger 0 with
        // its two.
        GlobalVariables.nailDecoDataPerFinger[4].Add(new NailDecorationData());
        Assert.Equal(2, GlobalVariables.nailDecoDataPerFinger[0].Count);

        // Tapping the source again deselects it. Copying from finger 1, which has no saved
        // texture, then clears finger 2's texture and its one decoration and shows the shared
        // default.
        scene.Click("CopyNailsLayer/CopyNail0");
        Assert.Equal(Color.white, Child(hand.tapHereArrowsHolder, 0).color);
        scene.Click("CopyNailsLayer/CopyNail1");
        scene.Click("CopyNailsLayer/CopyNail2");
        Assert.Null(GlobalVariables.nailTextures[2]);
        Assert.Same(hand.nailImageHolders[1].texture, hand.nailImageHolders[2].texture);
        Assert.Equal(0, hand.decosHolders[2].childCount);

        scene.Click("CopyNailsMode");
        Assert.False(hand.copyNailsLayer.gameObject.activeSelf);
        Assert.False(hand.copyButtonBg.enabled);
        Assert.Equal(Color.white, Child(hand.tapHereArrowsHolder, 1).color);
    }

    [Fact]
    public void ResetTakesEveryNailBackToTheDefault()
    {
        Player.Tick(HandScene.Frame);
        Texture defaultNail = hand.nailImageHolders[1].texture;
        // The list is kept to check that Reset empties this same list in place.
        List<NailDecorationData> decos = GlobalVariables.nailDecoDataPerFinger[0];
        scene.Click("Reset");
        Assert.All(hand.decosHolders, holder => Assert.Equal(0, holder.childCount));
        Assert.Empty(decos);
        Assert.All(GlobalVariables.nailTextures, Assert.Null);
        Assert.All(hand.nailImageHolders, nail => Assert.Same(defaultNail, nail.texture));
    }

    [Fact]
    public void IdleHintPlaysFiveSecondsAfterTheLastClick()
    {
        // The idle hint is counted from the last click, not from the start. After the click, 4.4
        // seconds are not enough, while 4.4 + 0.7 = 5.1 seconds pass the five seconds.
        HandScene.Run(4.4f);
        Assert.False(Playing(hand.tapHereAnimator, "TapHere"));
        // The press holds only for the next tick, which ends the frame and clears it.
        Input.Press(Vector3.zero);
        Player.Tick(HandScene.Frame);
        HandScene.Run(4.4f);
        Assert.False(Playing(hand.tapHereAnimator, "TapHere"));
        HandScene.Run(0.7f);
        Assert.True(Playing(hand.tapHereAnimator, "TapHere"));
    }

    [Fact]
    public void CopyModeShowsTheIdleHintAtOnce()
    {
        Player.Tick(HandScene.Frame);
        scene.Click("CopyNailsMode");
        Assert.True(Playing(hand.tapHereAnimator, "TapHere"));
    }

    [Fact]
    public void NailShapeLocksAreSavedAndShownAtTheNextStart()
    {
        Player.Tick(HandScene.Frame);
        Assert.Equal(new[] { false, false, true, true }, Locks());
        // A 1 marks a locked shape; after the reload the saved flags come back and shapes 0 and 3
        // show their locks.
        scene.nailShapes.lockedItems = new[] { 1, 0, 0, 1 };
        hand.SaveLockedNailShapes();

        scene = HandScene.Load();
        Player.Tick(HandScene.Frame);
        Assert.Equal(new[] { 1, 0, 0, 1 }, scene.nailShapes.lockedItems);
        Assert.Equal(new[] { true, false, false, true }, Locks());
    }

    [Fact]
    public void RandomAnimationPicksEachOfTheFourIdlesOnStateEnter()
    {
        // With uniform picks, the chance that 200 plays miss one of the four indices is below 4 ×
        // (3/4)^200, about 4e-25.
        Animator animator = new GameObject("Idle", typeof(Animator)).GetComponent<Animator>();
        animator.behaviours.Add(ScriptableObject.CreateInstance<RandomAnimation>());
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 200; i++)
        {
            animator.Play("Idle");
            seen.Add(animator.GetInteger("IdleIndex"));
        }
        Assert.Equal(new[] { 0, 1, 2, 3 }, seen.OrderBy(index => index));
    }
}
