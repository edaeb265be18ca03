// The engine's part of the start: builds the hand scene's objects as the scene file would, with
// blank placeholder art made in code, sets GlobalVariables as an earlier painting round leaves them,
// and runs the frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HandScene
{
    /// <summary>
    /// Seconds of game time in one tick; Run and Click both move the scene forward in ticks of this
    /// length.
    /// </summary>
    public const float Frame = 0.1f;
    public GameObject canvas;
    public HandSceneManager manager;
    public MenuManager menu;
    public AdsManager ads;
    public DialogSavePictureManager savePicture;
    public TattooControll tattooControll;
    public Tattoo tattoo;
    public ContentDataAsset nailShapes, bracelets, rings;
    /// <summary>
    /// Holds the objects made with no parent, in creation order: Canvas, HandSceneManager,
    /// AdsManager, DialogSavePictureManager and Main Camera. Build activates them only at its end.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    public static HandScene Load()
    {
        // Player.Unload runs before any object of the new scene exists. Build then makes every
        // object and activates the roots last, so the scene that Load returns has not been ticked
        // yet.
        Player.Unload();
        HandScene scene = new HandScene();
        scene.Build();
        return scene;
    }

    public static void Run(float seconds)
    {
        // The tick count is rounded, not truncated. With the float Frame, 6 / 0.1f need not come
        // out as exactly 60, but rounding still gives 60 ticks for Run(6).
        for (int i = 0; i < System.Math.Round(seconds / Frame); i++)
            Player.Tick(Frame);
    }

    // A player's tap on the button at that path under the canvas, and the frame it falls in.
    public void Click(string path)
    {
        // Find resolves a slash-separated path below the canvas, e.g. "CopyNailsMode" or
        // "Rings/Ring3/PlacedRing". A path that is not there gives null, and the next line then
        // throws.
        Transform button = canvas.transform.Find(path);
        // The press is given at the button's screen point, taken through Camera.main, before the
        // listeners run. Camera.main needs the Main Camera root to be active already.
        Input.Press(Camera.main.WorldToScreenPoint(button.position));
        button.GetComponent<Button>().onClick.Invoke();
        // The tick after the click lets any frame-based reactions to it run.
        Player.Tick(Frame);
    }

    void Build()
    {
        // The four nail shapes get lockedItems 0, 0, 1, 1. AdsManager unlocks an item by writing
        // 0, so shapes 2 and 3 start locked. Bracelets and rings get all zeros.
        nailShapes = Asset("NailShapes", 4, 0, 0, 1, 1);
        bracelets = Asset("Bracelets", 4);
        rings = Asset("Rings", 4);
        Transform prefabs = new GameObject("Prefabs").transform;
        // Prefabs is made directly, not through Make, so it is no root and is never activated. The
        // DecoReplica template under it therefore never becomes active in the hierarchy.
        prefabs.gameObject.SetActive(false);

        canvas = Make("Canvas", null, typeof(MenuManager));
        Transform canvasHolder = canvas.transform;
        menu = canvas.GetComponent<MenuManager>();
        manager = Make<HandSceneManager>("HandSceneManager", null);
        manager.handSprites = new[] { Art("HandLight"), Art("HandTan"), Art("HandDark") };
        manager.handImageHolder = Make<Image>("Hand", canvasHolder);
        // The default nail is the 8 by 12 region at (4, 2) of a 16 by 16 white atlas, with a
        // centre pivot.
        manager.defaultNailSprite = Sprite.Create(Art("NailAtlas", 16).texture, new Rect(4, 2, 8, 12), new Vector2(0.5f, 0.5f));
        manager.nailShapeSprites = nailShapes;
        Transform nails = Make("Nails", canvasHolder).transform;
        manager.nailShapeMaskHolders = Fingers(i => Make<Image>("Mask" + i, nails));
        // Each nail's RawImage is the child of that finger's mask Image; all five are named Nail.
        manager.nailImageHolders = Fingers(i => Make<RawImage>("Nail", manager.nailShapeMaskHolders[i].transform));
        Transform decos = Make("Decos", canvasHolder).transform;
        manager.decosHolders = Fingers(i => Make("Decos" + i, decos).transform);
        manager.decoReplicaPrefab = Make("DecoReplica", prefabs, typeof(Image));

        manager.braceletImageHolder = Make<Image>("Bracelet", canvasHolder);
        Transform ringsHolder = Make("Rings", canvasHolder, typeof(Animator)).transform;
        manager.ringsAnimator = ringsHolder.GetComponent<Animator>();
        // ringsImageHoolders[i] is the preview Image for finger i. Each call gets its own i from
        // Fingers, so no copy is needed here, unlike in the loop below.
        manager.ringsImageHoolders = Fingers(i =>
        {
            // The preview places the selected ring; the placed ring, child 0, removes or swaps it.
            Image preview = Make<Image>("Ring" + i, ringsHolder);
            Wire(preview, () => manager.SetSelectedRing(i));
            Wire(Make<Image>("PlacedRing", preview.transform), () => manager.ClearRing(i));
            return preview;
        });
        manager.selectionButtonsHolder = Make("SelectionButtons", canvasHolder).transform;
        Transform ringButtons = Make("RingSelectionButtons", canvasHolder).transform;
        for (int i = 0; i < 4; i++)
        {
            // A fresh copy is made on each pass. Without it, the lambdas below would all capture
            // the single loop variable and see 4 once the loop ends.
            int index = i;
            // Makes four buttons each for bracelets and rings, matching the count of 4 passed to
            // Asset; a longer loop would index past content.
            Wire(Make<Image>("Bracelet" + i, manager.selectionButtonsHolder), () => manager.SetBracelet(index)).GetComponent<Image>().sprite = bracelets.content[i];
            Wire(Make<Image>("Ring" + i, ringButtons), () => manager.SelectRing(index)).GetComponent<Image>().sprite = rings.content[i];
        }
        manager.xSprite = Art("X");
        Wire(Make<Image>("ExitRingSelection", canvasHolder), manager.ExitRingSelection);

        manager.copyNailsLayer = Make("CopyNailsLayer", canvasHolder).transform;
        // Fingers is called only for its side effect; the returned array of Buttons is dropped.
        Fingers(i => Wire(Make<Image>("CopyNail" + i, manager.copyNailsLayer), () => manager.CopyNailButton(i)));
        manager.copyButtonBg = Make<Image>("CopyNailsMode", canvasHolder);
        // The Image is disabled, but the Button wired on the next line is added all the same.
        manager.copyButtonBg.enabled = false;
        Wire(manager.copyButtonBg, manager.ToggleCopyNailsMode);
        manager.tapHereArrowsHolder = Make("TapHereArrows", canvasHolder, typeof(Animator)).transform;
        manager.tapHereAnimator = manager.tapHereArrowsHolder.GetComponent<Animator>();
        Fingers(i => Make<Image>("Arrow" + i, manager.tapHereArrowsHolder));
        Wire(Make<Image>("Reset", canvasHolder), manager.ResetNailShapesAndTextures);

        // Path makes every missing level, so the holder ends up three levels below
        // PopUpNailShapes. AdsManager climbs parent.parent.parent from this holder to get that
        // name back.
        manager.nailShapesContentHolder = Path("PopUps/PopUpNailShapes/AnimationHolder/Body/ContentHolder", canvasHolder);
        // Makes one Item per nail shape, each with a child named Lock; Program finds the locks by
        // that name.
        for (int i = 0; i < nailShapes.content.Length; i++)
        {
            Image item = Make<Image>("Item" + i, manager.nailShapesContentHolder);
            item.sprite = nailShapes.content[i];
            LockButton lockButton = Make<LockButton>("Lock", item.transform);
            // The Button goes on the Lock object itself, so tapping a lock calls that LockButton's
            // UnlockItem.
            Wire(lockButton, lockButton.UnlockItem);
        }
        // Reuses the PopUps level made above, since Path keeps any child it finds.
        Transform dialog = Path("PopUps/PopUpDialog2", canvasHolder);
        Make<Text>("TextMessage", Path("AnimationHolder/Body/ContentHolder/TextBG", dialog));
        Make<Text>("TextHeader", Path("AnimationHolder/Body/HeaderHolder", dialog));
        // A null action gives a Button with no listener.
        Wire(Make<Image>("ButtonYes", Path("AnimationHolder/Body/ButtonsHolder", dialog)), null);
        // The dialog is inactive in itself, so it stays hidden when the canvas root is activated
        // at the end of Build.
        dialog.gameObject.SetActive(false);
        menu.popUpMessage = Path("PopUps/PopUpMessage", canvasHolder).gameObject;
        menu.popUpMessageTitleText = Make<Text>("Title", menu.popUpMessage.transform);
        menu.popUpMessageCustomMessageText = Make<Text>("Message", menu.popUpMessage.transform);
        menu.popUpMessage.SetActive(false);

        tattooControll = Make<TattooControll>("TattooControll", canvasHolder);
        // The cast holds because Make gives every object a RectTransform.
        tattooControll.tattooArea = (RectTransform)Make("TattooArea", tattooControll.transform).transform;
        tattooControll.tattooArea.sizeDelta = new Vector2(300, 300);
        // Tattoos hangs under the hand image, not under TattooControll, so the tattoo moves with
        // the hand object.
        tattooControll.targetParent = Make("Tattoos", manager.handImageHolder.transform).transform;
        tattoo = Make("Tattoo", tattooControll.targetParent, typeof(Image), typeof(Tattoo)).GetComponent<Tattoo>();
        tattoo.transform.localPosition = new Vector3(50, 20, 0);
        ((RectTransform)tattoo.transform).sizeDelta = new Vector2(120, 120);
        // The Frame child starts inactive.
        Make<Image>("Frame", tattoo.transform).gameObject.SetActive(false);

        ads = Make<AdsManager>("AdsManager", null);
        // Start passes this ID to LoadAd when no video is loaded yet.
        ads.rewardedVideoID = "rewarded-video";
        savePicture = Make<DialogSavePictureManager>("DialogSavePictureManager", null);
        savePicture.dialog = Make("DialogSavePicture", canvasHolder);
        DialogBackPressResult open = Make<DialogBackPressResult>("ButtonSavePicture", canvasHolder);
        DialogBackPressResult yes = Make<DialogBackPressResult>("ButtonYes", savePicture.dialog.transform);
        DialogBackPressResult no = Make<DialogBackPressResult>("ButtonNo", savePicture.dialog.transform);
        Wire(open, () => open.SetState(true));
        Wire(yes, () => { yes.SetResult(true); yes.SetState(false); });
        Wire(no, () => { no.SetResult(false); no.SetState(false); });
        savePicture.dialog.SetActive(false);
        // The camera stands at z = -10, back from the canvas plane, and serves as Camera.main once
        // its root is active.
        Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);

        Sprite star = Art("Star");
        // GlobalVariables is filled before the roots are activated, so scripts that read it when
        // their objects become active already see these values.
        GlobalVariables.currentSkin = 1;
        GlobalVariables.currentNailShape = 1;
        // Holds one entry per finger: fingers 0 and 2 are painted, with textures named Painted0
        // and Painted2, which Program prints.
        GlobalVariables.nailTextures = new[] { Art("Painted0").texture, null, Art("Painted2").texture, null, null };
        // Finger 0 has two star decorations and finger 2 has one; all three sit at y = 4 and are 6
        // by 6.
        GlobalVariables.nailDecoDataPerFinger = new[] { new List<NailDecorationData> { Deco(star, 2, 30), Deco(star, -3, 0) }, null, new List<NailDecorationData> { Deco(star, 1, 90) }, null, null };
        // Only finger 3 wears a ring, the sprite named Rings1.
        GlobalVariables.savedRings = new[] { null, null, null, rings.content[1], null };
        GlobalVariables.selectedRing = null;
        GlobalVariables.currentBracelet = null;
        GlobalVariables.currentSelectionGroup = bracelets;

        // Roots activate in creation order, so the Main Camera comes last.
        foreach (GameObject root in roots)
            root.SetActive(true);
        // InitializeTattoo is called only after all roots are active.
        tattoo.InitializeTattoo();
    }

    // Roots are built inactive and activated once their fields are set, as a scene loads.
    GameObject Make(string name, Transform parent, params System.Type[] components)
    {
        // Every object gets a RectTransform at creation, which the RectTransform casts in Build
        // rely on.
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        if (parent == null)
        {
            // The object is deactivated before it is parented and before components are added. Its
            // children inherit this inactivity through the root.
            gameObject.SetActive(false);
            roots.Add(gameObject);
        }
        gameObject.transform.SetParent(parent);
        foreach (System.Type type in components)
            gameObject.AddComponent(type);
        return gameObject;
    }

    T Make<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    Transform Path(string path, Transform parent)
    {
        foreach (string part in path.Split('/'))
            parent = parent.Find(part) ?? Make(part, parent).transform;
        return parent;
    }

    static Button Wire(Component target, UnityAction onClick)
    {
        // The Button is added to the target's own object, not to a child. It is returned so that
        // callers can chain GetComponent on it.
        Button button = target.gameObject.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Calls make once for each index from 0 to 4, in order, and collects the results.
    /// </summary>
    static T[] Fingers<T>(System.Func<int, T> make) => Enumerable.Range(0, 5).Select(make).ToArray();

    /// <summary>
    /// Both the texture and the sprite carry the name, since Program prints sprite names and
    /// painted-nail texture names.
    /// </summary>
    public static Sprite Art(string name, int size = 8)
    {
        Texture2D texture = new Texture2D(size, size) { name = name };
        // Fills all size*size pixels with white, e.g. 64 pixels for the default size of 8.
        texture.SetPixels(Enumerable.Repeat(Color.white, size * size).ToArray());
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    static ContentDataAsset Asset(string name, int count, params int[] lockedItems)
    {
        ContentDataAsset asset = ScriptableObject.CreateInstance<ContentDataAsset>();
        asset.name = name;
        // Items are named by appending the index, e.g. Asset("Rings", 4) gives Rings0 to Rings3.
        asset.content = Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
        // With no lockedItems given, the array holds count zeros, meaning nothing is locked.
        asset.lockedItems = lockedItems.Length > 0 ? lockedItems : new int[count];
        return asset;
    }

    /// <summary>
    /// The decorations differ only in x and angle; the angle is in degrees about the z axis.
    /// </summary>
    static NailDecorationData Deco(Sprite sprite, float x, float angle) => new NailDecorationData
    {
        decoPosition = new Vector3(x, 4, 0), decoSizeDelta = new Vector2(6, 6), decoSprite = sprite, decoRotation = Quaternion.AngleAxis(angle, Vector3.forward)
    };
}
