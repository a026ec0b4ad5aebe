/*
 * Covers the thumbnail strip: images loaded from disk, photos delivered by the camera plugin with
 * an orientation, frames captured from the scene, and webcam photos written to disk. Each image
 * becomes a child under content and an entry in imagesData at the same index. referenceImageIndex
 * follows the selected toggle, and the delete button is enabled only while entries exist.
 */
using System.IO;
using CameraShot;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThumbnailTests
{
    [Fact]
    public void LoadedImageGivesRotatedThumbnailPreviewAndEntry()
    {
        using Scene scene = new Scene();
        string path = Given.Png(4, 2, "wide.png");
        Assert.False(scene.deleteButton.interactable);

        scene.inventory.loadPC.RaiseMyEvent(path);
        // An inverted photo keeps its 4x2 size but starts with the source's last pixel (index 7 of
        // 8), as a reversed pixel order would.
        CameraShotEventListener.DeliverPhoto(path, ImageOrientation.invertedHorizontal);
        // A vertical photo swaps width and height to 2x4.
        CameraShotEventListener.DeliverPhoto(path, ImageOrientation.vertical);

        Assert.Equal(3, scene.thumbnails.content.childCount);
        Assert.True(scene.deleteButton.interactable);
        ThumbnailData normal = scene.thumbnails.imagesData[0];
        Assert.Equal("wide.png", normal.fileName);
        Assert.Equal((4, 2), (normal.originalTexture.width, normal.originalTexture.height));
        Texture2D turned = scene.thumbnails.imagesData[1].originalTexture;
        Assert.Equal((2, 4), (turned.width, turned.height));
        Texture2D upsideDown = scene.thumbnails.imagesData[2].originalTexture;
        Assert.Equal((4, 2), (upsideDown.width, upsideDown.height));
        Assert.Equal(normal.originalTexture.GetPixels32()[7].r, upsideDown.GetPixels32()[0].r);

        Sprite preview = scene.thumbnails.content.GetChild(0).GetComponent<Thumbnail>().myPreview.sprite;
        // Previews are 200x200 whatever the source size.
        Assert.Equal((200, 200), (preview.texture.width, preview.texture.height));

        // Calling Init on a fresh prefab instance also adds an entry, with the same orientation
        // handling as delivered photos.
        Thumbnail shot = Object.Instantiate(scene.thumbnails.thumbnailPrefab, scene.thumbnails.content).GetComponent<Thumbnail>();
        shot.Init(new Texture2D(4, 2), ImageOrientation.invertedHorizontal);
        Assert.Equal((2, 4), (scene.thumbnails.imagesData[3].originalTexture.width, scene.thumbnails.imagesData[3].originalTexture.height));
    }

    [Fact]
    public void SelectDeleteSelectedAndDeleteAll()
    {
        using Scene scene = new Scene();
        for (int i = 0; i < 3; i++)
            scene.inventory.loadPC.RaiseMyEvent(Given.Png(2, 2, "p" + i + ".png"));
        // The first loaded image stays the reference while more are added.
        Assert.Equal(0, scene.thumbnails.referenceImageIndex);

        // The toggles act as a group, so turning on the third turns off the first.
        scene.thumbnails.content.GetChild(2).GetComponent<Toggle>().isOn = true;
        Assert.Equal(2, scene.thumbnails.referenceImageIndex);
        Assert.False(scene.thumbnails.content.GetChild(0).GetComponent<Toggle>().isOn);

        // Deleting the last entry moves the selection back to the first.
        scene.thumbnails.DeleteSelected();
        Assert.Equal(new[] { "p0.png", "p1.png" }, scene.thumbnails.imagesData.ConvertAll(d => d.fileName));
        Assert.Equal(2, scene.thumbnails.content.childCount);
        Assert.True(scene.thumbnails.content.GetChild(0).GetComponent<Toggle>().isOn);
        Assert.Equal(0, scene.thumbnails.referenceImageIndex);

        // -1 means nothing is selected, so deletion does nothing.
        scene.thumbnails.referenceImageIndex = -1;
        scene.thumbnails.DeleteSelected();
        Assert.Equal(2, scene.thumbnails.imagesData.Count);

        // Deleting everything also resets the index to -1 and disables the button.
        scene.thumbnails.DeleteAll();
        Assert.Empty(scene.thumbnails.imagesData);
        Assert.Equal(0, scene.thumbnails.content.childCount);
        Assert.Equal(-1, scene.thumbnails.referenceImageIndex);
        Assert.False(scene.deleteButton.interactable);
    }

    [Fact]
    public void CapturedFrameBecomesThumbnail()
    {
        using Scene scene = new Scene();
        scene.pilot.CaptureImage();
        ThumbnailData captured = Assert.Single(scene.thumbnails.imagesData);
        // The captured frame keeps the scene camera's 640x480 size.
        Assert.Equal((640, 480), (captured.originalTexture.width, captured.originalTexture.height));
    }

    [Fact]
    public void WebcamPhotoIsWrittenAsPngOfFrameSize()
    {
        using Scene scene = new Scene();
        string photo = Path.Combine(Application.persistentDataPath, "photo.png");
        // Deleting before and after opening the camera ensures the file read below was written by
        // callTakePhoto alone.
        File.Delete(photo);

        GetCam getCam = scene.OpenCamera();
        // The fitter takes the webcam frame's width over height.
        Assert.Equal(640f / 480f, getCam.fit.aspectRatio);
        File.Delete(photo);
        getCam.callTakePhoto();

        Texture2D written = new Texture2D(1, 1);
        written.LoadImage(File.ReadAllBytes(photo));
        Assert.Equal((640, 480), (written.width, written.height));
        File.Delete(photo);
    }
}
