/*
 * A settings asset for a file browser: platform, open options, allowed extensions, starting path,
 * bookmarks and display flags. RaiseMyEvent sends a path through the linked FBEvent to its
 * listeners. CheckCustomFolder asks for Android storage permissions and then chooses a base folder
 * from folderForCustom. It creates that folder if needed and writes the result into defaultPath,
 * which replaces the value set in the inspector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Android;

namespace LanlaRex
{
    [CreateAssetMenu(fileName = "FBSettings", menuName = "VELLAREX FileBrowser/FBSettings", order = 1)]
    public class FBSettingsSO : ScriptableObject
    {

        [SerializeField] private FBEvent myEvent;

        public void RaiseMyEvent(string path)
        {
            myEvent.Raise(path);
        }
        
        public FileBrowserPlatform platformSelected;
        public FileBrowserOpenOptions openOptions;
        
        public List<string> fileExtensions;
        public string defaultPath;
        public bool checkForSameNameImagePreview;
        public bool androidAllFilesAllowed;
        public FileBrowser.BookMarkList bookMarkList;
        
        [Header("0 No custom folder use defaultPath instead")]
        [Header("1 for Documents")]
        [Header("2 for Desktop")]
        [Header("3 for PersistantDataPath")]
        [Header("4 for Root Android")]
        public int folderForCustom;
        public string customFolder;
        public bool saveLastAddress = true;

        public bool showNavPanel = true;

        /// <summary>
        /// Joins the extensions with commas and no spaces, so ["png","jpg"] gives "png,jpg". The
        /// list must not be null and must hold at least one entry, because index 0 is read without
        /// a check.
        /// </summary>
        public string ReturnFileExtensionsString()
        {
            string resultFileExtension = "";

            resultFileExtension += fileExtensions[0];
            
            for (int i = 1; i < fileExtensions.Count; i++)
            {
                resultFileExtension += "," + fileExtensions[i];
            }

            return resultFileExtension;
        }
        

        public void CheckCustomFolder()
        {
            // Permission requests do not wait for the user's answer, so the folder code below runs
            // right away whatever the user chooses.
            if (!Permission.HasUserAuthorizedPermission("android.permission.WRITE_EXTERNAL_STORAGE"))
            {
                Permission.RequestUserPermission("android.permission.WRITE_EXTERNAL_STORAGE");
            }

            if (!Permission.HasUserAuthorizedPermission("android.permission.MANAGE_EXTERNAL_STORAGE"))
            {
                Permission.RequestUserPermission("android.permission.MANAGE_EXTERNAL_STORAGE");
            }
            else
            {
                Debug.Log("android.permission.MANAGE_EXTERNAL_STORAGE is ok");
            }

            // A slash goes before the folder name; the asset field itself stays as it is, so
            // "Saves" gives "/Saves" on every call.
            string folder = customFolder;
            if (!String.IsNullOrEmpty(customFolder))
            {
                folder = "/" + customFolder;
            }
            
            
            // A value of 0, or any value outside 1 to 4, matches no case. Then nothing is created
            // and defaultPath keeps its serialized value.
            switch (folderForCustom)
            {
                case 1 :
                {
                    // Get document folder
                    CreateFolder(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + folder);
                    break;
                }
                case 2 :
                {
                    // Get desktop
                    CreateFolder(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + folder);
                    break;
                }
                case 3 :
                {
                    CreateFolder(Application.persistentDataPath + folder);
                    break;
                }
                case 4 :
                {
                    // Cuts persistentDataPath just before "/Android", so
                    // "/storage/emulated/0/Android/data/x/files" gives "/storage/emulated/0". The
                    // path must contain "/Android", or IndexOf returns -1 and Substring throws.
                    string customPath =
                        Application.persistentDataPath.Substring(0,
                            Application.persistentDataPath.IndexOf("/Android",System.StringComparison.Ordinal));
                    
                    CreateFolder(customPath + folder);
                    break;
                }
            }
        }
        
        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders. defaultPath is set
        /// even when the folder already existed.
        /// </summary>
        void CreateFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            defaultPath = path;
        }
        
        
    }
}
