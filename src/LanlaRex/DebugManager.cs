/*
 * Writes the file paths it receives to the Unity console. SaveIt adds the prefix "1 :: " and
 * SaveIt2 adds "2 :: ", which shows which method received the path.
 */
using UnityEngine;


namespace LanlaRex
{
    public class DebugManager : MonoBehaviour
    {

        private void LoadIt(string loadedFilePath)
        {
            Debug.Log(loadedFilePath);
        }
        
        public void SaveIt(string saveFilePath)
        {
            Debug.Log("1 :: " + saveFilePath);
        }
        
        public void SaveIt2(string saveFilePath)
        {
            Debug.Log("2 :: " + saveFilePath);
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
