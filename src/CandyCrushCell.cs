/*
 * Holds at most one candy per grid square. It reparents the candy to the cell and, when animated,
 * tweens it to the cell's centre and raises AnimationDone once it lands. The game reads isReady to
 * skip cells whose candy is still moving or exploding, and it listens to AnimationDone to run
 * another grid update. In the editor, the cell asks its parent grid for its GridPoint at Start if
 * none is set, and again whenever ReCalcPosition is ticked.
 */
using SelbeRio.GameUtil;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Runs Start and Update in the editor too, so ReCalcPosition works without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class CandyCrushCell : MonoBehaviour
{

    #region ActionEvents

    public event UnityAction<CandyCrushCell> AnimationDone;

    #endregion

    #region Public Variables

    public GridPoint position;
    /// <summary>
    /// Works as an editor toggle: Update clears it and recomputes the position once.
    /// </summary>
    public bool ReCalcPosition;
    public CandyCrushElement currentCandy;
    #endregion

    #region Getters and Setters

    public bool HasCandy
    {
        get
        {
            return currentCandy != null;
        }
    }
    public bool isReady
    {
        get
        {
            if (!HasCandy)
            {
                return true;
            }
            if(currentCandy.isExploding)
            {
                return false;
            }
            // A candy still tweening toward the centre has a nonzero local position, so the cell
            // is not ready until the move lands exactly on zero.
            return currentCandy.transform.localPosition == Vector3.zero;
        }
    }

    #endregion

    #region Unity Functions

    void Start()
    {
        if (Application.isEditor)
        {
            if (position == null)
            {
                calculatePosition();
            }
            
        }
    }

    void calculatePosition()
    {
        // Asks the nearest CandyCrushGrid up the hierarchy where this cell sits among its direct
        // children.
        this.position = this.gameObject.GetComponentInParent<CandyCrushGrid>().getPositionOfDirectChild(this);
    }

    #endregion

    #region Public Functions
    /// <summary>
    /// Adds a candy to this cell
    /// </summary>
    /// <param name="candy">The candy to add</param>
    /// <param name="animated">If it should be animated</param>
    public void AddCandy(CandyCrushElement candy,bool animated=true)
    {
        currentCandy = candy;
        // Setting parent keeps the world position, so the tween starts where the candy was, such
        // as the spot one cell above row 0 where fillFirstRow spawns it.
        currentCandy.transform.parent = this.transform;
        if(animated)
        {
            currentCandy.transform.DOLocalMove(Vector3.zero, CandyCrushConfig.getInstance().candyFallSpeed).SetEase(Ease.Linear).OnComplete(()=>
            {
                if(AnimationDone!=null)
                {
                    AnimationDone(this);
                }
            });
        }
        else
        {
            // This path raises no AnimationDone.
            currentCandy.transform.localPosition = Vector3.zero;
        }
        
    }

    #endregion

    #region Unity Functions
    // Update is called once per frame
    void Update()
    {
        if (ReCalcPosition)
        {
            ReCalcPosition = false;
            calculatePosition();
        }
    }
    #endregion

    #region Overrides

    public override string ToString()
    {
        if(HasCandy)
        {
            return this.gameObject.name +" Candy:"+currentCandy.ToString();
        }
        return this.gameObject.name + " Candy: null";
    }

    #endregion

    #region Public Functions

    /// <summary>
    /// Removes the candy from this cell
    /// </summary>
    public void RemoveCandy()
    {
        // Stops any selection pulse before the cell lets go; the candy object stays alive for the
        // caller to reuse or destroy.
        currentCandy.UnSelect();
        currentCandy = null;

    }

    #endregion
}
