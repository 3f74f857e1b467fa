/*
 * Mouse event component typed to cells; the game adds one per cell and handles it in doCellClick.
 */
using SelbeRio.Events;

public class CandyCrushMouseEvent : GenericMouseEvent<CandyCrushCell>
{
}
