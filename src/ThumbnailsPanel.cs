/*
 * Collects image data for a thumbnail list. Three image sources feed OnImageLoad, which spawns a
 * thumbnail prefab under content, and each thumbnail then adds its data through UpdateImageData.
 * DeleteSelected uses referenceImageIndex both as a child index of content and as an index into
 * imagesData. Every change raises the static OnImageDataUpdated event for listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CameraShot;
[System.Serializable]
public class ThumbnailData
{
    public string path;
    public string fileName;
    public Texture2D originalTexture;
    public ImageOrientation orientation;
    /// <summary>
    /// Changes the wrap and filter mode on the passed texture object itself, not on a copy.
    /// </summary>
    public ThumbnailData(string _path, Texture2D _tex, ImageOrientation _orientation)
    {
        orientation = _orientation;
        path = _path;
        fileName = System.IO.Path.GetFileName(path);
        originalTexture = _tex;
        originalTexture.wrapMode = TextureWrapMode.Clamp;
        originalTexture.filterMode = FilterMode.Point;
    }
}
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Getting a missing outer key adds an empty inner dictionary, so reads never return null but
    /// do grow the map.
    /// </summary>
    public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> ret;
            TryGetValue(key, out ret);
            return ret;
        }
    }

    /// <summary>
    /// Unlike the indexer, this check adds nothing for a missing outer key.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> ret;
        TryGetValue(key1, out ret);
        if (ret == null) return false;
        return ret.ContainsKey(key2);
    }
}
public class ThumbnailsPanel : MonoBehaviour
{
    public delegate void OnEvent();
    public static event OnEvent OnImageDataUpdated;
    public Transform content;
    public GameObject thumbnailPrefab;
    public List<ThumbnailData> imagesData = new List<ThumbnailData>();
    /// <summary>
    /// -1 means nothing is selected.
    /// </summary>
    public int referenceImageIndex = -1;
    public void UpdateImageData(ThumbnailData thumbnailData)
    {
        imagesData.Add(thumbnailData);
        if (OnImageDataUpdated != null)
        {
            OnImageDataUpdated();
        }
    }

    void OnEnable()
    {
        CameraShotEventListener.onImageLoad += OnImageLoad;
        Manager.OnImageLoadedFromDevice += OnImageLoad;
        ManagerPilot.OnCaptureImage += OnImageLoad;
    }

    void OnDisable()
    {
        CameraShotEventListener.onImageLoad -= OnImageLoad;
        Manager.OnImageLoadedFromDevice -= OnImageLoad;
        ManagerPilot.OnCaptureImage -= OnImageLoad;
    }

    void OnImageLoad(string path, Texture2D texture, ImageOrientation rotation)
    {
        // C# picks between the two overloads by each event's delegate signature.
        GameObject thumbnail = Instantiate(thumbnailPrefab, content);
        Thumbnail thumbnailScript = thumbnail.GetComponent<Thumbnail>();
        thumbnailScript.Init(path, rotation);
    }

    void OnImageLoad(Texture2D texture, ImageOrientation rotation)
    {
        GameObject thumbnail = Instantiate(thumbnailPrefab, content);
        Thumbnail thumbnailScript = thumbnail.GetComponent<Thumbnail>();
        thumbnailScript.Init(texture, rotation);
    }

    public void DeleteAll()
    {
        // Clears children and data together and resets the selection, so no stale index survives.
        Helper.DestroyChildren(content);
        imagesData.Clear();
        referenceImageIndex = -1;
        if (OnImageDataUpdated != null)
        {
            OnImageDataUpdated();
        }
    }

    public void DeleteSelected()
    {
        if (referenceImageIndex == -1)
        {
            return;
        }
        // Reparenting removes the child from content at once, so childCount below already excludes
        // it.
        content.GetChild(referenceImageIndex).SetParent(Inventory.instance.destroyer);
        imagesData.RemoveAt(referenceImageIndex);
        if (content.childCount > 0)
        {
            // Switching on the first remaining toggle selects a new item; when no children remain,
            // the index is reset instead.
            content.GetChild(0).GetComponent<Toggle>().isOn = true;
        }
        else
        {
            referenceImageIndex = -1;
        }
        if (OnImageDataUpdated != null)
        {
            OnImageDataUpdated();
        }
    }
}
