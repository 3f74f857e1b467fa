using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.Visual;
using DG.Tweening;
using SelbeRio.Sound;
using SelbeRio.Events;

public class CandyCrushMainScript : MainGameScript {

    //UnityEditor variables
    public AudioClip goodFX;
    public AudioClip endFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public CandyCrushGame candyCrushGame;
    public Transform clockArrowTransform;
    public ObjectSequence tree;
    public float gameTime = 120;
    public Transform[] progressBars;
    public float decayAmount = .001f;
    public float decayTickTimer = .1f;
    public float percentageToFade = .3f;
    public int barsAtZeroForBadEnd = 2;
    public float candyPopAmount = .01f;

    //publicly hidden variables
    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;
    [HideInInspector]
    public SoundClip endFXClip;
    [HideInInspector]
    public SoundClip clickFXClip;
    // Use this for initialization
    void Start()
    {
        //Initialize Variables
        SoundManager.reset();
        this.sManager = SoundManager.getInstance();

        this.goodFXClip = sManager.addSound(goodFX, "SFX");
        this.badFXClip = sManager.addSound(badFX, "SFX");
        this.endFXClip = sManager.addSound(endFX, "SFX");
        this.clickFXClip = sManager.addSound(clickFX, "SFX");

        // Capped so a bad ending stays reachable when the threshold exceeds the number of bars.
        if (barsAtZeroForBadEnd> progressBars.Length)
        {
            barsAtZeroForBadEnd = progressBars.Length;
        }

        //Animate the arrow, and end the game when it stops
        clockArrowTransform.DORotate(new Vector3(0, 0, -360f) , gameTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(()=>
        {
            CancelInvoke();
            candyCrushGame.gameEnabled = false;
            tree.setCurrentChildIndex(3);
            Debug.Log("END GAME GOOD");
            Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += EndGameGood;
        });

        // Each tick every bar loses decayAmount; with 0.001 every 0.1 s an empty bar refills from
        // full in 100 s.
        InvokeRepeating("DecayBars", decayTickTimer, decayTickTimer);
    }

    

    private void EndGameGood(ParticleSystemEvent target)
    {
        die(GOOD);
    }

    /// <summary>
    /// Decays the progess bars of the game
    /// </summary>
    void DecayBars()
    {
        float local;
        

        //Initialize count of progress bars that are equal to zero
        
        int barCount=0;
        //Check if a bar is close enough to zero to play the fade
        bool doFade = false;
        foreach (Transform bar in progressBars)
        {
            //keep local, decay the progress bar
            local = bar.localScale.x - decayAmount;

            //Increase countBar if the bar reaches zero
            if (local < 0)
            {
                local = 0;
                barCount++;
            }
            //Update scale of bar
            bar.localScale = new Vector3(local, 1, 1);

            //Check for bar to start fading
            if (local < percentageToFade&&!doFade)
            {
                doFade = true;
            }
        }

        //If enough bars are equal to zero, end the game in a bad way
        if (barCount>=barsAtZeroForBadEnd)
        {
            // Stops the decay ticks and the clock so the good ending cannot also fire.
            CancelInvoke();
            clockArrowTransform.DOKill(false);
            candyCrushGame.gameEnabled = false;
            tree.setCurrentChildIndex(2);
            Debug.Log("END GAME BAD");
            sManager.Play(endFXClip);
            Invoke("EndGameBad", 2f);
            return;
        }

        //Either fade if a bar is close to zero, or unfade if no bars are.
        if(doFade)
        {
            if(tree.CurrentChildIndex==0)
            {
                tree.setCurrentChildIndex(1);
            }
        }else
        {
            if (tree.CurrentChildIndex != 0)
            {
                tree.setCurrentChildIndex(0);
            }
        }

    }

    void EndGameBad()
    {
        die(BAD);
    }

    //updates the bars
    public void UpdateBar(int index)
    {
        // The bar index is the candy type, so every type needs a bar at that index; growth is
        // capped at 1.
        float local = this.progressBars[index].localScale.x+candyPopAmount;
        if(local>1)
        {
            local = 1;
        }
        this.progressBars[index].localScale = new Vector3(local, 1, 1);
    }


 
}
