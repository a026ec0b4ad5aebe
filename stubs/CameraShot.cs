// Stands in for the native camera plugin's CameraShot namespace; it is not the plugin.
using System.IO;
using UnityEngine;

namespace CameraShot
{
    public enum ImageOrientation { normal, vertical, invertedHorizontal, invertedHorizontalVertical }

    public static class CameraShotEventListener
    {
        public delegate void OnImageLoad(string path, Texture2D texture, ImageOrientation orientation);
        public static event OnImageLoad onImageLoad;

        /// <summary>
        /// Plays the camera's part: the photo at the path is delivered as the camera took it.
        /// </summary>
        public static void DeliverPhoto(string path, ImageOrientation orientation)
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            if (onImageLoad != null)
                onImageLoad(path, texture, orientation);
        }
    }
}
