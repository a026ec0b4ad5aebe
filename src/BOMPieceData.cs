/*
 * One bill-of-materials entry: its piece code, required quantity and picture, serializable so
 * JsonUtility can fill it.
 */
using UnityEngine;

[System.Serializable]
public class BOMPieceData
{
    public string pieceCode;
    public int quantity;
    public Sprite pieceImage;
}
