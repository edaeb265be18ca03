/*
 * Exercises selecting, editing, repositioning and deleting the tattoo of a freshly loaded
 * HandScene; the constructor ticks one frame before each test. Selecting moves the tattoo under
 * tattooControll and shows its first child. Deselecting and deleting return it to targetParent.
 * Pointer input is set through Input.mousePosition, mostly as offsets from the tattoo's own screen
 * point, so the expected sizes follow from those distances.
 */
using UnityEngine;
using Xunit;

public class TattooTests : SceneTest
{
    HandScene scene;
    Tattoo tattoo => scene.tattoo;
    /// <summary>
    /// This is the tattoo's screen point under the main camera, and the edit test places the
    /// pointer at offsets from it.
    /// </summary>
    Vector3 screenPosition => Camera.main.WorldToScreenPoint(tattoo.transform.position);

    public TattooTests()
    {
        scene = HandScene.Load();
        Player.Tick(HandScene.Frame);
    }

    [Fact]
    public void SelectingLeavesRingSelectionAndTheTattooSelectedBefore()
    {
        // A second tattoo is cloned and parked under targetParent. Selecting the scene tattoo must
        // then release this one: it stays under targetParent and its first child is hidden.
        Tattoo other = Object.Instantiate(tattoo.gameObject, Vector3.zero, Quaternion.identity).GetComponent<Tattoo>();
        other.transform.SetParent(scene.tattooControll.targetParent);
        other.InitializeTattoo();
        // Clicking a ring with rings as the current group comes first, so the ring preview
        // assertion shows that selecting a tattoo disables every preview.
        GlobalVariables.currentSelectionGroup = scene.rings;
        scene.Click("RingSelectionButtons/Ring0");
        other.SelectTattoo();

        tattoo.SelectTattoo();
        Assert.All(scene.manager.ringsImageHoolders, preview => Assert.False(preview.enabled));
        Assert.Same(scene.tattooControll.targetParent, other.transform.parent);
        Assert.False(other.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(tattoo, Tattoo.currentTattoo);
        Assert.Same(scene.tattooControll.transform, tattoo.transform.parent);
        Assert.True(tattoo.transform.GetChild(0).gameObject.activeSelf);

        tattoo.DeselectTattoo();
        Assert.Null(Tattoo.currentTattoo);
        Assert.Same(scene.tattooControll.targetParent, tattoo.transform.parent);
        Assert.False(tattoo.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void EditingScalesInProportionWithinBoundsAndTurnsTowardThePointer()
    {
        tattoo.SelectTattoo();
        Input.mousePosition = screenPosition + new Vector3(60, 0, 0);
        tattoo.StartEditing();
        // The pointer jumps from 60 px right of the centre to 90.6 px left of it, which gives a
        // square 180 by 180 size.
        Input.mousePosition = screenPosition + new Vector3(-90.6f, 0, 0);
        tattoo.Edit();
        Assert.Equal(new Vector2(180, 180), ((RectTransform)tattoo.transform).sizeDelta);
        // The corner at (1, -1) is the one that follows the pointer.
        Vector3 corner = (tattoo.transform.rotation * new Vector3(1, -1, 0)).normalized;
        Assert.Equal(-1, corner.x, 4);
        Assert.Equal(0, corner.y, 4);

        // A far pointer, 200 px above, yields 260, and a near pointer, 10 px above, yields 60.
        // These are the size bounds the test name refers to.
        Input.mousePosition = screenPosition + new Vector3(0, 200, 0);
        tattoo.Edit();
        Assert.Equal(new Vector2(260, 260), ((RectTransform)tattoo.transform).sizeDelta);
        Input.mousePosition = screenPosition + new Vector3(0, 10, 0);
        tattoo.Edit();
        Assert.Equal(new Vector2(60, 60), ((RectTransform)tattoo.transform).sizeDelta);
    }

    [Fact]
    public void RepositionFollowsThePointerInsideTheAreaAndStopsAtItsEdge()
    {
        tattoo.SelectTattoo();
        Input.mousePosition = new Vector3(100, -40, 0);
        tattoo.Reposition();
        Assert.Equal(new Vector3(100, -40, 0), tattoo.transform.position);

        // The x value of 400 stops at 150, the edge of the area, while y follows the pointer to
        // 20.
        Input.mousePosition = new Vector3(400, 20, 0);
        tattoo.Reposition();
        Assert.Equal(new Vector3(150, 20, 0), tattoo.transform.position);
    }

    [Fact]
    public void DeletingDeselectsAndHidesTheTattoo()
    {
        tattoo.SelectTattoo();
        tattoo.DelelteTattoo();
        Assert.Null(Tattoo.currentTattoo);
        Assert.Same(scene.tattooControll.targetParent, tattoo.transform.parent);
        Assert.False(tattoo.gameObject.activeSelf);
    }
}
