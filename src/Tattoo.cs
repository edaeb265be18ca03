/*
 * Lets a tattoo image be selected, moved, scaled and rotated by the pointer, with at most one
 * selected at a time through the static currentTattoo. Selecting moves it under the TattooControll
 * object and shows its first child; deselecting moves it back to that control's target parent.
 * InitializeTattoo must run first because the other methods use tc, and StartEditing must precede
 * Edit because it sets the ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Tattoo : MonoBehaviour
{
    public static Tattoo currentTattoo; //the drag
    //TattooHandling
    private float distance;
    private float ratio;
    private float clamped;
    private Vector3 preClampedPosition;

    //Reference
    private TattooControll tc;

    public void InitializeTattoo(){
        tc = GameObject.Find ("Canvas/TattooControll").GetComponent <TattooControll>();
    }

    public void StartEditing(){
        distance = Vector2.Distance (Input.mousePosition, Camera.main.WorldToScreenPoint (transform.position));
        // Size per pixel of pointer distance; for example, width 120 at distance 60 gives ratio 2.
        ratio = GetComponent <RectTransform>().sizeDelta.x / distance;
    }

    public void Edit(){
        //scaling
        distance = Vector2.Distance (Input.mousePosition, Camera.main.WorldToScreenPoint (transform.position));
        // Distance is truncated before scaling; with ratio 2, a distance of 150.7 gives 300,
        // clamped to 260.
        clamped = Mathf.Clamp ((int)distance * ratio, 60.0f, 260.0f);
        GetComponent <RectTransform>().sizeDelta = new Vector2(clamped, clamped);
        //rotation
        transform.rotation = Quaternion.LookRotation (Vector3.forward, 
        Camera.main.ScreenToWorldPoint (Input.mousePosition) - transform.position) * Quaternion.AngleAxis(135, Vector3.forward);    
    }
    //----------------------------
    public void Reposition(){
        if (tc.IsRaycastInsideMask (Input.mousePosition)) {
            preClampedPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
            transform.position = preClampedPosition;
            // Local z is reset so the tattoo stays flat in its parent.
            transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 0.0f);
        } else {
            tc.AproxPosition (gameObject);
        }
    }

    public void DelelteTattoo(){
        DeselectTattoo ();
        gameObject.SetActive (false);
    }

    public void SelectTattoo(){
        GameObject.Find ("HandSceneManager").GetComponent <HandSceneManager>().ExitRingSelection();
        if (currentTattoo != null) {
            currentTattoo.DeselectTattoo ();
        }

        currentTattoo = this;
        transform.GetChild (0).gameObject.SetActive (true);
        transform.SetParent (tc.transform);
    }

    public void DeselectTattoo(){
        currentTattoo = null;
        transform.SetParent (tc.targetParent);
        transform.GetChild (0).gameObject.SetActive (false);
    }
}
