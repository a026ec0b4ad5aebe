using UnityEngine;
using CameraShot;

public class Manager : MonoBehaviour
{
    public delegate void OnImageEvent(string path, Texture2D texture, ImageOrientation orientation);
    public static event OnImageEvent OnImageLoadedFromDevice;

    /// <summary>
    /// Target of a file browser listener's response. No texture is passed: the thumbnail loads
    /// the picked file itself.
    /// </summary>
    public void LoadImageFromDevice(string path)
    {
        if (OnImageLoadedFromDevice != null)
            OnImageLoadedFromDevice(path, null, ImageOrientation.normal);
    }
}
