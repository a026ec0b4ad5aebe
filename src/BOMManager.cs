/*
 * Builds a bill-of-materials checklist in the UI and reports whether every listed piece has been
 * found. SetBomPackage hides the package chooser and stores the chosen BOMSo. LoadBOM then creates
 * one BOMPrefab row under bomContent for each BOMPieceData. The two event handlers walk those rows
 * and read each row's finished flag. CheckWholeBom shows a popup only when all rows are finished,
 * while Finish always shows a passed-or-failed popup whose first button reloads scene 0.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BOMManager : MonoBehaviour
{
    public static BOMManager instance;
    public BOMSo bomSelected;
    public Transform bomContent;
    public GameObject bomPrefab;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        EventManager.CheckWholeBom += CheckWholeBom;
        EventManager.FinishClicked += Finish;
    }

    private void OnDisable()
    {
        EventManager.CheckWholeBom -= CheckWholeBom;
        EventManager.FinishClicked -= Finish;
    }

    public void SetBomPackage(BOMSo bom)
    {
        Inventory.instance.choosePackagePanel.SetActive(false);
        bomSelected = bom;
        LoadBOM();
    }

    public void LoadBOM()
    {
        foreach (BOMPieceData piece in bomSelected.bom)
        {
            GameObject go = Instantiate(bomPrefab, bomContent);
            // Assigning myData runs BOMPrefab's setter, which fills the row's image and required
            // quantity and resets its found count to "0".
            go.GetComponent<BOMPrefab>().myData = piece;
        }
    }

    void CheckWholeBom()
    {
        bool finished = true;

        // Every child of bomContent is expected to carry a BOMPrefab component.
        foreach (Transform prefab in bomContent)
        {
            if (!prefab.GetComponent<BOMPrefab>().finished)
            {
                finished = false;
                break;
            }
        }

        // With no rows under bomContent the flag stays true, so the completion popup still
        // appears.
        if (finished)
            DynamicPopupWindow.Raise_OnPopupCalled("Session", "QA Session finished. BOM is complete and passed!", 
                new DynamicButtonInfo(true, "Done", ManagerPilot.instance.OnHomeClicked),
                new DynamicButtonInfo(false), 
                new DynamicButtonInfo(true, "Cancel"));
    }

    void Finish()
    {
        bool finished = true;

        foreach (Transform prefab in bomContent)
        {
            if (!prefab.GetComponent<BOMPrefab>().finished)
            {
                finished = false;
                break;
            }
        }
        DynamicPopupWindow.Raise_OnPopupCalled("BOM Status", $"BOM check {(finished ? "passed" : "failed")}", 
            new DynamicButtonInfo(true, "New chek", RestartScene),
            new DynamicButtonInfo(false),
            new DynamicButtonInfo(true, "Cancel"));
    }

    void RestartScene()
    {
        SceneManager.LoadScene(0);
    }
}
