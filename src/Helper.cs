/*
 * Static utilities for the scene: an Android camera permission request, two coroutines that send
 * HTTP requests with a bearer token and hand the response text to a callback, child clearing, file
 * MD5 hashing, and texture rotation and resampling. Both request coroutines log only connection
 * errors. They put the response body at index 0 of passData, call callbackOnFinish and then
 * dispose the request. DestroyChildren and ChangeImageButtonsPanels rely on Inventory.instance
 * being set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public static class Helper
{
    /// <summary>
    /// If permission is missing the user is asked, and the answer arrives later, not when this
    /// returns.
    /// </summary>
    public static void CheckCameraPermission()
    {
        if (UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.Camera))
        {
            Debug.Log($"Camera permission has been granted.");
        }
        else
        {
            UnityEngine.Android.Permission.RequestUserPermission(UnityEngine.Android.Permission.Camera);
        }
    }
    /// <summary>
    /// Polls the request each frame so callbackOnProgress can receive uploadProgress, a value from
    /// 0 to 1.
    /// </summary>
    public static IEnumerator ApiRequestForm(WWWForm form, string uploadURL, Action<List<object>> callbackOnFinish, List<object> passData=null, Action<float> callbackOnProgress = null)
    {       
        UnityWebRequest www = UnityWebRequest.Post(uploadURL, form);
        // Removes every occurrence of this percent-encoded sequence from the encoded URL before
        // sending.
        www.url = www.url.Replace("%E2%80%8B", "");

        if (Application.isEditor)
            Debug.Log("API REQUEST URL :: -->" + www.url + "<--");

        www.SetRequestHeader("Accept", "application/vnd.api+json");
        www.downloadHandler = new DownloadHandlerBuffer();
        www.disposeUploadHandlerOnDispose = true;
        www.disposeDownloadHandlerOnDispose = true;
        // The token is read from the PlayerPrefs key "bearer" on every call, so a token saved
        // later applies to the next request.
        www.SetRequestHeader("Authorization", "Bearer " + PlayerPrefs.GetString("bearer", "YOUR_BEARER_TOKEN"));
        
        www.SendWebRequest();


        while (www.isDone == false)
        {
            yield return null;

            if (callbackOnProgress != null)
                callbackOnProgress(www.uploadProgress);
        }

        // Only a connection error is logged; other failures, such as HTTP error codes, fall
        // through and the callback still runs with whatever body arrived.
        if (www.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("NetworkError: " + www.error);
        }


        string response = System.Text.Encoding.Default.GetString(www.downloadHandler.data);

        if (passData == null)
            passData = new List<object>();

        // The response goes in front of the caller's items, shifting them by one; e.g. passData
        // [id] becomes [response, id], and the caller's own list is changed.
        passData.Insert(0, response);
        callbackOnFinish(passData);
        //Dispose when finished
        //https://docs.unity3d.com/ScriptReference/Networking.UnityWebRequest.Dispose.html
        www.Dispose();
    }

    public static IEnumerator ApiRequest(ApiRequestID requestID,
                                      string url, Action<List<object>> callbackOnFinish, List<object> passData = null, bool auth = true, string postData = "", string[] getData = null)
    {
        byte[] postDataArray = System.Text.Encoding.UTF8.GetBytes(postData);
        UnityWebRequest www = new UnityWebRequest();

        switch (requestID)
        {
            case ApiRequestID.GET:
                // Joins the pairs with & behind a ?, e.g. ["a=1", "b=2"] gives "?a=1&b=2";
                // EscapeUriString keeps ?, & and = as they are.
                string getString = getData == null ? "" : Uri.EscapeUriString("?" + string.Join("&", getData));
                www = UnityWebRequest.Get(url + getString);
                break;
            case ApiRequestID.DELETE:
                www = UnityWebRequest.Delete(url);
                break;
            case ApiRequestID.POST:
                // The string "POST" is sent as the form body here; the raw upload handler set
                // below replaces it when postData is not empty.
                www = UnityWebRequest.Post(url, "POST");
                break;
            case ApiRequestID.PATCH:
                www = UnityWebRequest.Put(url, postDataArray);
                www.method = "PATCH";
                break;
        }

        www.url = www.url.Replace("%E2%80%8B", "");
        www.SetRequestHeader("Accept", "application/vnd.api+json");
        www.SetRequestHeader("Content-Type", "application/vnd.api+json");

        if (Application.isEditor)
            Debug.Log("API REQUEST URL :: -->" + www.url + "<--");
        
        if (postDataArray.Length > 0)
            www.uploadHandler = new UploadHandlerRaw(postDataArray);

        // Delete creates no download handler of its own, so one is attached here in every case to
        // keep downloadHandler.data readable below.
        www.downloadHandler = new DownloadHandlerBuffer();
        www.disposeUploadHandlerOnDispose = true;
        www.disposeDownloadHandlerOnDispose = true;
        www.SetRequestHeader("Authorization", "Bearer " + PlayerPrefs.GetString("bearer", "YOUR_BEARER_TOKEN"));

        // Yielding on the send operation waits until the request completes, so this variant
        // reports no progress.
        yield return www.SendWebRequest();

        if (www.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("NetworkError: " + www.error);
        }


        string response = System.Text.Encoding.Default.GetString(www.downloadHandler.data);

        if (passData == null)
            passData = new List<object>();

        passData.Insert(0, response);
        callbackOnFinish(passData);
        //Dispose when finished
        //https://docs.unity3d.com/ScriptReference/Networking.UnityWebRequest.Dispose.html
        www.Dispose();
    }

    /// <summary>
    /// Reparenting takes effect at once, so the parent is empty for code that refills it right
    /// after this call. Iterating from the last index keeps indices valid as each child leaves.
    /// </summary>
    public static void DestroyChildren(Transform theParent)
    {
        //https://answers.unity.com/questions/1708784/cant-destroy-child-from-child-list.html
        for (int i = theParent.childCount - 1; i >= 0; i--)
        {
            theParent.GetChild(i).SetParent(Inventory.instance.destroyer);
        }
    }

    public static string CalculateMD5(string filePath)
    {
        using (var md5 = MD5.Create())
        {
            using (var stream = File.OpenRead(filePath))
            {
                // Gives 32 lowercase hex characters, with the dashes that BitConverter inserts
                // removed; File.OpenRead throws if the path does not exist.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public static Texture2D rotateTexture(Texture2D originalTexture, bool clockwise)
    {
        Color32[] original = originalTexture.GetPixels32();
        Color32[] rotated = new Color32[original.Length];
        int w = originalTexture.width;
        int h = originalTexture.height;

        int iRotated, iOriginal;

        for (int j = 0; j < h; ++j)
        {
            for (int i = 0; i < w; ++i)
            {
                // Source pixel (i, j) lands in row i, column h - 1 - j of the h-wide result; e.g.
                // with w 2 and h 3, pixel (0, 0) goes to index 2.
                iRotated = (i + 1) * h - j - 1;
                // When clockwise is true the source is read back to front, a 180-degree turn
                // applied before the same quarter-turn mapping.
                iOriginal = clockwise ? original.Length - 1 - (j * w + i) : j * w + i;
                rotated[iRotated] = original[iOriginal];
            }
        }

        Texture2D rotatedTexture = new Texture2D(h, w);
        rotatedTexture.SetPixels32(rotated);
        rotatedTexture.Apply();
        return rotatedTexture;
    }
    /// <summary>
    /// Scales the source so it covers the target size, crops the overflow equally from both sides,
    /// and samples bilinearly into a new texture.
    /// </summary>
    public static Texture2D ResampleAndCrop(Texture2D source, int targetWidth, int targetHeight)
    {
        int sourceWidth = source.width;
        int sourceHeight = source.height;
        float sourceAspect = (float)sourceWidth / sourceHeight;
        float targetAspect = (float)targetWidth / targetHeight;
        int xOffset = 0;
        int yOffset = 0;
        float factor = 1;
        if (sourceAspect > targetAspect)
        { // crop width
            factor = (float)targetHeight / sourceHeight;
            // E.g. 1920x1080 into 256x256: factor is 256/1080, about 0.237, and xOffset is (1920 -
            // 1080) / 2 = 420, so the output covers source columns 420 to about 1500.
            xOffset = (int)((sourceWidth - sourceHeight * targetAspect) * 0.5f);
        }
        else
        { // crop height
            factor = (float)targetWidth / sourceWidth;
            yOffset = (int)((sourceHeight - sourceWidth / targetAspect) * 0.5f);
        }
        Color32[] data = source.GetPixels32();
        Color32[] newData = new Color32[targetWidth * targetHeight];
        for (int y = 0; y < targetHeight; y++)
        {
            for (int x = 0; x < targetWidth; x++)
            {
                // Maps the output pixel back to source coordinates, clamped so the ceiling
                // neighbours stay inside the array.
                var p = new Vector2(Mathf.Clamp(xOffset + x / factor, 0, sourceWidth - 1), Mathf.Clamp(yOffset + y / factor, 0, sourceHeight - 1));
                var c00 = data[Mathf.FloorToInt(p.x) + sourceWidth * Mathf.FloorToInt(p.y)];
                var c01 = data[Mathf.FloorToInt(p.x) + sourceWidth * Mathf.CeilToInt(p.y)];
                var c10 = data[Mathf.CeilToInt(p.x) + sourceWidth * Mathf.FloorToInt(p.y)];
                var c11 = data[Mathf.CeilToInt(p.x) + sourceWidth * Mathf.CeilToInt(p.y)];
                // Repeat gives the fractional part of each coordinate, used as the blend weight
                // between floor and ceiling neighbours.
                var f = new Vector2(Mathf.Repeat(p.x, 1f), Mathf.Repeat(p.y, 1f));
                newData[x + y * targetWidth] = Color.Lerp(Color.Lerp(c00, c01, f.y), Color.Lerp(c10, c11, f.y), f.x);
            }
        }
        var tex = new Texture2D(targetWidth, targetHeight);
        tex.SetPixels32(newData);
        // Apply(true) also rebuilds the mipmaps.
        tex.Apply(true);
        return tex;
    }

    /// <summary>
    /// Passing the panel that is already current leaves it shown; currentPanel must not be null.
    /// </summary>
    public static void ChangeImageButtonsPanels(GameObject newPanel)
    {
        Inventory.instance.currentPanel.SetActive(false);
        Inventory.instance.currentPanel = newPanel;
        Inventory.instance.currentPanel.SetActive(true);
    }
}
