/*
 * Shows detection results for the reference image. Assigning piecesDataset fills the model
 * dropdown with model names and at once draws predictions for the selected model. SetPredictions
 * finds the Datum whose trimmed imageName and modelKey match the reference file and the chosen
 * model, and clears old boxes and rows. It then creates one box under imagePlacement and one list
 * row for each prediction.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Legend : MonoBehaviour
{
    public static Legend instance;
    public JSONData _piecesDataset;
    /// <summary>
    /// Options are rebuilt before SetPredictions reads models[value], and because they are added in
    /// model order, a dropdown index equals a models index.
    /// </summary>
    public JSONData piecesDataset
    {
        get { return _piecesDataset; }
        set
        {
            _piecesDataset = value;
            SetDropdownOptions();
            // Needs inv, which is set only in Start, so an assignment before Start has run fails.
            SetPredictions(detectionModelDropdown.value);
        }
    }
    public TMP_Dropdown detectionModelDropdown;
    public Transform predictionsContent;
    public GameObject predictionPrefab;
    public LayoutElement myLayoutElement;
    public bool isShown=true;
    public RectTransform toggleArrowIcon;
    Inventory inv;
    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs after every Awake, so Inventory.instance is set by now.
        inv = Inventory.instance;
    }

    public void ShowImage(string pieceName, bool show)
    {
        if (show)
        {
            inv.pieceImage.SetActive(true);

            // Matches sprite names case-insensitively; with no match the image gets a null sprite.
            Sprite mySprite = inv.piecesImages.Find(x => x.name.ToUpper() == pieceName.ToUpper());
            inv.pieceImage.transform.GetChild(0).GetComponent<Image>().sprite = mySprite;
        }
        else
        {
            inv.pieceImage.SetActive(false);
        }
    }
    void SetDropdownOptions()
    {
        detectionModelDropdown.ClearOptions();
        //Fill dropdown options list
        List<string> m = new List<string>();
        foreach (Model ml in piecesDataset.models)
        {
            m.Add(ml.name);
        }
        detectionModelDropdown.AddOptions(m);
    }

    public void SetPredictions(int value)
    {
        string imageName = inv.referenceImageData.fileName;
        string modelKey = piecesDataset.models[value].key;

        // With an empty data list nothing is cleared and earlier boxes stay.
        if(piecesDataset.data.Count > 0)
        {
            Helper.DestroyChildren(inv.imagePlacement.transform);
            Helper.DestroyChildren(predictionsContent.transform);

            Datum datum = null;

            // The loop does not stop at a match, so the last matching Datum wins; when none
            // matches, old boxes are already cleared and nothing is drawn.
            foreach (Datum d in piecesDataset.data)
            {
                if (d.imageName.Trim() == imageName.Trim()
                    && d.modelKey.Trim() == modelKey.Trim())
                    datum = d;
            }

            if(datum!=null)
            {
                foreach (Prediction prediction in datum.predictions)
                {
                    Debug.Log("dsfads flkhads kjfhadsl");
                    GameObject bbox = Instantiate(inv.bboxPrefab, inv.imagePlacement.transform.position, Quaternion.identity, inv.imagePlacement.transform);
                    bbox.GetComponent<PredictionRectPrefab>().prediction = prediction;

                    GameObject pred = Instantiate(predictionPrefab, predictionsContent);
                    pred.GetComponent<PredictionUIPrefab>().prediction = prediction;
                }
            }
        }
    }

    public void ToggleLegend()
    {
        // isShown is read before it flips: hiding sets HeightControlsWidth, minWidth 0 and arrow
        // scale 1, while showing reverses all three with minWidth 500.
        inv.imagePlacement.GetComponent<AspectRatioFitter>().aspectMode = isShown ? AspectRatioFitter.AspectMode.HeightControlsWidth : AspectRatioFitter.AspectMode.WidthControlsHeight;
        GetComponent<LayoutElement>().minWidth = isShown ? 0 : 500;
        inv.pieceImage.SetActive(false);
        toggleArrowIcon.localScale = new Vector3(isShown ? 1 : -1, 1, 1);

        isShown = !isShown;
    }

    public void ToggleAllBBoxes(bool value)
    {
        foreach (Transform t in predictionsContent) {
            // Every child of predictionsContent must carry both PredictionUIPrefab and Toggle;
            // changing isOn fires each toggle's change listeners.
            t.GetComponent<PredictionUIPrefab>().bBoxToggle.isOn = value;
            t.GetComponent<Toggle>().isOn = value;
        }
    }
}
