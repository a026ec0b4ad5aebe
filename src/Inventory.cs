/*
 * Scene-wide holder of UI references that other scripts, such as Legend, BOMManager and Helper,
 * reach through the static instance assigned in Awake. It has no behaviour of its own, and its
 * public fields are set from outside. Helper.ChangeImageButtonsPanels swaps currentPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LanlaRex;
using TMPro;

public class Inventory : MonoBehaviour
{
    public static Inventory instance;
    public TMP_InputField instructionsURLInputField;
    /// <summary>
    /// Parent that Helper.DestroyChildren moves discarded children under.
    /// </summary>
    public Transform destroyer;
    public Image imagePlacement;
    public Image imagePlacementParent;
    public RawImage rawImage;

    //Legend

    public GameObject pieceImage;
    public List<Sprite> piecesImages;

    //Detection
    public GameObject detectingPanel;
    public Transform predictionsContent;
    public GameObject bboxPrefab;
    public Toggle toggleAllBBoxes;

    //Instructions
    public ThumbnailsPanel thumbnailsPanel;
    public FileBrowser fileBrowser;
    public FBSettingsSO loadMobile;
    public FBSettingsSO loadPC;

    //PopUps
    public GameObject cameraIsRunningPanel;
    public GameObject photoConfirmationPanel;
    public GameObject detectionPanel;

    public GameObject currentPanel;

    public GameObject choosePackagePanel;

    public TMP_InputField bearerInputfield;

    public Vector2 savedSizeValues;

    /// <summary>
    /// Legend.SetPredictions matches its fileName against each Datum's imageName.
    /// </summary>
    public ThumbnailData referenceImageData;

    private void Awake()
    {
        instance = this;
    }
}
