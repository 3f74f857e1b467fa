/*
 * A single candy whose type decides matches. Explode hides the sprite and spawns an effect, then
 * after the configured explosionLength destroys the effect and raises ExplosionDone. Meanwhile
 * isExploding keeps its cell not ready. Select starts an endless yoyo scale pulse, and UnSelect
 * kills it and restores the scale captured in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CandyCrushElement : MonoBehaviour {


    #region Events
    public event UnityAction<CandyCrushElement> ExplosionDone;
    #endregion

    #region Editor Variables
    //Declare Editor Variables

    public bool matchable;
    public bool movable;
    public int type;

    [ReadOnly]
    public bool isExploding;

    public SpriteRenderer sRenderer;

    public GameObject explodeEffectPrefab;



    #endregion

    #region Private Variables

    Tween tween;
    /// <summary>
    /// Captured in Awake so UnSelect can restore it even if the pulse stopped mid-loop.
    /// </summary>
    Vector3 originalScale;

    #endregion

    #region Unity Functions

    void Awake()
    {
        originalScale = transform.localScale;
    }

    #endregion

    #region Overrides

    public override string ToString()
    {
        return "Type="+type;
    }

    #endregion

    #region Public Functions

    public virtual void Explode()
    {
        // Repeat calls during an explosion are ignored, so only one effect and one delayed event
        // are made.
        if(isExploding)
        {
            return;
        }
        sRenderer.enabled = false;
        GameObject effect = GameObject.Instantiate(explodeEffectPrefab, this.transform.position, Quaternion.identity);
        StartCoroutine(delayDoneEvent(effect));
        // The coroutine first waits, so this flag is set before it gets cleared.
        isExploding = true;

    }

    IEnumerator delayDoneEvent(GameObject explosion)
    {
        yield return new WaitForSeconds(CandyCrushConfig.getInstance().explosionLength);
        Destroy(explosion);
        isExploding = false;
        if(ExplosionDone!=null)
        {
            ExplosionDone(this);
        }
    }
    public virtual void Select()
    {
        // Loops of -1 never end on their own; only UnSelect stops the pulse.
        tween=transform.DOScale(CandyCrushConfig.getInstance().selectedScale, CandyCrushConfig.getInstance().selectedAnimLength).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public virtual void UnSelect()
    {
        // Also called on candies never selected: killing the null tween does nothing.
        tween.Kill(false);
        transform.localScale = originalScale;
    }

    #endregion
}
