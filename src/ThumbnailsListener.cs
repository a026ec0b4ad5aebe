/*
 * Makes the attached Selectable interactable only while the thumbnails panel holds at least one
 * image, and rechecks this on every image list update.
 */
using UnityEngine.UI;
using UnityEngine;

public class ThumbnailsListener : MonoBehaviour
{
    void OnEnable()
    {
        ThumbnailsPanel.OnImageDataUpdated += ToggleSelectable;
    }

    void OnDisable()
    {
        ThumbnailsPanel.OnImageDataUpdated -= ToggleSelectable;
    }

    void ToggleSelectable()
    {
        GetComponent<Selectable>().interactable = Inventory.instance.thumbnailsPanel.imagesData.Count > 0 ? true : false;
    }
}
