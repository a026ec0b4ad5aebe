/*
 * One checklist row for a single BOM piece, whose found count lives only in the foundQuantity
 * text. Each BOMPieceFound event with a matching piece code raises that count and moves the row to
 * the top of its list. PredictionCheckWithBOM takes a snapshot of the count. A later ResetSession
 * with saveSession false rolls the count back to that snapshot, and in either case the indicator
 * is hidden and finished is recomputed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BOMPrefab : MonoBehaviour
{
    public BOMPieceData _myData;
    public Image pieceImage;
    public TextMeshProUGUI bomQuantity;
    public TextMeshProUGUI foundQuantity;
    public Image detectedIndicator;
    int tempFoundQuantity;
    public bool finished;
    public BOMPieceData myData
    {
        get { return _myData; }
        set
        {
            _myData = value;
            pieceImage.sprite = _myData.pieceImage;
            bomQuantity.text = _myData.quantity.ToString();
            foundQuantity.text = "0";
        }
    }

    private void OnEnable()
    {
        EventManager.BOMPieceFound += CheckMyData;
        EventManager.ResetSession += ResetSession;
        EventManager.PredictionCheckWithBOM += SetTempQuantity;
    }

    private void OnDisable()
    {
        EventManager.BOMPieceFound -= CheckMyData;
        EventManager.ResetSession -= ResetSession;
        EventManager.PredictionCheckWithBOM -= SetTempQuantity;
    }

    void CheckMyData(BOMPieceData value)
    {
        // Both codes are trimmed, and the comparison is case-sensitive.
        if (value.pieceCode.Trim() == _myData.pieceCode.Trim())
        {
            detectedIndicator.gameObject.SetActive(true);
            transform.SetAsFirstSibling();
            foundQuantity.text = (int.Parse(foundQuantity.text) + 1).ToString();
        }
    }

    void SetTempQuantity()
    {
        tempFoundQuantity = int.Parse(foundQuantity.text);
    }

    void ResetSession(bool saveSession)
    {
        if(!saveSession)
            foundQuantity.text = tempFoundQuantity.ToString();

        detectedIndicator.gameObject.SetActive(false);
        CheckQTY();
    }

    void CheckQTY()
    {
        // Compares the two texts as strings, so a quantity of 3 and a found count of 3 give true;
        // finished changes only here, during ResetSession.
        finished = bomQuantity.text == foundQuantity.text;
    }
}
