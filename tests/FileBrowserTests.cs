/*
 * Tests the file-browser parts: a path raised by the PC or mobile loader reaching only listeners
 * whose objects are active, FBSettingsSO joining its extensions and choosing its default folder,
 * and a file entry showing its icon and name. Each test builds its own objects, and the settings
 * tests take FBSettingsSO from ScriptableObject.CreateInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LanlaRex;
using TMPro;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;

public class FileBrowserTests
{
    [Fact]
    public void PathReachesOnlyEnabledListeners()
    {
        using Scene scene = new Scene();
        string path = Given.Png(4, 2);

        // Both raises log the path, but the thumbnail list grows only on the first, since the
        // second comes after the image listener's object is made inactive.
        string log = Given.Log(() => scene.inventory.loadPC.RaiseMyEvent(path));
        Assert.Contains("1 :: " + path, log);
        Assert.Single(scene.thumbnails.imagesData);

        scene.imageListener.gameObject.SetActive(false);
        log = Given.Log(() => scene.inventory.loadMobile.RaiseMyEvent(path));
        Assert.Contains("1 :: " + path, log);
        Assert.Single(scene.thumbnails.imagesData);
    }

    [Fact]
    public void ExtensionsAreJoinedAndRequired()
    {
        FBSettingsSO settings = ScriptableObject.CreateInstance<FBSettingsSO>();
        settings.fileExtensions = new List<string> { "png", "jpg", "jpeg" };
        // Extensions are joined by commas with no dots; an empty list throws
        // ArgumentOutOfRangeException instead of giving an empty string.
        Assert.Equal("png,jpg,jpeg", settings.ReturnFileExtensionsString());

        settings.fileExtensions.Clear();
        Assert.Throws<ArgumentOutOfRangeException>(() => settings.ReturnFileExtensionsString());
    }

    [Fact]
    public void CustomFolderIsMadeUnderPersistentData()
    {
        FBSettingsSO settings = ScriptableObject.CreateInstance<FBSettingsSO>();
        string name = "fb" + Guid.NewGuid().ToString("N");
        settings.customFolder = name;
        // Folder number 3 makes defaultPath the persistent data path joined to the name by a
        // forward slash, creates that folder and has the storage permission requested, which is
        // granted at once; the test then removes the folder.
        settings.folderForCustom = 3;
        settings.CheckCustomFolder();

        string expected = Application.persistentDataPath + "/" + name;
        Assert.Equal(expected, settings.defaultPath);
        Assert.True(Directory.Exists(expected));
        Assert.True(Permission.HasUserAuthorizedPermission("android.permission.MANAGE_EXTERNAL_STORAGE"));
        Directory.Delete(expected);
    }

    [Fact]
    public void OtherFolderNumbersLeaveDefaultPathAndAndroidRootNeedsAndroidPath()
    {
        FBSettingsSO settings = ScriptableObject.CreateInstance<FBSettingsSO>();
        settings.defaultPath = "start";
        // Folder number 0 leaves defaultPath as it was, while 4 throws
        // ArgumentOutOfRangeException.
        settings.folderForCustom = 0;
        settings.CheckCustomFolder();
        Assert.Equal("start", settings.defaultPath);

        settings.folderForCustom = 4;
        Assert.Throws<ArgumentOutOfRangeException>(() => settings.CheckCustomFolder());
    }

    [Fact]
    public void EntryShowsIconAndNameAndDisablingResetsItsToggle()
    {
        // The entry is built under an inactive parent that is activated only after its components
        // are added, so the entry goes from inactive to active before the checks.
        GameObject parent = new GameObject("List");
        parent.SetActive(false);
        GameObject entry = new GameObject("Entry");
        entry.transform.SetParent(parent.transform);
        FileBaseTemp file = entry.AddComponent<FileBaseTemp>();
        file.fIcon = entry.AddComponent<Image>();
        file.fText = entry.AddComponent<TextMeshProUGUI>();
        Toggle toggle = entry.AddComponent<Toggle>();
        int changes = 0;
        toggle.onValueChanged.AddListener(value => changes++);
        parent.SetActive(true);

        Sprite icon = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        file.Init(icon, "notes.txt");
        Assert.Same(icon, file.fIcon.sprite);
        Assert.Equal("notes.txt", file.fText.text);

        // Turning the toggle on fires onValueChanged once; deactivating the parent turns it off
        // again, yet changes stays 1, so that reset reaches no listener.
        toggle.isOn = true;
        parent.SetActive(false);
        Assert.False(toggle.isOn);
        Assert.Equal(1, changes);
    }
}
