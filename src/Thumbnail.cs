/*
 * Builds one selectable thumbnail in a toggle group. The image arrives either as a file path
 * loaded by a coroutine or as a ready texture. It is then rotated to match its orientation, added
 * to the thumbnails panel's data list and shown as a 200 by 200 preview sprite. Switching the
 * thumbnail on records its sibling position as the panel's reference index.
 */
using System.Collections.Generic;
using UnityEngine;
using CameraShot;
using UnityEngine.UI;
using UnityEngine.Networking;
using VellarexCommon;
public class CameraManager : MonoBehaviour
{
}

public class PhoneCamera : MonoBehaviour
{
}

public class Thumbnail : MonoBehaviour
{
    public Toggle myToggle;
    public Image myPreview;

    public void Init(string _path, ImageOrientation _rotation)
    {
        // The first child under the parent starts switched on, and later siblings start off.
        myToggle.group = transform.parent.GetComponent<ToggleGroup>();
        myToggle.isOn = transform.GetSiblingIndex() == 0 ? true : false;

        StartCoroutine(Util.LoadImageFromPath(_path, SetThumbnailImage, new List<object> { _rotation, _path }));
    }
    public void Init(Texture2D texture, ImageOrientation _rotation)
    {
        myToggle.group = transform.parent.GetComponent<ToggleGroup>();
        myToggle.isOn = transform.GetSiblingIndex() == 0 ? true : false;

        SetThumbnailImage(new List<object>() { texture, _rotation, "test.jpg" });
    }

    /// <summary>
    /// Reads the list by position: index 0 is the texture, 1 the orientation and 2 the path, so
    /// every caller must build it in that order. Orientations other than the three handled leave
    /// the texture unrotated.
    /// </summary>
    void SetThumbnailImage(List<object> obj)
    {

        Texture2D texture = (Texture2D)obj[0];
        ImageOrientation _rotation = (ImageOrientation)obj[1];
        string path = (string)obj[2];

        if (_rotation == ImageOrientation.invertedHorizontal)
        {
            texture = Helper.rotateTexture(texture, false);
        }
        else if (_rotation == ImageOrientation.invertedHorizontalVertical)
        {
            texture = Helper.rotateTexture(texture, true);
        }
        else if (_rotation == ImageOrientation.vertical)
        {
            texture = Helper.rotateTexture(texture, false);
            texture = Helper.rotateTexture(texture, false);
        }

        Inventory.instance.thumbnailsPanel.UpdateImageData(new ThumbnailData(path, texture, _rotation));

        // Only the preview is downscaled; the panel keeps the full rotated texture.
        Texture2D previewTexture = Helper.ResampleAndCrop(texture, 200, 200);
        Sprite sprite = Sprite.Create(previewTexture, new Rect(0, 0, previewTexture.width, previewTexture.height), new Vector2(0.5f, 0.5f));
        myPreview.sprite = sprite;
    }

    public void OnThumbnailClicked(bool value)
    {
        if (value)
        {
            Inventory.instance.thumbnailsPanel.referenceImageIndex = transform.GetSiblingIndex();
        }
    }
}
