using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A legend row for one prediction.
/// </summary>
public class PredictionUIPrefab : MonoBehaviour
{
    public Prediction _prediction;
    public PredictionRectPrefab predictionRectPrefab;
    public TextMeshProUGUI nameText;
    public Toggle bBoxToggle;
    public GameObject selectedHighlight;

    public Prediction prediction
    {
        get { return _prediction; }
        set
        {
            _prediction = value;
            nameText.text = _prediction.GetName();
        }
    }

    private void OnEnable()
    {
        EventManager.PredictionCheckWithBOM += ReportPiece;
    }

    private void OnDisable()
    {
        EventManager.PredictionCheckWithBOM -= ReportPiece;
    }

    /// <summary>
    /// Rows made after the BOM was chosen hear the check after the BOM rows took their snapshot,
    /// so ResetSession(false) rolls the count back.
    /// </summary>
    void ReportPiece()
    {
        EventManager.OnBOMPieceFound(new BOMPieceData { pieceCode = _prediction.GetName() });
    }

    /// <summary>
    /// Target of bBoxToggle's change: shows or hides the linked box.
    /// </summary>
    public void ToggleBBox(bool value)
    {
        if (predictionRectPrefab)
            predictionRectPrefab.gameObject.SetActive(value);
    }

    public void ToggleSelected(bool value)
    {
        selectedHighlight.SetActive(value);
        LegendPilot.instance.ShowImage(_prediction.GetName(), value);
    }

    public void OnClicked()
    {
        LegendPilot.instance.selectedUIPrediction = this;
    }
}
