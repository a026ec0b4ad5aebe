/*
 * One row of the file browser list. Init sets its icon and label, and Start fetches its Toggle.
 * When the row is disabled it is reset, so it comes back unselected.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace LanlaRex
{
    public class FileBaseTemp : MonoBehaviour
    {
        public Image fIcon;
        public TextMeshProUGUI fText;

        [SerializeField] private Toggle fToggle;
        // Start is called before the first frame update
        
        void Start()
        {
            fToggle = GetComponent<Toggle>();

        }

        public void Init(Sprite _icon, string _text)
        {
            fIcon.sprite = _icon;
            fText.text = _text;
            
        }
        
        private void OnDisable()
        {
            if (fToggle)
            {
                // Listeners are removed first so that setting isOn to false does not fire any
                // handler added in code; persistent handlers set in the inspector are not removed.
                fToggle.onValueChanged.RemoveAllListeners();
                fToggle.isOn = false;
            }
        }

    }
}
