/*
 * An asset that holds the sprites for the file and directory rows, plus a further list of icons.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanlaRex
{
    [CreateAssetMenu(fileName = "FBItems", menuName = "VELLAREX FileBrowser/FBItems", order = 2)]
    public class FBItems : ScriptableObject
    {
        public Sprite m_FileIcon;
        public Sprite m_DirectoryIcon;

        public List<Sprite> icons;


    }
}
