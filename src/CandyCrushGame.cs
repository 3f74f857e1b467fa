using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.GameUtil;
using System;
using UnityEngine.Events;
using SelbeRio.Events;
using System.Linq;

public class CandyCrushGame : MonoBehaviour
{

    #region Delegates
    delegate CandyCrushCell CheckDirection(GridPoint position);
    #endregion
    #region Unity Events
    public event UnityAction NoMoreMoves;
    public event UnityAction DoneMove;
    public event UnityAction<int, int> MatchDone;
    #endregion
    #region Declare Editor Variables
    public CandyCrushMainScript mainScript;

    public CandyCrushGrid grid;
    public ICandyGenerator candyGenerator;

    public bool gameEnabled = true;
    #endregion

    #region Declare Cached Variables

    CandyCrushConfig config;
    Vector3 cellSize;

    #endregion

    #region Private Variables
    CandyCrushCell selectedCell;
    
    CheckDirection[] allCheckers;
    CheckDirection[][] groupedChekcers;

    bool isMixing;
    #endregion

    #region Unity Functions

    // Use this for initialization
    void Start()
    {
        //Initialize
        config = CandyCrushConfig.getInstance();
        // Every cell is assumed to share the first cell's collider size; it sets the spawn offset
        // above the top row.
        cellSize = grid[0][0].GetComponent<Collider2D>().bounds.size;

        //populate distance checker arrya
        allCheckers = new CheckDirection[] { grid.getAbove, grid.getBelow, grid.getToLeft, grid.getToRight };

        //Fill Grid if start filled
        if (config.startFilled)
        {
            bool success = false;
            // Regenerates the whole board until no match exists, unless initial matches are
            // allowed.
            while (!success)
            {
                
                foreach (CandyCrushCell cell in grid)
                {
                    
                    CandyCrushElement candy = GameObject.Instantiate(candyGenerator.getElement());
                    cell.AddCandy(candy, false);
                }
                if (config.canHaveIntialMatches)
                {
                    success = true;
                }
                else
                {
                    success = !hasMatchOnBoard();
                    if(!success)
                    {
                        foreach (CandyCrushCell cell in grid)
                        {
                            
                            // Immediate destruction so the next pass does not see the old candies.
                            GameObject.DestroyImmediate(cell.currentCandy.gameObject);
                        }
                    }
                }
            }

        }
        else
        {
            fillFirstRow();
        }
        foreach (CandyCrushCell cell in grid)
        {
            cell.AnimationDone += CellAnimDone;
            cell.gameObject.AddComponent<CandyCrushMouseEvent>().MouseEvent += doCellClick;
        }

    }


    #endregion
    #region Mouse Events

    void doCellClick(CandyCrushCell target, MouseEventType type)
    {

        // Only mouse-down on a settled, movable candy counts, and only while the game is enabled.
        if (type == MouseEventType.MouseDown&&target.isReady && gameEnabled && target.HasCandy && target.currentCandy.movable)
        {
            //If there is no current selection
            if (selectedCell == null)
            {
                //Select the candy
                mainScript.sManager.Play(mainScript.clickFXClip);
                target.currentCandy.Select();
                selectedCell = target;
                return;
            }
            //Deselect the candy if clicked onn the sam cell
            if (selectedCell == target)
            {
                mainScript.sManager.Play(mainScript.clickFXClip);
                selectedCell.currentCandy.UnSelect();
                selectedCell = null;
                return;
            }

            //Make sure target is a neighbor of the selection
            if (Array.IndexOf(grid.getNeighbors(selectedCell.position), target.position) != -1)
            {
                //If one cell doesnt match, then play bad sound, deselect and return. otherwise...

                if (!(wouldBeMatch(target.position, selectedCell.currentCandy.type, selectedCell.position) || wouldBeMatch(selectedCell.position, target.currentCandy.type, target.position)))
                {
                    mainScript.sManager.Play(mainScript.badFXClip);
                    Debug.Log("Wouldnt be a match!");
                    selectedCell.currentCandy.UnSelect();
                    selectedCell = null;
                    return;
                }

                CandyCrushElement holderCandy = selectedCell.currentCandy;
                CandyCrushElement holderCandyB = target.currentCandy;
                // Both cells are emptied before refilling, so each AddCandy tween moves its candy
                // across to the other cell.
                selectedCell.RemoveCandy();
                target.RemoveCandy();
                selectedCell.AddCandy(holderCandyB);
                target.AddCandy(holderCandy);
                selectedCell = null;
                // The swapped candies are unselected after the move; selectedCell is already null.
                holderCandy.UnSelect();
                holderCandyB.UnSelect();

                if(DoneMove !=null)
                {
                    DoneMove();
                }
            }
            else
            {
                mainScript.sManager.Play(mainScript.badFXClip);
                //if a wrong neighbor was selected, then play the bad sound, unselect the old selected cell, then re select the current cell.
                Debug.Log("Not a neighbor!");
                // A non-neighbour click moves the selection to the new cell rather than just
                // cancelling it.
                selectedCell.currentCandy.UnSelect();
                selectedCell = target;
                target.currentCandy.Select();
            }

        }
    }
    #endregion
    #region Event Listeners
    private void CellAnimDone(CandyCrushCell arg0)
    {
        // Each finished fall re-runs the board logic at once instead of waiting for the next
        // frame.
        updateGrid();
    }
    #endregion

    #region Private Functions

    /// <summary>
    /// Fills the first row of the grid with candies
    /// </summary>
    private void fillFirstRow()
    {
        for (int i = 0; i < grid.cols; i++)
        {
            CandyCrushCell target = grid[0][i];
            if (!target.HasCandy)
            {
                Vector3 localPos = target.transform.position;
                // New candies start one cell height above the top row and fall into it.
                localPos.y += cellSize.y;

                CandyCrushElement fillCandy = GameObject.Instantiate(candyGenerator.getElement());
                fillCandy.transform.position = localPos;
                target.AddCandy(fillCandy);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        updateGrid();
    }

    /// <summary>
    /// Do all the processing necessary, add candy to board,
    /// see if the board is valid, match candy, etc.
    /// </summary>
    void updateGrid()
    {
        // No gravity, refill or matching runs during a reshuffle or after the game ends.
        if(isMixing || !gameEnabled)
        {
            return;
        }
        // Gravity runs before refill, so the top row is filled only after candies drop out of it.
        doGravity();
        fillFirstRow();
        checkMatches();
        // Also true while any cell is unsettled or empty, so a reshuffle only starts on a full,
        // still board.
        if(!hasValidMoves())
        {
            if(NoMoreMoves!=null)
            {
                NoMoreMoves();
            }
            if (config.RemixOnNoMoves)
            {
                // Set before the coroutine so the following updates skip all board logic until the
                // reshuffle ends.
                isMixing = true;
                StartCoroutine(Remix());
            }

        }

    }

    IEnumerator Remix()
    {
        bool success = false;
        List<CandyCrushElement> candyList = new List<CandyCrushElement>();
        foreach (CandyCrushCell cell in grid)
        {
            // Assumes every cell is full, which hasValidMoves guarantees here.
            candyList.Add(cell.currentCandy);
            cell.RemoveCandy();
        }
        Randomizer aRand;
        // Redeals the same candies until the board has no ready match (unless allowed) and at
        // least one move.
        while (!success)
        {
            success = true;
            aRand = new Randomizer(candyList, false);
            foreach (CandyCrushCell cell in grid)
            {
                // Placed at once, so the checks below see settled cells.
                cell.AddCandy(candyList[aRand.getRandom()], false);
            }

            if (hasMatchOnBoard()&&!config.canHaveIntialMatches)
            {
                
                success = false;
            }
            if (!hasValidMoves())
            {
                
                success = false;
            }
        }
        // Waits one fall duration before play resumes.
        yield return new WaitForSeconds(config.candyFallSpeed);
        isMixing = false;
    }
    /// <summary>
    /// returns if any match exists at all on board
    /// </summary>
    /// <returns>if any match exists</returns>
    bool hasMatchOnBoard()
    {
        foreach (CandyCrushCell cell in grid)
        {
            // Only ready cells count, so a candy still falling or exploding never counts as a
            // match.
            if (cell.HasCandy&&cell.isReady && getLinked(cell.position, cell.currentCandy.type).Count >= 3)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns if any cell on the board has a valid move
    /// </summary>
    /// <returns>if any potential valid moves exist</returns>
    bool hasValidMoves()
    {

        foreach (CandyCrushCell cell in grid)
        {
            // An unsettled or empty board counts as having moves, so nothing is judged until it is
            // still.
            if(!cell.isReady)
            {
                return true;
            }
            if (!cell.HasCandy)
            {

                return true;
            }
            foreach (CheckDirection checker in allCheckers)
            {


                CandyCrushCell action = checker(cell.position);
                if (action != null)
                {
                    // Asks whether this candy, swapped into the neighbour, would make a line there.
                    if (wouldBeMatch(action.position, cell.currentCandy.type, cell.position))
                    {

                        return true;
                    }
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Returns if all the cells in the list are ready (in place, not animating, etc) (not exploding either)
    /// </summary>
    /// <param name="list">The list of cells</param>
    /// <returns>If every cell in the list is ready</returns>
    bool isAllReady(List<CandyCrushCell> list)
    {
        foreach (CandyCrushCell cell in list)
        {
            if (!cell.isReady)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Finds matches, and calls the destroyfunction on the matched candies
    /// </summary>
    void checkMatches()
    {

        List<CandyCrushCell> linkedHolder = null;
        List<List<CandyCrushCell>> multiple = null;
        List<CandyCrushCell> finalRemoveList = null;

        bool finalRemover = false;
        bool success = false;
        List<CandyCrushCell> localReturn;
        foreach (CandyCrushCell candyCell in grid)
        {
            if (candyCell.HasCandy)
            {
                localReturn = getLinked(candyCell.position, candyCell.currentCandy.type);
                // Overlapping groups are added once for each of their cells; duplicates are
                // accepted here.
                if (localReturn.Count >= 3)
                {
                    if (!success)
                    {
                        success = true;
                        linkedHolder = new List<CandyCrushCell>();
                        multiple = new List<List<CandyCrushCell>>();
                    }
                    linkedHolder.AddRange(localReturn);
                    multiple.Add(localReturn);
                }
            }
        }

        if (success)
        {
            foreach (List<CandyCrushCell> list in multiple)
            {

                // A group is removed only if every cell in it is settled; the rest wait for a
                // later update.
                if (isAllReady(list))
                {
                    if (!finalRemover)
                    {
                        finalRemover = true;
                        finalRemoveList = new List<CandyCrushCell>();
                    }

                    finalRemoveList.AddRange(list);
                }
            }
        }



        if (finalRemover)
        {
            List<CandyCrushElement> matchedCandy = new List<CandyCrushElement>();
            //Sounds
            mainScript.sManager.Play(mainScript.goodFXClip);
            
            // Overlapping groups hold the same cells, so each cell is taken once.
            foreach (CandyCrushCell candyCell in finalRemoveList.Distinct())
            {
                if (candyCell == selectedCell)
                {
                    selectedCell = null;
                }
                // Candies are counted once each, so MatchDone reports distinct candies per type
                // even though groups overlap.
                if (!matchedCandy.Contains(candyCell.currentCandy))
                {
                    matchedCandy.Add(candyCell.currentCandy);
                }
                mainScript.UpdateBar(candyCell.currentCandy.type);
                candyCell.currentCandy.UnSelect();
                // The candy destroys itself after its explosion; until then its cell still holds
                // it and is not ready.
                candyCell.currentCandy.ExplosionDone += Candy_ExplosionDone;
                candyCell.currentCandy.Explode();
                
            }
            Dictionary<int, int> multipleMatches = new Dictionary<int, int>();
            foreach (CandyCrushElement candyMatch in matchedCandy)
            {
                if (multipleMatches.ContainsKey(candyMatch.type))
                {
                    multipleMatches[candyMatch.type]++;
                }
                else
                {
                    multipleMatches.Add(candyMatch.type, 1);
                }
            }

            foreach(int tCandy in multipleMatches.Keys)
            {
                if(MatchDone!=null)
                {
                    MatchDone(tCandy, multipleMatches[tCandy]);
                }
            }


        }
    }

    private void Candy_ExplosionDone(CandyCrushElement target)
    {
        Destroy(target.gameObject);
    }

    /// <summary>
    /// Move all candy down if there is nothing below it.
    /// </summary>
    void doGravity()
    {
        // One pass moves each candy down by at most one cell; later updates continue the fall.
        foreach (CandyCrushCell candyCell in grid)
        {
            //Make sure it has a candy, is ready, and actually has a below cell
            if (candyCell.HasCandy && candyCell.isReady && grid.hasBelow(candyCell.position))
            {
                //If the below cell doesnt have candy, move this cell's candy to that cell.
                if (!grid.getBelow(candyCell.position).HasCandy)
                {
                    grid.getBelow(candyCell.position).AddCandy(candyCell.currentCandy);
                    candyCell.RemoveCandy();
                    if(candyCell == selectedCell)
                    {
                        selectedCell = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks if there would be a match if there was a specific candy type inserted into a position.
    /// </summary>
    /// <param name="position">Position to insert candy into</param>
    /// <param name="candyType">The candy type</param>
    /// <param name="ignorePosition">An optional override so that the position where the candy is temporarily being held can be ignored</param>
    /// <returns>Whether or not a match would be made</returns>
    bool wouldBeMatch(GridPoint position, int candyType, GridPoint ignorePosition)
    {
        List<CandyCrushCell> linked = getLinked(position, candyType);
        CandyCrushCell ignoreCandy = grid.getChild(ignorePosition);
        // The swap source is dropped so the candy being moved is not counted in its own line.
        linked.Remove(ignoreCandy);
        if (linked.Count >= 3)
        {
            bool success = true;
            // Checks only the second and third linked cells for readiness.
            for (int i = 1; i <= 2; i++)
            {
                if (!linked[i].isReady)
                {
                    success = false;
                    break;
                }
            }
            if (success)
            {
                return true;
            }
        }
        else
        {
            // Covers the case of a candy landing between two same-type candies on either axis,
            // such as B A B becoming B B B.
            CheckDirection[][] grouping = new CheckDirection[][] { new CheckDirection[] { grid.getAbove, grid.getBelow } ,new CheckDirection[]{ grid.getToLeft, grid.getToRight } };

            foreach (CheckDirection[] innerC in grouping)
            {
                CandyCrushCell actionA = innerC[0](position);
                CandyCrushCell actionB = innerC[1](position);
                if (actionA != null && actionB != null && actionA.HasCandy && actionB.HasCandy && actionA.position != ignorePosition && actionB.position != ignorePosition && actionA.isReady && actionB.isReady && actionA.currentCandy.type == candyType && actionB.currentCandy.type == candyType)
                {
                    
                    return true;

                }
            }
        }
        return false;
    }



    /// <summary>
    /// Gets all the linked candies of a certain type at a certain cell
    /// </summary>
    /// <param name="position">The cell to start at</param>
    /// <param name="candyType">The candy type to look out for</param>
    /// <returns>All linked cells of the specified candy</returns>
    List<CandyCrushCell> getLinked(GridPoint position, int candyType)
    {
        List<CandyCrushCell> allCells = new List<CandyCrushCell>(); //Holds all of the cells
        List<CandyCrushCell> touchedList = new List<CandyCrushCell>(); //holds all the cells that we stopped by
        List<CandyCrushCell> allreturnCell = new List<CandyCrushCell>();
        allCells.Add(grid.getChild(position));


        List<CandyCrushCell> returnCell;
        bool doSearch = false;
        while (!doSearch)
        {
            allreturnCell.Clear();
            doSearch = true;
            foreach (CandyCrushCell cell in allCells)
            {
                // Only one new cell is expanded per pass, after which the loop starts over on the
                // grown list.
                if (doSearch&&!touchedList.Contains(cell))
                {
                    touchedList.Add(cell);
                    doSearch = false;
                    foreach (CheckDirection checker in allCheckers)
                    {
                        returnCell = fillLinkedInDirection(cell.position, candyType, checker);
                        if (returnCell.Count >= 2)
                        {
                            allreturnCell.AddRange(returnCell);
                        }
                    }
                }
            }

            foreach (CandyCrushCell cell in allreturnCell)
            {
                if (!allCells.Contains(cell))
                {
                    allCells.Add(cell);
                }
            }
        }

        return allCells;
    }
    /// <summary>
    /// Fills the linked cells in a given direction using recursion
    /// </summary>
    /// <param name="position">The origin position</param>
    /// <param name="candyType">The candy type to look out for</param>
    /// <param name="checker">A method that points in a specific direction</param>
    /// <param name="prevList">The recursively sent list</param>
    /// <returns>All the cells with the specified candy in a given direction</returns>
    List<CandyCrushCell> fillLinkedInDirection(GridPoint position, int candyType, CheckDirection checker, List<CandyCrushCell> prevList = null)
    {
        List<CandyCrushCell> returnList = prevList == null ? new List<CandyCrushCell>() : prevList;
        List<CandyCrushCell> cellsToCheck = new List<CandyCrushCell>();
        CandyCrushCell tCell = checker(position);
        if (tCell != null && tCell.HasCandy && tCell.currentCandy.type == candyType && !returnList.Contains(tCell))
        {
            cellsToCheck.Add(tCell);
            returnList.Add(tCell);
        }

        foreach (CandyCrushCell cell in cellsToCheck)
        {
            fillLinkedInDirection(cell.position, candyType, checker, returnList);
        }
        return returnList;
    }


    #endregion
}
