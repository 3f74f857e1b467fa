/*
 * Runs a round-based fishing puzzle in which the player must click the two fish whose values add
 * up to a random two-digit pelican number. The number is split into tens and units, and the fish
 * are labelled with tens values, that units value and single-digit decoys. Start records fish
 * positions and builds the randomizers, then PutQ sets up each round. DoFishClick marks up to two
 * fish and schedules DoCheck. DoCheck compares the picked pair's equation text with the target,
 * then either sends the fish away and starts the next round or removes a life. canClick gates
 * input across these steps, and MyEquation holds the target at slot 0 and the attempt at slot 1.
 */
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using DG.Tweening;
using System.Collections.Generic;
using SelbeRio.Sound;
using System.Collections;
public class FishingGameScript : MainGameScript
{
    [Header("LifeHud")]
    public LifeHUD lifeHud;
    [Header("AudioClips")]
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public AudioClip ClickFX;

    /// <summary>
    /// Wraps the text of a sum so two sums can be compared with Equals, which on a struct compares
    /// the field, and the string field compares by content.
    /// </summary>
    public struct Equation
    {
        public string eq;
    }

    private Randomizer PelicanNumberRnd;
    public ObjectSequenceNumberDisplay[] FishNumbers;
    public ObjectSequence[] FishSequence;
    public ObjectSequenceNumberDisplay PelicanNumber;
    public ObjectSequence PelicanHead;

    private Randomizer GetGoodFishsRnd;
    private Randomizer BadFishNumberRnd;
    private Randomizer numbRnd;

    private int goodFishIndex;
    private int pelicanNumberIndex;
    private int badFishNumberIndex;
    public ParticleSystemCleaner StarsFX;

    private GameObject[] FishObjects;
    private List<ObjectSequence> SelectedFishs = new List<ObjectSequence>();
    private List<ObjectSequenceNumberDisplay> SelectedFishNumbers = new List<ObjectSequenceNumberDisplay>();
    /// <summary>
    /// -1 means no fish is currently marked; DoFishClick compares each new index with it to detect
    /// a second click on the same fish.
    /// </summary>
    private int lastTargetIndex = -1;
    private List<GameObject> ClickedFish = new List<GameObject>();
    private int UnitIndex;
    public ObjectSequence OverTarget;
    private ObjectSequence thisOverTarget;
    public Transform JumpPosition;
    public GameObject WhiteBG;
    /// <summary>
    /// Number of correct fish placed per round: the first three get 10, 20 and 30, and the fourth
    /// gets the units value.
    /// </summary>
    private int goodIndexFish = 4;
    public bool canClick = true;
    /// <summary>
    /// Count of fish picked in the current attempt; reaching 2 triggers DoCheck, and it goes back
    /// to 0 there or on deselection.
    /// </summary>
    private int maxIndex;
    /// <summary>
    /// Fish indices that got a correct value this round, so the decoy pass in PutQ leaves them
    /// alone; DoCheck clears it after a correct answer.
    /// </summary>
    private List<int> UsedPositions = new List<int>();
    private List<int> MyNumbers = new List<int>();
    private List<Equation> MyEquation = new List<Equation>();

    private SoundManager sManager;
    private SoundClip GoodFXClip, BadFXClip, ClickFXClip;

    private Vector3[] FishInitPositions;
    private int a;
    private int b;

    [ReadOnly]
    public int Asked;
    public int ToAsk;
    public float jPower;
    public float jDuration;

    // Start is called before the first frame update
    void Start()
    {
        /**Set up the sound manager and sound clips created from unity audio files*/
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");

        // Positions are saved once so each round can put the fish back after the previous round's
        // jump moved them.
        FishInitPositions = new Vector3[FishSequence.Length];
        for (int i = 0; i < FishSequence.Length; i++)
        {
            FishInitPositions[i] = FishSequence[i].transform.position;
        }

        GetGoodFishsRnd = new Randomizer(0, FishSequence.Length - 1, true);
        PelicanNumberRnd = new Randomizer(11, 31, true);
        numbRnd = new Randomizer(1, 9, true);

        FishObjects = new GameObject[FishSequence.Length];


        PutQ();
    }
    void PutQ()
    {
        MyNumbers.Clear();
        MyEquation.Clear();

        do
        {
            pelicanNumberIndex = PelicanNumberRnd.getRandom();
        } while (pelicanNumberIndex == 20 || pelicanNumberIndex == 30);
        PelicanNumber.setNumber(pelicanNumberIndex);
        // Reads the second digit display's child index as the units value; for 27 it gives 7, so a
        // becomes 27 - 7 = 20 and GetEquation stores "20 + 7" as MyEquation[0].
        UnitIndex = PelicanNumber.numbers[1].CurrentChildIndex;
        a = PelicanNumber.currentNumber - UnitIndex;

        GetEquation(a, UnitIndex);


        for (int i = 1; i <= goodIndexFish; i++)
        {
            goodFishIndex = GetGoodFishsRnd.getRandom();
            // Iterations 1 to 3 label a fish 10, 20 and 30 with sprite child 0; iteration 4 labels
            // one with the units value using child 2, the same child the decoys get.
            if (i >= 4)
            {
                FishNumbers[goodFishIndex].setNumber(UnitIndex);
                FishSequence[goodFishIndex].setCurrentChildIndex(2);
                MyNumbers.Add(UnitIndex);
            }
            else
            {
                FishNumbers[goodFishIndex].setNumber(i * 10);
                FishSequence[goodFishIndex].setCurrentChildIndex(0);
                MyNumbers.Add(i * 10);
            }
            UsedPositions.Add(goodFishIndex);
        }

        int rnd = 0;
       
        for (var i = 0; i < FishSequence.Length; i++)
        {
            FishNumbers[i].transform.DOScale(1, 0);
            FishSequence[i].transform.position = FishInitPositions[i];
            if (UsedPositions.Contains(i) == false)
            {
                // Decoys are drawn from 1 to 9 and redrawn whenever they equal the units value, so
                // no decoy carries the digit the target sum needs.
                do
                {
                    rnd = numbRnd.getRandom();
                } while (rnd == UnitIndex);
                FishNumbers[i].setNumber(rnd);
                FishSequence[i].setCurrentChildIndex(2);
            }

            // FishObjects holds the visible child rather than the fish root; the click code
            // reaches the fish's ObjectSequence through its parent.
            FishObjects[i] = FishSequence[i].CurrentChild.gameObject;

        }


        canClick = true;
        ClickedFish.Clear();
        foreach (GameObject item in FishObjects)
        {
            // After a correct answer, DoCheck destroys these components, so each new round
            // subscribes again on fresh ones.
            item.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoFishClick;
        }


        // The round starts when the white cover has faded out; the pelican head goes back to child
        // 0 at that point.
        WhiteBG.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() =>
        {

            canClick = true;
            PelicanHead.setCurrentChildIndex(0);
        });

    }

    Equation GetEquation(int a, int b)
    {
        // Builds text such as "20 + 7"; the order of a and b matters because DoCheck compares the
        // strings.
        Equation eq = new Equation() { eq = a + " + " + b };
        MyEquation.Add(eq);
        return eq;
    }

    void DoFishClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && canClick == true)
        {
            int index = System.Array.IndexOf(FishObjects, target);
            sManager.Play(ClickFXClip);
            // Clicking the same fish again cancels the attempt; only one marker exists at that
            // point, so destroying thisOverTarget removes it.
            if (index == lastTargetIndex)
            {
                Destroy(thisOverTarget.gameObject);
                lastTargetIndex = -1;
                maxIndex = 0;
                ClickedFish.Clear();
                SelectedFishNumbers.Clear();
                SelectedFishs.Clear();
                return;
            }
            // The marker sits 0.1 left of and 0.1 below the fish, at z 0.
            Vector3 newPos = new Vector3(FishObjects[index].transform.position.x -0.1f, FishObjects[index].transform.position.y-0.1f, 0.0f);

               thisOverTarget = Instantiate(OverTarget, newPos, Quaternion.identity);
            ObjectSequence seq = FishObjects[index].transform.parent.GetComponent<ObjectSequence>();
           
            SelectedFishs.Add(thisOverTarget);
            ClickedFish.Add(target);
            SelectedFishNumbers.Add(FishNumbers[index]);
            // Tens fish (child 0) get marker child 0; all other fish get marker child 1.
            if (seq.CurrentChildIndex == 0)
            {
                thisOverTarget.setCurrentChildIndex(0);
            }
            else
            {
                thisOverTarget.setCurrentChildIndex(1);
            }

            maxIndex++;
            // After the second pick, input locks and DoCheck runs one second later.
            if (maxIndex >= 2)
            {
                canClick = false;
                Invoke("DoCheck", 1);
            }
            lastTargetIndex = index;

        }
    }

    void DoCheck()
    {
        canClick = false;


        foreach (var item in SelectedFishs)
        {
            Destroy(item.gameObject);
        }
        SelectedFishs.Clear();

        maxIndex = 0;
        int eq1 = 0; int eq2 = 0;
        // The larger value goes first so the attempt is written in the target's order: picking 7
        // then 20 still gives "20 + 7". Equal values take the else branch, which produces the same
        // text.
        if (SelectedFishNumbers[0].currentNumber > SelectedFishNumbers[1].currentNumber)
        {
            eq1 = SelectedFishNumbers[0].currentNumber;
            eq2 = SelectedFishNumbers[1].currentNumber;
        }
        else
        {
            eq1 = SelectedFishNumbers[1].currentNumber;
            eq2 = SelectedFishNumbers[0].currentNumber;
        }
        GetEquation(eq1, eq2);
        lastTargetIndex = -1;

        // MyEquation[1] is the attempt just added, compared by text with the target in slot 0.
        if (MyEquation[0].Equals(MyEquation[1]))
        {
            sManager.Play(GoodFXClip);
            Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
            for (int i = 0; i < ClickedFish.Count; i++)
            {
                ObjectSequence seq = ClickedFish[i].transform.parent.GetComponent<ObjectSequence>();
                // Tens fish switch from child 0 to 1 and the units fish from 2 to 3, then each
                // jumps to JumpPosition after a 0.5 second delay.
                if (seq.CurrentChildIndex == 0)
                {
                    seq.setCurrentChildIndex(1);
                }
                else
                {
                    seq.setCurrentChildIndex(3);
                }

                seq.transform.DOJump(JumpPosition.position, jPower, 0, jDuration).SetDelay(0.5f)
               .SetEase(Ease.Linear).OnComplete(() =>
               {
                   PelicanHead.setCurrentChildIndex(1);
               });
            }
            lastTargetIndex = -1;
            Asked++;


            for (int i = 0; i < FishNumbers.Length; i++)
            {
                // Removes every fish's click component, then shrinks and zeroes its label; PutQ
                // adds components back and sets new numbers.
                Destroy(FishObjects[i].GetComponent<MouseEventSystem>());
                FishNumbers[i].transform.DOScale(0, 0.5f);
                FishNumbers[i].setNumber(0);
            }
            // Cleared so the next PutQ's decoy pass skips only that round's correct fish.
            UsedPositions.Clear();

            if (Asked >= ToAsk)
            {
                Invoke("DoEndGame", 1);
            }
            else
            {
                // The white cover fades in after the jump time plus one second, and PutQ runs once
                // it is fully opaque.
                WhiteBG.GetComponent<SpriteRenderer>().DOFade(1, 0.5f).SetDelay(jDuration + 1).OnComplete(PutQ);
            }
        }
        else
        {
            sManager.Play(BadFXClip);
            ClickedFish.Clear();
            PelicanHead.setCurrentChildIndex(2);
            // Drops the wrong attempt so the next pair is written to slot 1 again and compared
            // with the target in slot 0.
            MyEquation.RemoveAt(1);
            Debug.Log("Bad selection!!!...Try again!");
            // When the last life is lost, the game ends with BAD, and the early return skips
            // HeadAnim and the clearing of SelectedFishNumbers.
            if(lifeHud.decreaseLifes()<=0){
                   Debug.Log("END GAME BAD!");
                die(BAD);
                return;
              }  
            // canClick stays false until HeadAnim turns it back on 1.5 seconds later.
            StartCoroutine(HeadAnim());
        }

        // Cleared so the next attempt reads its two numbers from indices 0 and 1.
        SelectedFishNumbers.Clear();   

    }
        IEnumerator HeadAnim()
    {
        yield return new WaitForSeconds(1.5f);
            PelicanHead.setCurrentChildIndex(0);
            canClick = true;
    }

   void DoEndGame(){
 Debug.Log("END GAME GOOD!");
        die(GOOD);
   }
}
