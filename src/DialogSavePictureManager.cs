using UnityEngine;

/// <summary>
/// Shows the save-picture dialog and saves the picture on the screen when asked to.
/// </summary>
public class DialogSavePictureManager : MonoBehaviour
{
    public GameObject dialog;

    public void SetDialogState(bool state){
        dialog.SetActive(state);
    }

    public void SetDialogResult(bool result){
        if (result)
            ScreenCapture.CaptureScreenshot(System.IO.Path.Combine(Application.persistentDataPath, "Picture" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png"));
    }
}
