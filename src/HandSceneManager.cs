using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Builds the hand scene from the values kept in GlobalVariables, then handles bracelet, ring,
/// copy-nail and idle-hint input on top of it.
/// </summary>
public class HandSceneManager : MonoBehaviour
{
    public Transform nailShapesContentHolder;

    [Header("Hand")]
    public Sprite[] handSprites;
    public Image handImageHolder;

    public Animator tapHereAnimator;

    [Header("Nails")]
    public Sprite defaultNailSprite;
    public RawImage[] nailImageHolders;
    public ContentDataAsset nailShapeSprites;
    public Image[] nailShapeMaskHolders;

    /*NAIL DECORATION*/
    //fixed values
    public GameObject decoReplicaPrefab;
    public Transform[] decosHolders;

    /*ACCESSORIES*/
    [Header("Accessories")]
    //bracelet
    public Image braceletImageHolder;
    //rings
    public Image[] ringsImageHoolders;
    public Animator ringsAnimator;

    /*SELECTION POP UP*/ //and dotted buttons
    [Header("SelectionPopUp")]
    public Transform selectionButtonsHolder;
    public Sprite xSprite;
    /// <summary>
    /// Static, so the button that shows the X sprite is remembered across scene loads; it starts at
    /// button 0.
    /// </summary>
    public static int indexOfXSprite = 0;

    /*COPY NAILS*/
    [Header("Copy Nails")]
    public Transform copyNailsLayer;
    public Image copyButtonBg;
    public Transform tapHereArrowsHolder;
    private Texture2D defaultNailTex;

    private GameObject clone;
    private NailDecorationData currentDeco;
    private bool copyMode, nailSelected;
    private int selectedNailIndex;
    /// <summary>
    /// Seconds left before the idle hint plays; every click sets it back to 5.
    /// </summary>
    float timer = 5.0f;

    private void Start(){
        //converting the default sprite to texture2D
        defaultNailTex = AdvancedMobilePaint.PaintUtils.ConvertSpriteToTexture2D(defaultNailSprite);
        //setting the default values
        handImageHolder.sprite = handSprites[GlobalVariables.currentSkin];
        SetNailShape();
        SetNailTextures();
        InstantiateAllDecos();
        SetSavedRings();

        //default bracelet and rings <nothing will appear if there are no currentbracelet and currentrings saved>
        if(GlobalVariables.currentBracelet != null){
            braceletImageHolder.sprite = GlobalVariables.currentBracelet;
            braceletImageHolder.gameObject.SetActive(true);
        }
        else
            braceletImageHolder.gameObject.SetActive(false);


        // Started by name so that ToggleCopyNailsMode can stop it with StopCoroutine("Timer").
        StartCoroutine("Timer");

        //Locking shapes
        LockNailShapes();

        copyNailsLayer.gameObject.SetActive(false);
    }

    private void Update(){
        // A click restarts the count only while the Timer coroutine is still running; once the
        // hint has played, nothing restarts it.
        if(Input.GetMouseButtonDown(0))
            timer = 5.0f;
    }

    //sets the default nail shape on all nail shape holders
    public void SetNailShape(){
        for (int i = 0; i < nailShapeMaskHolders.Length; i++) {
            // Every finger gets the same shape, and currentNailShape must be a valid index into
            // content.
            nailShapeMaskHolders [i].sprite = nailShapeSprites.content [GlobalVariables.currentNailShape];
        }
    }

    public void ResetNailShapesAndTextures()
    {
        for (int i = 0; i < decosHolders.Length; i++)
        {
            // Destroy takes effect only at the end of the frame, so childCount stays fixed and
            // GetChild(j) reaches every deco in this loop.
            for (int j = 0; j < decosHolders[i].childCount; j++)
                Destroy(decosHolders[i].GetChild(j).gameObject);
            // nailDecoDataPerFinger needs at least as many entries as decosHolders.
            if (GlobalVariables.nailDecoDataPerFinger[i] != null)
                GlobalVariables.nailDecoDataPerFinger[i].Clear();
        }
        for (int i = 0; i < GlobalVariables.nailTextures.Length; i++)
        {
            if (GlobalVariables.nailTextures[i] != null)
            {
                // A null texture means the finger shows the default nail.
                GlobalVariables.nailTextures[i] = null;
            }
        }
        SetNailShape();
        SetNailTextures();
    }

    //sets the saved textures on the texture holders if there are saved texture, if not then set them to default nail on play
    private void SetNailTextures(){
        for (int i = 0; i < nailImageHolders.Length; i++)
        {
                if (GlobalVariables.nailTextures[i] != null)
                {
                    nailImageHolders[i].texture = GlobalVariables.nailTextures[i];
                }
                else
                {
                    nailImageHolders[i].texture = defaultNailTex;
                }
        }
    }

    /*NAIL DECORATION*/
    //instatiate all nail decos on the scene when you play
    private void InstantiateAllDecos(){
        // The count is fixed at five fingers, so decosHolders and nailDecoDataPerFinger need at
        // least five entries.
        for (int i = 0; i < 5; i++) {
            if(GlobalVariables.nailDecoDataPerFinger [i] != null)
                for(int j = 0; j < GlobalVariables.nailDecoDataPerFinger [i].Count;j++)
                    InstantiateDeco (i,j);
        }
    }

    //---------->called from : InstantiateAllDecos()
    //instatiating the deco sprites based on the touch collection
    private void InstantiateDeco(int fingerIndex, int decoIndex){
        currentDeco = GlobalVariables.nailDecoDataPerFinger [fingerIndex] [decoIndex];
        clone = Instantiate (decoReplicaPrefab, transform.position, Quaternion.identity);
        // The clone is parented first and its local values are set afterwards, so position, scale
        // and rotation are relative to the finger's holder.
        clone.transform.SetParent (decosHolders [fingerIndex]);
        clone.transform.localPosition = currentDeco.decoPosition;
        clone.transform.localScale = Vector3.one;
        clone.GetComponent <RectTransform> ().sizeDelta = currentDeco.decoSizeDelta;
        clone.GetComponent <Image> ().sprite = currentDeco.decoSprite;
        clone.transform.localRotation = currentDeco.decoRotation;
    }
    /**********************/
    /*ACCESSORIES*/
    //bracelet
    public void SetBracelet(int buttonIndex){
        // Sprites are compared by reference. Tapping the bracelet already worn takes it off and
        // gives the button that showed the X its own sprite back.
        if (braceletImageHolder.sprite == GlobalVariables.currentSelectionGroup.content [buttonIndex]) {
            selectionButtonsHolder.GetChild (indexOfXSprite).GetComponent <Image>().sprite = GlobalVariables.currentSelectionGroup.content[indexOfXSprite];
            braceletImageHolder.sprite = null;
            braceletImageHolder.gameObject.SetActive (false);
            GlobalVariables.currentBracelet = null;
        } else {
            braceletImageHolder.sprite = GlobalVariables.currentSelectionGroup.content [buttonIndex];
            GlobalVariables.currentBracelet = GlobalVariables.currentSelectionGroup.content [buttonIndex];
            braceletImageHolder.gameObject.SetActive (true);
            // Only one button shows the X, so the previous one is restored before the new one is
            // marked.
            selectionButtonsHolder.GetChild (indexOfXSprite).GetComponent <Image>().sprite = GlobalVariables.currentSelectionGroup.content[indexOfXSprite];
            selectionButtonsHolder.GetChild (buttonIndex).GetComponent <Image>().sprite = xSprite;
            indexOfXSprite = buttonIndex;
        }
    }

    //called from Start()
    //getting the last rings on the ring holders when play
    public void SetSavedRings(){
        for (int i = 0; i < GlobalVariables.savedRings.Length; i++) {
            if (GlobalVariables.savedRings[i] != null) {
                // Child 0 shows the ring placed on the finger. The holder's own Image is only the
                // preview shown while a ring is being chosen.
                ringsImageHoolders [i].transform.GetChild (0).GetComponent <Image>().sprite = GlobalVariables.savedRings [i];
                ringsImageHoolders [i].transform.GetChild (0).GetComponent <Image>().enabled = true;
            } else {
                ringsImageHoolders [i].transform.GetChild (0).GetComponent <Image>().enabled = false;
            }
            // Previews stay hidden until a ring is picked in SelectRing.
            ringsImageHoolders [i].enabled = false;
        }
    }

    //when selecting a new ring you set the ring
    public void SelectRing(int buttonIndex){
        GlobalVariables.selectedRing = GlobalVariables.currentSelectionGroup.content [buttonIndex];
        for (int i = 0; i < ringsImageHoolders.Length; i++) {
            ringsImageHoolders [i].sprite = GlobalVariables.selectedRing;
            // The preview appears only on fingers that have no placed ring.
            if(ringsImageHoolders [i].transform.GetChild (0).GetComponent <Image>().enabled == false){
                ringsImageHoolders [i].enabled = true;
            }else{
                ringsImageHoolders [i].enabled = false;
            }
        }

        ringsAnimator.Play ("RingsSelect");
    }

    //Connected to a button on hand scene
    //you set the ring you have selected and it stays while the round goes on per finger
    public void SetSelectedRing(int fingerIndex){
        GlobalVariables.savedRings [fingerIndex] = GlobalVariables.selectedRing;
        ringsImageHoolders [fingerIndex].enabled = false;
        ringsImageHoolders [fingerIndex].transform.GetChild (0).GetComponent <Image>().sprite = GlobalVariables.selectedRing;
        ringsImageHoolders [fingerIndex].transform.GetChild (0).GetComponent <Image>().enabled = true;
    }

    //Connected to a button on hand scene
    //you trash the ring that you have set at the moment from the last round
    public void ClearRing(int fingerIndex){
        
        // Tapping a finger that already wears the selected ring removes it and shows the preview
        // again. Any other ring on that finger is swapped for the selected one.
        if (ringsImageHoolders [fingerIndex].transform.GetChild (0).GetComponent <Image>().sprite == GlobalVariables.selectedRing) {
            GlobalVariables.savedRings [fingerIndex] = null;
            ringsImageHoolders [fingerIndex].enabled = true;
            ringsImageHoolders [fingerIndex].transform.GetChild (0).GetComponent <Image>().enabled = false;
        } else {
            GlobalVariables.savedRings [fingerIndex] = GlobalVariables.selectedRing;
            ringsImageHoolders [fingerIndex].transform.GetChild (0).GetComponent <Image>().sprite = GlobalVariables.selectedRing;
        }
    }

    public void ExitRingSelection(){
        if (Tattoo.currentTattoo != null) {
            Tattoo.currentTattoo.DeselectTattoo ();
        }
        for (int i = 0; i < ringsImageHoolders.Length; i++) {
            ringsImageHoolders [i].enabled = false;
        }

        ringsAnimator.Play ("RingsIdle");
    }

    /*EVENTS*/
    /**********************/
    //arrow that pings on the screen if you dont do anything for 5 seconds

    //called from Start()
    //counts 5 seconds to start tap here arrows
    IEnumerator Timer(){
        // The count drops in 0.5 s steps and reaches exactly 0 after ten steps, because 0.5 is
        // exact in binary. The hint plays 4.5 to 5 s after the last click, and only once.
        while (timer > 0.0f) {
            yield return new WaitForSeconds (0.5f);
            timer -= 0.5f;
        }
        tapHereAnimator.Play ("TapHere");
    }
    /**********************/
    //------Nail Shapes------
    public void LockNailShapes(){ //called from Start() and AdsManager
        // Reads back what SaveLockedNailShapes stored, one digit per item: 1 locked, 0 open.
        string key = nailShapeSprites.name.ToLower ();
        if (PlayerPrefs.HasKey (key)) {
            string wholeLine = PlayerPrefs.GetString (key);
            for (int i = 0; i < nailShapeSprites.lockedItems.Length && i < wholeLine.Length; i++)
                nailShapeSprites.lockedItems [i] = wholeLine [i] - '0';
        }
        // The lock is the item's child that holds LockButton.
        for (int i = 0; i < nailShapesContentHolder.childCount; i++) {
            Transform item = nailShapesContentHolder.GetChild (i);
            for (int j = 0; j < item.childCount; j++)
                if (item.GetChild (j).GetComponent <LockButton> () != null)
                    item.GetChild (j).gameObject.SetActive (nailShapeSprites.lockedItems [i] == 1);
        }
    }

    public void SaveLockedNailShapes(){
        // Entries are joined with no separator and stored under the lowercased asset name, so
        // reading the string back depends on each entry's text having a known width.
        string wholeLine = string.Empty;
        for (int i = 0; i < nailShapeSprites.lockedItems.Length; i++)
            wholeLine += nailShapeSprites.lockedItems [i].ToString ();

        PlayerPrefs.SetString (nailShapeSprites.name.ToLower (), wholeLine);
        PlayerPrefs.Save ();
    }
    /**********************/
    //------COPY NAIL SHAPES------
    public void ToggleCopyNailsMode(){
        if (copyMode) {
            //closing layer
            copyNailsLayer.gameObject.SetActive (false);
            copyMode = false;
            copyButtonBg.enabled = false;
            // Clears the highlight on the arrow of the source nail.
            tapHereArrowsHolder.GetChild (selectedNailIndex).GetComponent <Image> ().color = Color.white;
        } else {
            // Entering copy mode cancels the idle countdown and shows the hint at once.
            StopCoroutine ("Timer");
            tapHereAnimator.Play ("TapHere");
            copyNailsLayer.gameObject.SetActive (true);
            copyMode = true;
            copyButtonBg.enabled = true;
        }
        nailSelected = false;
    }

    public void CopyNailButton(int buttonIndex){
        if (nailSelected) {
            if (selectedNailIndex == buttonIndex) { //this is the button we selected, closing the selection
                tapHereArrowsHolder.GetChild (buttonIndex).GetComponent <Image> ().color = Color.white;
                nailSelected = false;
            } else { //coping to our target nail
                // If the source has no painted texture, the target is reset to the default nail.
                if (GlobalVariables.nailTextures [selectedNailIndex] != null) {
                    nailImageHolders [buttonIndex].texture = GlobalVariables.nailTextures [selectedNailIndex];
                    // Target and source now hold the same Texture2D object.
                    GlobalVariables.nailTextures [buttonIndex] = GlobalVariables.nailTextures [selectedNailIndex];
                } else {
                    nailImageHolders [buttonIndex].texture = defaultNailTex;
                    GlobalVariables.nailTextures [buttonIndex] = null;
                }
                // The source stays selected after a copy, so further taps copy it to more nails.
                CopyDecos (buttonIndex, selectedNailIndex);
            }
        } else {
            // Removes the highlight from the arrow selected before. selectedNailIndex starts at 0,
            // so the first tap clears arrow 0.
            tapHereArrowsHolder.GetChild (selectedNailIndex).GetComponent <Image>().color = Color.white;
            //finding out which button we pressed
            tapHereArrowsHolder.GetChild (buttonIndex).GetComponent <Image>().color = Color.green;
            selectedNailIndex = buttonIndex;
            nailSelected = true;
        }
    }

    /// <summary>
    /// currentNail is the target and copyNail is the source.
    /// </summary>
    void CopyDecos(int currentNail, int copyNail){
        //destroy all decos on the copied nail
        for (int i = 0; i < decosHolders[currentNail].childCount; i++) {
            Destroy (decosHolders [currentNail].GetChild (i).gameObject);
        }

        //copy data from selected to current, into a list of its own
        GlobalVariables.nailDecoDataPerFinger[currentNail] = GlobalVariables.nailDecoDataPerFinger[copyNail] != null ? new List<NailDecorationData>(GlobalVariables.nailDecoDataPerFinger[copyNail]) : null;

        if (GlobalVariables.nailDecoDataPerFinger[currentNail] != null)
            for(int i = 0; i < GlobalVariables.nailDecoDataPerFinger[currentNail].Count; i++)
                InstantiateDeco (currentNail,i);
    }
}
