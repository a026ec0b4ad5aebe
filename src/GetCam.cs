using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GetCam : MonoBehaviour
{

    private WebCamTexture webCam;
    public RawImage display;
    public AspectRatioFitter fit;

    string your_path;
    public void Start()
    { //Am going to detect my web cam
        your_path = Application.persistentDataPath;

        if (WebCamTexture.devices.Length ==0)
        {
            Debug.LogError("can not found any camera!");

            return;
        }
        // Opens the default camera. The devices array is used only for the empty check above.
        webCam = new WebCamTexture();
        webCam.Play();
        StartCoroutine(TakePhoto());
        display.texture = webCam;

    }
    /// <summary>
    /// Keep distance ratio of my photo
    /// </summary>
    public void Update()
    {
        if (webCam == null)
            return;

        // Recomputed every frame because the camera's reported width and height can change after
        // Play starts.
        float ratio = (float)webCam.width / webCam.height;
        fit.aspectRatio = ratio;
        // A vertically mirrored feed is flipped back by scaling Y by -1.
        float scaleY = webCam.videoVerticallyMirrored ? -1f : 1f;

        display.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        // Negated so the display counter-rotates the feed back upright.
        int orient = -webCam.videoRotationAngle;
        display.rectTransform.localEulerAngles = new Vector3(0, 0, orient);


    }

    public void callTakePhoto()
    {
        StartCoroutine(TakePhoto()); // Start the Coroutine takephoto!
    }

    IEnumerator TakePhoto()
    { //Start the Coroutine
        // Until the camera's first frame arrives it has no picture to copy.
        while (!webCam.didUpdateThisFrame)
            yield return null;
        yield return new WaitForEndOfFrame(); // I am going to wait for all Gui to finish drawing
        Texture2D photo = new Texture2D(webCam.width, webCam.height); // I am going to create a new tecture
        photo.SetPixels(webCam.GetPixels());// Inside my texture its going to take my web cam image GUID to set the photo
        photo.Apply(); // this all you have to have it in order to Apply it

        //Now I want to encode that Image to a PNG image
        byte[] bytes = photo.EncodeToPNG();
        Destroy(photo);
        File.WriteAllBytes(Path.Combine(your_path, "photo.png"), bytes);
    }

}
