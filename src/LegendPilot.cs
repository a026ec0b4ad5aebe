/*
 * Fills a legend panel with detection predictions for the current reference image and draws each
 * one as a bounding box over that image. Assigning piecesDataset sorts each datum's predictions,
 * rebuilds the model dropdown, then calls SetPredictions for the dropdown's current index, which
 * needs the Inventory reference set in Start. The two selection properties unselect the previous
 * item before selecting a new one, and picking the current item again clears it. ToggleLegend
 * changes the image's aspect mode, the panel width and the arrow icon together.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LegendPilot : MonoBehaviour
{
    public static LegendPilot instance;
    public JSONData _piecesDataset;
    public TMP_Dropdown detectionModelDropdown;

    public GameObject predictionPrefab;

    public bool isShown = true;
    public LayoutElement myLayoutElement;
    public RectTransform toggleArrowIcon;

    public PredictionRectPrefab _selectedRectPrediction;
    public PredictionUIPrefab _selectedUIPrediction;

    public JSONData piecesDataset 
    { 
        get
        {
            return _piecesDataset;
        }
        set
        {
            // Sorts ascending by confidence, so entries are created lowest first: confidences 0.9
            // and 0.4 become 0.4 then 0.9.
            foreach (Datum d in value.data)
            {
                d.predictions.Sort(delegate (Prediction x, Prediction y) 
                {
                    return x.confidence.CompareTo(y.confidence);
                });
            }
            _piecesDataset = value;
            // The options must be rebuilt first, because SetPredictions uses the dropdown value as
            // an index into models.
            SetDropdownOptions();
            SetPredictions(detectionModelDropdown.value);
        } 
    }
    public PredictionRectPrefab selectedRectPrediction 
    {
        get
        {
            return _selectedRectPrediction;
        }
        set
        {
            //reset old selected as unselected
            if (_selectedRectPrediction)
                _selectedRectPrediction.ToggleSelected(false);
            // Assigning the item that is already selected acts as a toggle and leaves nothing
            // selected.
            if (_selectedRectPrediction == value)
            {
                _selectedRectPrediction.ToggleSelected(false);
                _selectedRectPrediction = null;
                return;
            }
            _selectedRectPrediction = value;
            _selectedRectPrediction.ToggleSelected(true);
        }
    }
    public PredictionUIPrefab selectedUIPrediction 
    {
        get
        {
            return _selectedUIPrediction;
        }
        set
        {
            //reset old selected as unselected
            if (_selectedUIPrediction)
                _selectedUIPrediction.ToggleSelected(false);
            // Same toggle rule as the rect selection, applied to the list entries.
            if (_selectedUIPrediction == value)
            {
                _selectedUIPrediction.ToggleSelected(false);
                _selectedUIPrediction = null;
                return;
            }
            _selectedUIPrediction = value;
            _selectedUIPrediction.ToggleSelected(true);
        }
    }

    Inventory inv;

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        inv = Inventory.instance;
    }

    public void ShowImage(string pieceName, bool show)
    {
        if (show)
        {
            inv.pieceImage.SetActive(true);
            // Matches sprite names case-insensitively; List.Find returns null when no name
            // matches, so the image then shows no sprite.
            inv.pieceImage.transform.GetChild(0).GetComponent<Image>().sprite = inv.piecesImages.Find(x => x.name.ToUpper() == pieceName.ToUpper());
        }
        else
            inv.pieceImage.SetActive(false);
    }

    void SetDropdownOptions()
    {
        detectionModelDropdown.ClearOptions();
        List<string> modelNames = new List<string>();
        foreach (Model m in piecesDataset.models)
        {
            modelNames.Add(m.name);
        }
        detectionModelDropdown.AddOptions(modelNames);
    }

    public void SetPredictions(int value)
    {
        string refImageName = inv.referenceImageData.fileName;
        // The dropdown index lines up with models because the options were added in the same
        // order.
        string modelKey = piecesDataset.models[value].key;
        // With no data, the existing boxes and list entries are left in place.
        if (piecesDataset.data.Count > 0)
        {
            //clear all
            Helper.DestroyChildren(inv.rawImage.transform);
            Helper.DestroyChildren(inv.predictionsContent.transform);

            Vector2 imageSize = inv.rawImage.rectTransform.sizeDelta;

            //find prediction list
            Datum d = null;
            foreach (Datum dat in piecesDataset.data)
            {
                // Surrounding whitespace is ignored, and with no break the last datum matching
                // both image name and model key wins.
                if (dat.imageName.Trim() == refImageName.Trim() && dat.modelKey.Trim() == modelKey.Trim())
                {
                    d = dat;
                }
            }
            if (d != null)
            {
                foreach (Prediction pred in d.predictions)
                {
                    PredictionRectPrefab newRect = Instantiate(inv.bboxPrefab, inv.rawImage.transform.position, Quaternion.identity, inv.rawImage.transform).GetComponent<PredictionRectPrefab>();
                    newRect.prediction = pred;
                    PredictionUIPrefab newUI = Instantiate(predictionPrefab, inv.predictionsContent).GetComponent<PredictionUIPrefab>();
                    //assign items bi-directionally
                    newUI.predictionRectPrefab = newRect;
                    newRect.predictionUIPrefab = newUI;

                    newUI.prediction = pred;
                }
                // Raised only when a matching datum was found.
                EventManager.OnPredictionCheckWithBOM();
            }
        }
    }

    public void ToggleLegend()
    {
        // isShown is read before it flips: hiding the legend sets width 0 and lets height drive
        // the image width, and showing it restores width 500.
        inv.rawImage.GetComponent<AspectRatioFitter>().aspectMode = isShown ? AspectRatioFitter.AspectMode.HeightControlsWidth : AspectRatioFitter.AspectMode.WidthControlsHeight;
        GetComponent<LayoutElement>().minWidth = isShown ? 0 : 500;
        inv.pieceImage.SetActive(false);
        toggleArrowIcon.localScale = new Vector3(isShown ? 1 : -1, 1, 1);
        isShown = !isShown;
        
    }

    public void ToggleAllBBoxes(bool value)
    {
        // Every child of predictionsContent is expected to carry both a PredictionUIPrefab and a
        // Toggle.
        foreach(Transform t in inv.predictionsContent)
        {
            t.GetComponent<PredictionUIPrefab>().bBoxToggle.isOn = value;
            t.GetComponent<Toggle>().isOn = value;
        }
    }
}
