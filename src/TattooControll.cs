using UnityEngine;

/// <summary>
/// Holds the tattoo being edited, and the area that tattoos may be placed on.
/// </summary>
public class TattooControll : MonoBehaviour
{
    public Transform targetParent;
    public RectTransform tattooArea;

    public bool IsRaycastInsideMask(Vector3 screenPoint){
        return RectTransformUtility.RectangleContainsScreenPoint(tattooArea, screenPoint, Camera.main);
    }

    //moves the tattoo to the point of the area nearest the pointer
    public void AproxPosition(GameObject tattoo){
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 center = tattooArea.position;
        Rect area = tattooArea.rect;
        tattoo.transform.position = new Vector3(Mathf.Clamp(pointer.x, center.x + area.xMin, center.x + area.xMax),
            Mathf.Clamp(pointer.y, center.y + area.yMin, center.y + area.yMax), tattoo.transform.position.z);
    }
}
