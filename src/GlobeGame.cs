/*
 * Runs the globe-capture match. It holds the shared click and end flags, the pending send amount
 * and its sender, and a computer side that attacks on a repeating timer. A player send goes
 * through EnableSelectColliders, then RemovePoints when a target is clicked, then
 * DisableSelectColliders when the effect lands, which hands over the amount once. Computer sends
 * take half of a random computer globe and fly a red effect to another random globe. Taking all
 * globes plays an effect and either repeats the round or ends with GOOD after toAsk wins; losing
 * all globes ends with BAD two seconds later.
 */
using System.Collections.Generic;
using SelbeRio.Events;
using SelbeRio.Interface;
using SelbeRio.Visual;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using SelbeRio.Sound;

public class GlobeGame : MainGameScript
{
    //objects
    public AudioClip goodFX;
    public AudioClip clickFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner greenSmokeEffectPrefab;
    public ParticleSystemCleaner redSmokeEffectPrefab;
    public GameObject redEffectObjectPrefab;
    public GameObject greenEffectObjectPrefab;

    //classes
    public GlobeController[] globeControllers;
    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip clickFXClip;

    //non ui
    public float AIMoveTimer = 5;
    /// <summary>
    /// Gate for player clicks. It is cleared while a green effect is in flight and when the match
    /// ends.
    /// </summary>
    public bool canClick;
    public bool isEnd;
    [HideInInspector]
    public int numberToSend = -1;
    [HideInInspector]
    public int senderIndex = -1;

    int AIGlobeToAttackIndex;
    int amountToSendValue;
    /// <summary>
    /// Number of won rounds needed before the game ends; asked counts them.
    /// </summary>
    public int toAsk = 2;
    int asked = 0;

    /// <summary>
    /// Resets the sound manager and registers the clips, then schedules computer moves: the first
    /// comes after AIMoveTimer seconds and then one follows every AIMoveTimer seconds.
    /// </summary>
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        //move AI every x seconds
        InvokeRepeating("AIMove", AIMoveTimer, AIMoveTimer);
    }

    /// <summary>
    /// Example: 21 was picked, so 11 is pending. If the sender has dropped to 9, ceil(4.5) is 5, so
    /// 5 is sent and 4 stays. The clamped value is written back to numberToSend, so the amount
    /// delivered on landing matches what was taken.
    /// </summary>
    public void RemovePoints()
    {
        // A computer attack may have lowered the count since the pick, so at most half of what is
        // left, rounded up, is sent.
        numberToSend = System.Math.Min(numberToSend, Mathf.CeilToInt(globeControllers[senderIndex].globeNumber * 0.5f));
        // The result can go down to zero, so only the top limit is clamped here.
        globeControllers[senderIndex].globeNumber -= numberToSend;
        if (globeControllers[senderIndex].globeNumber > 31)
        {
            globeControllers[senderIndex].globeNumber = 31;
        }
        globeControllers[senderIndex].RefreshNumbers();
    }

    void AIMove()
    {
        //get a list of AI globes
        List<int> toChooseFrom = new List<int>();
        for (int i = 0; i < globeControllers.Length; i++)
        {
            if (!globeControllers[i].isPlayersGlobe)
            {
                toChooseFrom.Add(i);
            }
        }
        //if theres aint no AI globes left he defeated, thats a bug
        if(toChooseFrom.Count > 0)
        {
            //this is the hole he will send more players to
            AIGlobeToAttackIndex = toChooseFrom[Random.Range(0, toChooseFrom.Count)];
            //half of his points are being sent
            //0.5 of 21 is 10.5, so 10 is largest number closest to 10.5, of 20 is 10, so its 10
            amountToSendValue = Mathf.FloorToInt(globeControllers[AIGlobeToAttackIndex].globeNumber * 0.5f);
            // A count of 1 or 0 floors to 0, so this tick sends nothing.
            if (amountToSendValue <= 0)
            {
                return;
            }
            globeControllers[AIGlobeToAttackIndex].globeNumber -= amountToSendValue;
            globeControllers[AIGlobeToAttackIndex].RefreshNumbers();

            //choose else where to attack
            int tempOtherGlobeIndex = 1;
            // Draws again until the target differs from the attacker. The target may be a player's
            // globe or another computer globe.
            do
            {
                tempOtherGlobeIndex = Random.Range(0, globeControllers.Length);
            } while (tempOtherGlobeIndex == AIGlobeToAttackIndex);

            //spawn effect
            GameObject redEffect = Instantiate(redEffectObjectPrefab, globeControllers[AIGlobeToAttackIndex].transform.position, Quaternion.identity);
            redEffect.transform.LookAt2D(globeControllers[tempOtherGlobeIndex].transform.position);
            //move the red effect
            redEffect.transform.DOMove(globeControllers[tempOtherGlobeIndex].transform.position, 2).SetEase(Ease.Linear).OnComplete(() => EffectMoveDone(redEffect, tempOtherGlobeIndex));
        }
        
    }

    /// <summary>
    /// The target index is captured by the lambda, but the amount is read from amountToSendValue
    /// when the effect lands, which holds the value set by the most recent computer move.
    /// </summary>
    void EffectMoveDone(GameObject redEffect, int tempOtherGlobeIndex)
    {
        //destroy the red effect
        Destroy(redEffect);
        //if game is over nothing happens now
        if (isEnd)
        {
            return;
        }

        //if this globe is players i check if the globe will take control
        if(globeControllers[tempOtherGlobeIndex].isPlayersGlobe)
        {
            // A player's globe loses the amount. At zero or below it changes sides with the
            // remainder flipped positive; for example, 3 hit by 8 becomes a computer globe showing
            // 5.
            globeControllers[tempOtherGlobeIndex].globeNumber -= amountToSendValue;
           
            if(globeControllers[tempOtherGlobeIndex].globeNumber <= 0)
            {
                globeControllers[tempOtherGlobeIndex].globe.setCurrentChildIndex(1);
                //INSTANIATE SMOKE
                Instantiate(redSmokeEffectPrefab, globeControllers[tempOtherGlobeIndex].transform.position, Quaternion.identity);

                //change to AI globe
                globeControllers[tempOtherGlobeIndex].isPlayersGlobe = false;
                globeControllers[tempOtherGlobeIndex].globeNumber *= -1;
                if (globeControllers[tempOtherGlobeIndex].globeNumber > 31)
                {
                    globeControllers[tempOtherGlobeIndex].globeNumber = 31;
                }
                //check if theres no player globe, if true we leave this function
                globeControllers[tempOtherGlobeIndex].RefreshNumbers();
                // Returns early when the capture left the player with no globe.
                if (CheckForLosing())
                {
                    return;
                }

            }
        }
        else
        {
            //AI globe so always add the points and no need to check anything
            globeControllers[tempOtherGlobeIndex].globeNumber += amountToSendValue;
            if (globeControllers[tempOtherGlobeIndex].globeNumber > 31)
            {
                globeControllers[tempOtherGlobeIndex].globeNumber = 31;
            }

        }

        globeControllers[tempOtherGlobeIndex].RefreshNumbers();
        
        
    }

    /// <summary>
    /// Opens every globe's select collider and hides the parts of all globes except the sender, so
    /// the next click picks a target. Part clicks stay blocked until DisableSelectColliders runs.
    /// </summary>
    public void EnableSelectColliders(int senderInd,int numberReceived)
    {
        senderIndex = senderInd;
        for (int i = 0; i < globeControllers.Length; i++)
        {
            if(!globeControllers[i].selectCollider.activeSelf)
            {
                globeControllers[i].selectCollider.SetActive(true);
            }
            if(i != senderIndex)
            {
                
                foreach (GameObject part in globeControllers[i].partsToClick)
                {
                    if(part.activeSelf)
                    {
                        part.SetActive(false);
                    }
                }
            }
            //enable their collider
            globeControllers[i].canSelectColliderClick = true;

            //disable this so later when done the ect cant be clicked
            globeControllers[i].canPartClick = false;
        }

        numberToSend = numberReceived;
    }

    /// <summary>
    /// Undoes EnableSelectColliders by closing the colliders and showing the parts again without
    /// their highlight. It returns the pending amount and then sets it to -1, so a repeat call
    /// returns -1.
    /// </summary>
    public int DisableSelectColliders()
    {
        if(numberToSend < 0)
        {
            return -1;
        }
        for (int i = 0; i < globeControllers.Length; i++)
        {
            if (globeControllers[i].selectCollider.activeSelf)
            {
                globeControllers[i].selectCollider.SetActive(false);
            }

            foreach (GameObject part in globeControllers[i].partsToClick)
            {
                if(!part.activeSelf)
                {
                    part.SetActive(true);
                }
                if(part.GetComponent<SpriteRenderer>().enabled)
                {
                    part.GetComponent<SpriteRenderer>().enabled = false;
                    part.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
                
            }

            globeControllers[i].canSelectColliderClick = false;
            globeControllers[i].canPartClick = true;

        }
        int sentNumber = numberToSend;
        numberToSend = -1;
        return sentNumber;
    }

    /// <summary>
    /// Ends the match when every globe is the player's. CancelInvoke stops the repeating computer
    /// moves.
    /// </summary>
    public bool CheckForWin()
    {
        bool playerWon = true;
        for (int i = 0; i < globeControllers.Length; i++)
        {
            if(!globeControllers[i].isPlayersGlobe)
            {
                playerWon = false;
                break;
            }
        }

        if(playerWon)
        {
            isEnd = true;
            canClick = false;
            CancelInvoke();
            Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
        }

        return playerWon;
    }

    /// <summary>
    /// Example with toAsk at 2: the first win resets the board and restarts the computer, and the
    /// second win ends with GOOD.
    /// </summary>
    void GoodEffectDone(ParticleSystemEvent target)
    {
        //i asked 1 more time
        asked++;
        if(asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(GOOD);
        }
        else
        {
            // The reset gives globe 0 to the player and all others to the computer, each with a
            // count of 1. Look 0 is the player's and look 1 the computer's.
            globeControllers[0].globe.setCurrentChildIndex(0);
            globeControllers[0].globeNumber = 1;
            globeControllers[0].isPlayersGlobe = true;
            globeControllers[0].RefreshNumbers();
            for (int i = 1; i < globeControllers.Length; i++)
            {
                globeControllers[i].globe.setCurrentChildIndex(1);
                globeControllers[i].globeNumber = 1;
                globeControllers[i].isPlayersGlobe = false;
                globeControllers[i].RefreshNumbers();
            }

            canClick = true;
            isEnd = false;
            InvokeRepeating("AIMove", AIMoveTimer, AIMoveTimer);
        }
    }

    /// <summary>
    /// Ends the match when no globe is the player's, stops computer moves and calls EndGameBad
    /// after two seconds.
    /// </summary>
    public bool CheckForLosing()
    {
        bool playerLost = true;
        for (int i = 0; i < globeControllers.Length; i++)
        {
            if (globeControllers[i].isPlayersGlobe)
            {
                playerLost = false;
                break;
            }
        }
        if(playerLost)
        {
            isEnd = true;
            canClick = false;
            CancelInvoke();
            Invoke("EndGameBad", 2);

        }
        return playerLost;
    }

    public void EndGameBad()
    {
        Debug.Log("END GAME BAD");
        die(BAD);
    }
}
