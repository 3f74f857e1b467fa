/*
 * Serializable MultiDimensionalArray of cells; the size goes straight to the base constructor.
 */
using UnityEngine;
using SelbeRio.Common;

[System.Serializable]
public class CandyCrushCelltArray : MultiDimensionalArray<CandyCrushCell>
{
    public CandyCrushCelltArray(int size) : base(size) { }
}
