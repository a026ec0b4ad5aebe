/*
 * Builds the whole scene and its prefabs in code, then answers the few scene-level actions that
 * the host drives. The constructor wires each behaviour's references and UI listeners while the
 * root is inactive, so no behaviour wakes half-wired. Activating the root at the end sends Awake
 * and OnEnable, then Start, to everything under it. Prefabs sit under a separate inactive holder,
 * so their behaviours never wake or subscribe to static events. ChoosePackage and OpenCamera add
 * to the live scene afterwards. Dispose deactivates the root so its behaviours get OnDisable.
 */
using System.Collections.Generic;
using System.Reflection;
using LanlaRex;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the start: builds in code what the Unity scene and its prefabs would hold,
/// under one inactive root, wires references and UI events as the inspector would, then activates
/// the root so Awake, OnEnable and Start run. Prefabs live under an inactive holder of their own.
/// </summary>
public class Scene : System.IDisposable
{
    public GameObject root;
    public Inventory inventory;
    public LegendPilot legend;
    public BOMManager bomManager;
    public ThumbnailsPanel thumbnails;
    public Button deleteButton;
    public DynamicPopupWindow popup;
    public ManagerPilot pilot;
    public FBEventListener imageListener;
    public FBEventListener debugListener;

    public Scene()
    {
        // Kept inactive until the end of the constructor, so components added under it are not
        // woken before their fields are set.
        root = new GameObject("Scene");
        root.SetActive(false);
        // Not parented to root, so activating the scene leaves the prefabs asleep.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        inventory = Add<Inventory>(root.transform, "Inventory");
        inventory.destroyer = Child(root.transform, "Destroyer").transform;
        inventory.destroyer.gameObject.SetActive(false);
        inventory.rawImage = Add<RawImage>(root.transform, "Photo");
        // PredictionRectPrefab scales boxes by their parent's sizeDelta, so this 800x600 sets the
        // coordinate space the boxes are placed in.
        inventory.rawImage.rectTransform.sizeDelta = new Vector2(800, 600);
        inventory.rawImage.gameObject.AddComponent<AspectRatioFitter>();
        inventory.pieceImage = Child(root.transform, "PieceImage");
        Add<Image>(inventory.pieceImage.transform, "Picture");
        inventory.pieceImage.SetActive(false);
        inventory.piecesImages = new List<Sprite>();
        inventory.choosePackagePanel = Child(root.transform, "ChoosePackage");

        legend = Add<LegendPilot>(root.transform, "Legend");
        legend.myLayoutElement = legend.gameObject.AddComponent<LayoutElement>();
        legend.myLayoutElement.minWidth = 500;
        legend.toggleArrowIcon = (RectTransform)Child(legend.transform, "Arrow").transform;
        legend.detectionModelDropdown = Add<TMP_Dropdown>(legend.transform, "Models");
        legend.detectionModelDropdown.onValueChanged.AddListener(legend.SetPredictions);
        inventory.predictionsContent = Child(legend.transform, "Predictions").transform;
        inventory.toggleAllBBoxes = Add<Toggle>(legend.transform, "ShowAllBoxes");
        // Set before the listener is added, so setting the starting state cannot call
        // ToggleAllBBoxes.
        inventory.toggleAllBBoxes.isOn = true;
        inventory.toggleAllBBoxes.onValueChanged.AddListener(legend.ToggleAllBBoxes);

        PredictionUIPrefab row = Add<PredictionUIPrefab>(prefabs, "PredictionRow");
        row.bBoxToggle = row.gameObject.AddComponent<Toggle>();
        // Rows start with their box shown. As above, isOn is set before ToggleBBox is attached.
        row.bBoxToggle.isOn = true;
        row.bBoxToggle.onValueChanged.AddListener(row.ToggleBBox);
        row.nameText = Add<TextMeshProUGUI>(row.transform, "Name");
        row.selectedHighlight = Highlight(row.transform);
        legend.predictionPrefab = row.gameObject;

        PredictionRectPrefab box = Add<PredictionRectPrefab>(prefabs, "BBox");
        box.selectedHighlight = Highlight(box.transform);
        inventory.bboxPrefab = box.gameObject;

        // The same component serves as both the scene's thumbnails and the inventory's
        // thumbnailsPanel.
        thumbnails = inventory.thumbnailsPanel = Add<ThumbnailsPanel>(root.transform, "Thumbnails");
        thumbnails.content = Add<ToggleGroup>(thumbnails.transform, "Content").transform;
        Thumbnail thumbnail = Add<Thumbnail>(prefabs, "Thumbnail");
        thumbnail.myToggle = thumbnail.gameObject.AddComponent<Toggle>();
        thumbnail.myToggle.onValueChanged.AddListener(thumbnail.OnThumbnailClicked);
        thumbnail.myPreview = Add<Image>(thumbnail.transform, "Preview");
        thumbnails.thumbnailPrefab = thumbnail.gameObject;
        deleteButton = Add<Button>(thumbnails.transform, "Delete");
        // The delete button starts disabled, and PrintScreen reports it as "not interactable".
        deleteButton.interactable = false;
        deleteButton.gameObject.AddComponent<ThumbnailsListener>();

        inventory.fileBrowser = Add<FileBrowser>(root.transform, "FileBrowser");
        // A single event is shared by the PC and Mobile settings and by both listeners, so a path
        // from either platform reaches both Manager and DebugManager.
        FBEvent pathEvent = ScriptableObject.CreateInstance<FBEvent>();
        inventory.loadPC = Settings(FileBrowserPlatform.PC, pathEvent);
        inventory.loadMobile = Settings(FileBrowserPlatform.Mobile, pathEvent);
        imageListener = Listener(pathEvent, Add<Manager>(root.transform, "Manager").LoadImageFromDevice);
        debugListener = Listener(pathEvent, Add<DebugManager>(root.transform, "DebugManager").SaveIt);

        pilot = Add<ManagerPilot>(root.transform, "ManagerPilot");
        inventory.bearerInputfield = Add<TMP_InputField>(root.transform, "Bearer");
        inventory.bearerInputfield.onEndEdit.AddListener(text => pilot.SaveBearer());

        bomManager = Add<BOMManager>(root.transform, "BOM");
        bomManager.bomContent = Child(bomManager.transform, "Content").transform;
        BOMPrefab bomRow = Add<BOMPrefab>(prefabs, "BOMRow");
        bomRow.pieceImage = Add<Image>(bomRow.transform, "Picture");
        bomRow.bomQuantity = Add<TextMeshProUGUI>(bomRow.transform, "Quantity");
        bomRow.foundQuantity = Add<TextMeshProUGUI>(bomRow.transform, "Found");
        bomRow.detectedIndicator = Add<Image>(bomRow.transform, "Detected");
        bomRow.detectedIndicator.gameObject.SetActive(false);
        bomManager.bomPrefab = bomRow.gameObject;

        popup = Add<DynamicPopupWindow>(root.transform, "Popup");
        popup.panel = Child(popup.transform, "Panel");
        popup.titleText = Add<TextMeshProUGUI>(popup.panel.transform, "Title");
        popup.messageText = Add<TextMeshProUGUI>(popup.panel.transform, "Message");
        popup.buttons = new Button[3];
        popup.buttonTexts = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            popup.buttons[i] = Add<Button>(popup.panel.transform, "Button" + (i + 1));
            popup.buttonTexts[i] = Add<TextMeshProUGUI>(popup.buttons[i].transform, "Label");
        }
        popup.panel.SetActive(false);

        // Last step: waking now lets every behaviour's Awake and OnEnable see fully wired
        // references.
        root.SetActive(true);
    }

    /// <summary>
    /// The package panel's choice: a BOM asset read from JSON, with a blank sprite for each piece,
    /// which are also the legend's piece pictures.
    /// </summary>
    public void ChoosePackage(string json)
    {
        // JsonUtility fills the bom list. JSON without a "bom" entry leaves it null, and the
        // foreach then throws NullReferenceException.
        BOMSo package = ScriptableObject.CreateInstance<BOMSo>();
        JsonUtility.FromJsonOverwrite(json, package);
        // Cleared first, so choosing a second package replaces the legend's pictures rather than
        // appending to them.
        inventory.piecesImages.Clear();
        foreach (BOMPieceData piece in package.bom)
        {
            // Each piece gets a blank 1x1 sprite named after its code, so a picture can be told
            // apart by name.
            piece.pieceImage = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            piece.pieceImage.name = piece.pieceCode;
            inventory.piecesImages.Add(piece.pieceImage);
        }
        bomManager.SetBomPackage(package);
    }

    /// <summary>
    /// Opens the webcam view: GetCam starts, then one frame's Update runs.
    /// </summary>
    public GetCam OpenCamera()
    {
        GameObject view = Child(root.transform, "WebCam");
        // Inactive while GetCam is added, so its Awake, OnEnable and Start run only after display
        // and fit are set. Each call adds another WebCam child.
        view.SetActive(false);
        GetCam getCam = view.AddComponent<GetCam>();
        getCam.display = view.AddComponent<RawImage>();
        getCam.fit = view.AddComponent<AspectRatioFitter>();
        view.SetActive(true);
        // Update is called by hand because nothing else drives frames here.
        getCam.Update();
        return getCam;
    }

    /// <summary>
    /// Deactivates the scene, so its behaviours leave the static events.
    /// </summary>
    public void Dispose()
    {
        root.SetActive(false);
    }

    /// <summary>
    /// Builds one listener on the shared event, whose response forwards the path to the given
    /// method.
    /// </summary>
    FBEventListener Listener(FBEvent pathEvent, UnityAction<string> response)
    {
        FBEventListener listener = Add<FBEventListener>(root.transform, "FBEventListener");
        listener.fileBrowserEvent = pathEvent;
        listener.response = new ResponseEvent();
        listener.response.AddListener(response);
        return listener;
    }

    static FBSettingsSO Settings(FileBrowserPlatform platform, FBEvent pathEvent)
    {
        FBSettingsSO settings = ScriptableObject.CreateInstance<FBSettingsSO>();
        settings.platformSelected = platform;
        settings.openOptions = FileBrowserOpenOptions.Load;
        settings.fileExtensions = new List<string> { "png", "jpg" };
        // myEvent is non-public and can only be set by reflection. If the field is renamed,
        // GetField returns null and SetValue throws NullReferenceException.
        typeof(FBSettingsSO).GetField("myEvent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, pathEvent);
        return settings;
    }

    static GameObject Highlight(Transform parent)
    {
        // Highlights start hidden; selection turns them on.
        GameObject highlight = Child(parent, "Highlight");
        highlight.SetActive(false);
        return highlight;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        return child;
    }

    /// <summary>
    /// The new object is parented before the component is added. Under an active parent the
    /// component wakes at once; under root during construction it waits for root.SetActive(true).
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }
}
