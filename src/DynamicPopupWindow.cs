/*
 * Raise_OnPopupCalled broadcasts a popup request through a static event. Each enabled window
 * subscribes in OnEnable and leaves in OnDisable. ShowPopup fills in the title and message, sets
 * up three buttons from their infos, and shows the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DynamicPopupWindow : MonoBehaviour
{
    public delegate void OnPopupEvent(string title, string message, DynamicButtonInfo button1, DynamicButtonInfo button2, DynamicButtonInfo button3);
    public static event OnPopupEvent OnPopupCalled;
    public static void Raise_OnPopupCalled(string title, string message, DynamicButtonInfo button1, DynamicButtonInfo button2, DynamicButtonInfo button3)
    {
        // When no window is enabled the event has no subscribers, so raising it does nothing.
        if (OnPopupCalled != null)
            OnPopupCalled(title, message, button1, button2, button3);
    }

    public GameObject panel;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI messageText;
    public Button[] buttons;
    public TextMeshProUGUI[] buttonTexts;

    private void OnEnable()
    {
        OnPopupCalled += ShowPopup;
    }

    private void OnDisable()
    {
        OnPopupCalled -= ShowPopup;
    }

    void ShowPopup(string title, string message, DynamicButtonInfo button1, DynamicButtonInfo button2, DynamicButtonInfo button3)
    {
        titleText.text = title;
        messageText.text = message;
        // button1 to button3 map to buttons[0] to buttons[2]. A null info throws in SetButton when
        // its show flag is read.
        DynamicButtonInfo[] infos = { button1, button2, button3 };
        for (int i = 0; i < infos.Length; i++)
            SetButton(buttons[i], buttonTexts[i], infos[i]);
        panel.SetActive(true);
    }

    /// <summary>
    /// A click runs the button's action, if any, then hides the panel.
    /// </summary>
    void SetButton(Button button, TextMeshProUGUI label, DynamicButtonInfo info)
    {
        button.gameObject.SetActive(info.show);
        label.text = info.text;
        // Clears the previous popup's handler first; otherwise one click would also run the old
        // action.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            if (info.onClick != null)
                info.onClick();
            panel.SetActive(false);
        });
    }
}
