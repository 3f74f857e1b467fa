/*
 * Binds the generic grid base to candy cells and their array type.
 */
using SelbeRio.GameUtil;
using UnityEngine;

public class CandyCrushGrid : GridRepGenereic<CandyCrushCell, CandyCrushCelltArray>
{
}
