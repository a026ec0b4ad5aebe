using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using CameraShot;

public class ManagerPilot : MonoBehaviour
{
    public static ManagerPilot instance;

    public delegate void OnCaptureEvent(Texture2D texture, ImageOrientation orientation);
    public static event OnCaptureEvent OnCaptureImage;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Copies the default camera's first frame into a texture and hands it to the thumbnails.
    /// </summary>
    public void CaptureImage()
    {
        StartCoroutine(Capture());
    }

    IEnumerator Capture()
    {
        WebCamTexture webCam = new WebCamTexture();
        webCam.Play();
        while (!webCam.didUpdateThisFrame)
            yield return null;
        Texture2D photo = new Texture2D(webCam.width, webCam.height);
        photo.SetPixels(webCam.GetPixels());
        photo.Apply();
        webCam.Stop();

        if (OnCaptureImage != null)
            OnCaptureImage(photo, ImageOrientation.normal);
    }

    public void OnHomeClicked()
    {
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The session buttons: save keeps the counts found, discard rolls them back; then the whole
    /// BOM is checked.
    /// </summary>
    public void OnResetSession(bool save)
    {
        EventManager.OnResetSession(save);
        EventManager.OnCheckWholeBom();
    }

    public void OnFinishClicked()
    {
        EventManager.OnFinishClicked();
    }

    /// <summary>
    /// Stores the typed token under the key that Helper's requests read.
    /// </summary>
    public void SaveBearer()
    {
        PlayerPrefs.SetString("bearer", Inventory.instance.bearerInputfield.text);
    }

    /// <summary>
    /// Shows the selected thumbnail's photo with the detection server's answer over it.
    /// </summary>
    public void ShowDetection(string json)
    {
        Inventory inv = Inventory.instance;
        inv.referenceImageData = inv.thumbnailsPanel.imagesData[inv.thumbnailsPanel.referenceImageIndex];
        inv.rawImage.texture = inv.referenceImageData.originalTexture;
        LegendPilot.instance.piecesDataset = JsonUtility.FromJson<JSONData>(json);
    }
}
