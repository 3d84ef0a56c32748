/*
 * One battle grid cell, linked to its four neighbours, that can mark itself and nearby cells as
 * holding a building.
 */
using UnityEngine;

public class GridObject
{
    public GridObject upObj;

    public GridObject downObj;

    public GridObject leftObj;

    public GridObject rightObj;

    public bool hasBuilding;

    public GridObject()
    {
        upObj = null;
        downObj = null;
        leftObj = null;
        rightObj = null;
        hasBuilding = false;
    }

    /// <summary>
    /// Marks this cell and then spreads. Each count is how many more cells to cover in that
    /// direction; it drops by one per step while the other counts pass on unchanged, which fills a
    /// rectangle. An already marked cell stops the spread, so no cell is visited twice. For
    /// example, up=1 and right=1 marks this cell, the one above, the one to the right and the one
    /// above-right.
    /// </summary>
    public void changeGridState(int up, int down, int left, int right)
    {
        if (hasBuilding == true)
        {
            return;
        }
        hasBuilding = true;
        if (up > 0)
        {
            upObj?.changeGridState(up - 1, down, left, right);
        }
        if (down > 0)
        {
            downObj?.changeGridState(up, down - 1, left, right);
        }
        if (left > 0)
        {
            leftObj?.changeGridState(up, down, left - 1, right);
        }
        if (right > 0)
        {
            rightObj?.changeGridState(up, down, left, right - 1);
        }
    }

}
