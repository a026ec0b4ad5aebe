/*
 * A static hub of events that links the detection flow, BOMManager and BOMPrefab rows without
 * direct references between them. Each On… method raises its event only when a handler is
 * attached, so raising an event with no subscribers does nothing. Subscribers attach and detach
 * their own handlers.
 */
using UnityEngine;

public static class EventManager
{
    public delegate void OnBOMPieceEvent(BOMPieceData value);
    public static event OnBOMPieceEvent BOMPieceFound;
    public static void OnBOMPieceFound(BOMPieceData value)
    {
        if (BOMPieceFound != null)
            BOMPieceFound(value);
    }

    public delegate void OnBoolEvent(bool value);
    public static event OnBoolEvent ResetSession;
    /// <summary>
    /// saveSession is passed through unchanged; BOMPrefab rows roll their found count back when it
    /// is false.
    /// </summary>
    public static void OnResetSession(bool saveSession)
    {
        if (ResetSession != null)
            ResetSession(saveSession);
    }

    public delegate void OnEvent();
    public static event OnEvent PredictionCheckWithBOM;
    public static void OnPredictionCheckWithBOM()
    {
        if (PredictionCheckWithBOM != null)
            PredictionCheckWithBOM();
    }

    public static event OnEvent CheckWholeBom;
    public static void OnCheckWholeBom()
    {
        if (CheckWholeBom != null)
            CheckWholeBom();
    }

    public static event OnEvent FinishClicked;
    public static void OnFinishClicked()
    {
        if (FinishClicked != null)
            FinishClicked();
    }
}
