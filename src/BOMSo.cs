/*
 * An asset holding a package's list of BOM pieces, creatable from the editor's BOM menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New BOM", menuName = "BOM/BOM Package", order = 1)]
public class BOMSo : ScriptableObject
{
    public List<BOMPieceData> bom;
}
