/*
 * Drives one globe in the globe-capture game. Its count grows on a timer up to 31 and is drawn
 * with digit sprites chosen by the globe's current look. On the player's globes, clicking a part
 * asks GlobeGame to open every globe's select collider with half the count. Clicking another
 * globe's collider then takes the points from the sender and flies a green effect to that globe.
 * When the effect lands, the points are added to a player's globe or taken from a computer globe,
 * which turns to the player when its count reaches zero or below.
 */
using System;
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;

public class GlobeController : MonoBehaviour
{
    //objects
    public GameObject redEffectObjectPrefab;
    public GameObject greenEffectObjectPrefab;

    //classes
    public GlobeGame mainScript;
    public ObjectSequence globe;
    /// <summary>
    /// Digit sprite sets indexed by the globe's look. Inside a set, index 0 is the ones digit, 1
    /// the tens and 2 the hundreds.
    /// </summary>
    public MultiDimensionalSpriteArray[] numbers;
    public GameObject[] partsToClick;
    public GameObject selectCollider;

    //non ui
    public float numberIncreaseTimer = 1f;
    public int increaseAmount = 1;
    public bool isPlayersGlobe;
    /// <summary>
    /// The globe's count, capped at 31 wherever it is raised.
    /// </summary>
    public int globeNumber;
    float timePassed;
    [HideInInspector]
    public bool canSelectColliderClick;
    [HideInInspector]
    public bool canPartClick = true;

    int numberToSend;

    void Start()
    {
        RefreshNumbers();
        foreach(GameObject part in partsToClick)
        {
            part.GetOrAddComponent<MouseEventSystem>().MouseEvent += PartClicked;
        }

        selectCollider.GetOrAddComponent<MouseEventSystem>().MouseEvent += SelectColliderClicked;
    }

    /// <summary>
    /// Shows globeNumber with leading digits hidden. For example, 27 sets the tens to 2 and the
    /// ones to 7 and hides the hundreds, while 5 hides the tens too. Only the set for the current
    /// look changes, so this is called again after the look switches.
    /// </summary>
    public void RefreshNumbers()
    {
        if(globeNumber >= 100)
        {
            if(!numbers[globe.CurrentChildIndex][2].gameObject.activeSelf)
            {
                numbers[globe.CurrentChildIndex][2].gameObject.SetActive(true);
                
            }
            
            numbers[globe.CurrentChildIndex][2].setCurrentChildIndex(globeNumber/100);
            int tempLeftOver = globeNumber % 100;
            numbers[globe.CurrentChildIndex][1].setCurrentChildIndex(tempLeftOver / 10);
            numbers[globe.CurrentChildIndex][0].setCurrentChildIndex(tempLeftOver % 10);
        }
        else
        {
            if (numbers[globe.CurrentChildIndex][2].gameObject.activeSelf)
            {
                numbers[globe.CurrentChildIndex][2].gameObject.SetActive(false);
                
            }
            if(globeNumber >= 10)
            {
                if(!numbers[globe.CurrentChildIndex][1].gameObject.activeSelf)
                {
                    numbers[globe.CurrentChildIndex][1].gameObject.SetActive(true);
                }
                numbers[globe.CurrentChildIndex][1].setCurrentChildIndex(globeNumber / 10);
                numbers[globe.CurrentChildIndex][0].setCurrentChildIndex(globeNumber % 10);

            }
            else
            {
                if (numbers[globe.CurrentChildIndex][1].gameObject.activeSelf)
                {
                    numbers[globe.CurrentChildIndex][1].gameObject.SetActive(false);
                   
                }
                numbers[globe.CurrentChildIndex][0].setCurrentChildIndex(globeNumber);

            }
        }

    }

    void SelectColliderClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(mainScript.canClick && canSelectColliderClick)
            {
                //this will always return as a string, we just convert into the ints
                int clickedGlobeIndex = int.Parse(target.transform.parent.name.Split('_')[1]);

                //if we clicked on the sender, ignore it
                if (clickedGlobeIndex == mainScript.senderIndex)
                {
                    return;
                }
                //disenable selection in other globes
                mainScript.RemovePoints();

                //spawn effect
                GameObject greenEffect = Instantiate(greenEffectObjectPrefab, mainScript.globeControllers[mainScript.senderIndex].transform.position, Quaternion.identity);
                // The effect starts at the sender and turns to face this globe, which owns the
                // clicked collider.
                greenEffect.transform.LookAt2D(transform.position);
                //moving the effect
                greenEffect.transform.DOMove(target.transform.position, 2).SetEase(Ease.Linear).OnComplete(() => EffectMoveDone(greenEffect));
                //disable all circle colliders again
                mainScript.canClick = false;
            }

        }
    }

    void EffectMoveDone(GameObject greenEffect)
    {
        //destroy the green effect
        Destroy(greenEffect);

        //if game is over nothing happens now
        if (mainScript.isEnd)
        {
            return;
        }
        //disenable collider
        int numrec = mainScript.DisableSelectColliders();
        // DisableSelectColliders hands over the pending amount once and returns -1 after that, so
        // a landing with nothing pending changes nothing.
        if (numrec < 0)
        {
            return;
        }
        if (isPlayersGlobe)
        {
            globeNumber += numrec;
            if (globeNumber > 31)
            {
                globeNumber = 31;
            }
            RefreshNumbers();
            mainScript.canClick = true;
        }
        else
        {
            // Example: a computer globe at 4 that receives 10 drops to -6, becomes the player's
            // and shows 6. A result of exactly 0 also changes sides.
            globeNumber -= numrec;
            if (globeNumber <= 0)
            {
                globe.setCurrentChildIndex(0);
                mainScript.sManager.Play(mainScript.goodFXClip);
                //INSTANIATE SMOKE EFFECT
                Instantiate(mainScript.greenSmokeEffectPrefab, transform.position, Quaternion.identity).ParticleSystemDone += GreenSmokeEffectDone;

                isPlayersGlobe = true;
                globeNumber *= -1;
                if (globeNumber > 31)
                {
                    globeNumber = 31;
                }

            }

                RefreshNumbers();
            
            //if we didnt win or lose the lvl
            if(!mainScript.CheckForWin())
            {
                mainScript.canClick = true;
            }
            
        }
    }

    /// <summary>
    /// Draws the digits again once the smoke effect reports it is done.
    /// </summary>
    void GreenSmokeEffectDone(ParticleSystemEvent target)
    {
        //refresh the numbers after some time
        RefreshNumbers();

    }



    void PartClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(isPlayersGlobe && mainScript.canClick && canPartClick)
            {
                target.GetComponent<SpriteRenderer>().enabled = true;
                target.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
                numberToSend = 0;

                //example globeNumber is 21, so 21 * 0.5 is 10.5, so we pick the largest number closest to this, which is 11, if it was 20 * 0.5 it would be 10, so 10 ie largest number closest to 10 is 10
                numberToSend = Mathf.CeilToInt(globeNumber * 0.5f);
                mainScript.sManager.Play(mainScript.clickFXClip);
                // The index is the text after the first underscore in this globe's name. It must
                // match this globe's position in mainScript.globeControllers, because it becomes
                // senderIndex.
                mainScript.EnableSelectColliders(int.Parse(transform.name.Split('_')[1]), numberToSend);
            }
        }
    }

    void Update()
    {
        if(mainScript.isEnd)
        {
            return;
        }
        // Resetting to 0 instead of subtracting the timer drops any extra time from the frame that
        // crossed it.
        timePassed += Time.deltaTime;
        if(timePassed >= numberIncreaseTimer)
        {
            timePassed = 0;
            globeNumber += increaseAmount;
            if(globeNumber > 31)
            {
                globeNumber = 31;
            }
            RefreshNumbers();
        }
    }
}
