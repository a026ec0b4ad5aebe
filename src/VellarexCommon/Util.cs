using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VellarexCommon
{
    public static class Util
    {
        /// <summary>
        /// Loads the image file into a texture, inserts it at index 0 of passData and calls back.
        /// </summary>
        public static IEnumerator LoadImageFromPath(string path, Action<List<object>> callback, List<object> passData)
        {
            byte[] bytes = File.ReadAllBytes(path);
            yield return null;

            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);

            passData.Insert(0, texture);
            callback(passData);
        }
    }
}
