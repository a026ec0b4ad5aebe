using UnityEngine;

/// <summary>
/// A detection box over the photo. The prefab is anchored at its parent's top-left corner and
/// pivoted at its centre.
/// </summary>
public class PredictionRectPrefab : MonoBehaviour
{
    public Prediction _prediction;
    public PredictionUIPrefab predictionUIPrefab;
    public GameObject selectedHighlight;

    /// <summary>
    /// Setting this places and sizes the box from the prediction, scaled to the photo it lies on.
    /// </summary>
    public Prediction prediction
    {
        get { return _prediction; }
        set
        {
            _prediction = value;
            RectTransform rectTransform = (RectTransform)transform;
            Rect r = _prediction.GetRect(((RectTransform)transform.parent).sizeDelta);
            rectTransform.anchoredPosition = new Vector2(r.x, -r.y);
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public void ToggleSelected(bool value)
    {
        selectedHighlight.SetActive(value);
    }

    /// <summary>
    /// Selects this box, and its legend row where one is linked.
    /// </summary>
    public void OnClicked()
    {
        LegendPilot.instance.selectedRectPrediction = this;
        if (predictionUIPrefab)
            LegendPilot.instance.selectedUIPrediction = predictionUIPrefab;
    }
}
