/*
 * A file-browser behaviour with an empty serializable bookmark list type.
 */
using UnityEngine;

namespace LanlaRex
{
    public class FileBrowser : MonoBehaviour
    {
        [System.Serializable]
        public class BookMarkList
        {
        }
    }
}
