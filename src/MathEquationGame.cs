/*
 * Runs an addition round in which the player picks the sum from a row of number buttons. Start
 * registers the sounds and labels button i with the number i. It also hooks DoClick to every
 * button and builds the first question, while NumberDisplay slides the buttons in and only then
 * allows clicks. SetEquation builds two-number sums for its first four calls and hands over to
 * SetMultipleEquation for three-number sums after that. DoClick compares the picked button with
 * eq_Result: a correct pick reveals the sum and goes through Check, which either queues the next
 * question by method name or ends the game, and a wrong pick disables that button and costs a
 * life.
 */
using UnityEngine;
using DG.Tweening;
using SelbeRio;
using SelbeRio.Sound;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.GameUtil;
using SelbeRio.Common;
using SelbeRio.Interface;


/// <summary>
/// Drives the addition scene: four two-number sums, then three-number sums, until ToAsk correct
/// answers end the game with die(GOOD); losing all lives ends it with die(BAD).
/// </summary>
public class MathEquationGame : MainGameScript
{
	//------------------------- Audios --------------------//
	public AudioClip ClickFX;
	public AudioClip GoodFX;
	public AudioClip BadFX;
	//-------------------------- HUD ----------------------//
	public LifeHUD lifeHud;
	//------------------------- Scripts -------------------//
    public ObjectSequence MyEquation;
    public ParticleSystemCleaner StarsFX;
    public ObjectSequence LeftTreesSequence, RightTreesSequence, CenterTreesSequence;
    public GameObject[] Numbers;
    /// <summary>
    /// Filled in Start from Numbers, one display per button, in the same order.
    /// </summary>
    private ObjectSequenceNumberDisplay[] NumbersSequence;             
    /// <summary>
    /// EquationSequence holds the two addends at 0 and 1 and the answer slot at 2;
    /// MultipleEquationSequence holds three addends at 0 to 2 and the answer slot at 3.
    /// </summary>
    public ObjectSequenceNumberDisplay[] EquationSequence, MultipleEquationSequence;
    //------------------------ randomizers ---------------//
    private Randomizer FirstNumRnd, SecondNumRnd;
    //____________________ Variables ____________________________________//
    private int eq_Result;
    /// <summary>
    /// Hold the last generated question; number_3 is only used for three-number sums.
    /// </summary>
    private int number_1, number_2, number_3;
    /// <summary>
    /// Wraps the question text so UsedEquations.Contains can compare questions. The struct's
    /// default equality compares its string field by value, so the same addends in the same order
    /// count as a repeat, while 2 + 3 and 3 + 2 do not.
    /// </summary>
    private struct Equation
    {
        public string equation;
    }
    /// <summary>
    /// Starts at -1 so the first SetEquation call brings it to 0; calls one to four give 0 to 3,
    /// and the fifth call reaches 4 and switches to three-number sums.
    /// </summary>
    private int resolvedEquations = -1;
    private System.Collections.Generic.List<Equation> UsedEquations = new System.Collections.Generic.List<Equation>();
    public bool canClick;
    private int eqIndex;
    /// <summary>
    /// Guards the one-time layout change for three tree groups in SetMultipleEquation.
    /// </summary>
    private bool setOnce = true;
    private bool setMultiple;
    /// <summary>
    /// Count of correct answers, compared against ToAsk in Check.
    /// </summary>
    [ReadOnly] public int Asked;
    public int ToAsk;
    //_____________ Sounds _____________//
    private SoundManager sManager;
    private SoundClip ClickFXClip, GoodFXClip, BadFXClip;
    //_________________________________________________________________________//
    private void Start()
    {
        //Sounds//
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        ClickFXClip = sManager.addSound(ClickFX, "SFX"); GoodFXClip = sManager.addSound(GoodFX, "SFX"); BadFXClip = sManager.addSound(BadFX, "SFX");

        //____________________ Object Sequences __________________//
        NumbersSequence = new ObjectSequenceNumberDisplay[Numbers.Length];
        for (int i = 0; i < Numbers.Length; i++)
        {
            NumbersSequence[i] = Numbers[i].GetComponent<ObjectSequenceNumberDisplay>();
        }
        //Set the numbers//
        for (int i = 0; i < NumbersSequence.Length; i++)
        {
            // Button i shows the number i, so DoClick can compare a button's currentNumber with
            // eq_Result directly.
            NumbersSequence[i].setNumber(i);
        }

        //____________________________________________________________________//

        //Randomizers//
        FirstNumRnd = new Randomizer(1, 9, true);
        SecondNumRnd = new Randomizer(2, 5, true);

        //Event//
        foreach (GameObject g in Numbers)
        {
            // Every button reports to DoClick; the handler itself filters for click events and for
            // canClick.
            g.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoClick;
        }
        ////Coroutine
        StartCoroutine(NumberDisplay());
        //Calling//
        SetEquation();
        // The buttons are still rising: NumberDisplay lets the first question be clicked.
        canClick = false;
    }
    
    /// <summary>
    /// Sets the 2 numbers addition.
    /// </summary>
    
    private void SetEquation()
    {
        resolvedEquations += 1;

        if(resolvedEquations >= 4)
        {
            setMultiple = true;
        }  
            
        // Once set, setMultiple stays true, so eqIndex rises by one on every later call, for
        // example 1 on the fifth call and 2 on the sixth, and that index picks the child
        // MyEquation shows.
        if(setMultiple)
        eqIndex += 1;
        
        if (setMultiple)
        {
            SetMultipleEquation();
            return;
        }
            
        
        // eqIndex is still 0 on this path, since it only grows once setMultiple is on and that
        // case has already returned.
        MyEquation.setCurrentChildIndex(eqIndex);
        // Slides the equation panel back up; Check moves it down to -3 before the next question is
        // built.
        MyEquation.transform.DOMoveY(-0.2604781f, 0.5f).SetEase(Ease.OutBack);

        Equation basicEquation;
        // Redraws both addends until the sum is below 10 and the question text has not been used
        // before. The displays are set on every try, so they end up showing the accepted pair.
        do
        {
            number_1 = FirstNumRnd.getRandom();
            number_2 = SecondNumRnd.getRandom();
            EquationSequence[0].setNumber(number_1);
            EquationSequence[1].setNumber(number_2);
            eq_Result = number_1 + number_2;
            basicEquation = new Equation() { equation = number_1 + " + " + number_2 };

        } while (eq_Result >= 10 || UsedEquations.Contains(basicEquation));
        
        // Recorded so that later questions of either kind are checked against it.
        UsedEquations.Add(basicEquation);

        // A zero-duration scale to 0 hides the answer slot at once, until a correct pick scales it
        // back to 1 in DoClick.
        EquationSequence[2].numbers[0].transform.DOScale(0f, 0f).SetEase(Ease.OutBounce);

        // Tree groups use zero-based child indices, so an addend of 3 shows child 2.
        LeftTreesSequence.setCurrentChildIndex(number_1 - 1);
        RightTreesSequence.setCurrentChildIndex(number_2 - 1);

        Debug.Log("Equation : " + number_1.ToString() + " + " + number_2.ToString() + " = " + eq_Result.ToString());

        // Re-enables every button, including those disabled by wrong picks on the previous
        // question.
        for (int i = 0; i < Numbers.Length; i++)
        {
            Numbers[i].GetComponent<BoxCollider2D>().enabled = true;
        }
        canClick = true;

    }

    private void SetMultipleEquation()
    {
        MyEquation.setCurrentChildIndex(eqIndex);

        // Runs only on the first three-number question: shows the centre trees, shifts the left
        // group 1.3 units left and the right group 2 units right, keeps each y and sets z to 0.
        if(setOnce)
        {
            setOnce = false;
            CenterTreesSequence.gameObject.SetActive(true);
            LeftTreesSequence.transform.position = new Vector3(LeftTreesSequence.transform.position.x - 1.3f, LeftTreesSequence.transform.position.y, 0f);
            RightTreesSequence.transform.position = new Vector3(RightTreesSequence.transform.position.x + 2f, RightTreesSequence.transform.position.y, 0f);
        }

        MyEquation.transform.DOMoveY(-0.2604781f, 0.5f).SetEase(Ease.OutBack);

        Equation MultipleEquation;
        // Same rejection loop as SetEquation, with a third addend drawn from FirstNumRnd; for
        // example 4 + 3 + 2 = 9 is kept, while 5 + 3 + 2 = 10 is drawn again.
        do
        {
            number_1 = FirstNumRnd.getRandom();
            number_2 = SecondNumRnd.getRandom();
            number_3 = FirstNumRnd.getRandom();
            MultipleEquationSequence[0].setNumber(number_1);
            MultipleEquationSequence[1].setNumber(number_2);
            MultipleEquationSequence[2].setNumber(number_3);

            eq_Result = number_1 + number_2 + number_3;
            MultipleEquation = new Equation() { equation = number_1 + " + " + number_2 + " + " + number_3 };

        } while (eq_Result >= 10 || UsedEquations.Contains(MultipleEquation));

        UsedEquations.Add(MultipleEquation);

        // Hides the fourth slot, which holds the three-number answer.
        MultipleEquationSequence[3].numbers[0].transform.DOScale(0f, 0f).SetEase(Ease.OutBounce);

        Debug.Log("Equation : " + number_1.ToString() + " + " + number_2.ToString() + " + " + number_3.ToString() + " = " + eq_Result.ToString());

        for (int i = 0; i < Numbers.Length; i++)
        {
            Numbers[i].GetComponent<BoxCollider2D>().enabled = true;
        }

        // Each addend drives its own tree group, with number_2 now shown in the centre group.
        LeftTreesSequence.setCurrentChildIndex(number_1 - 1);
        CenterTreesSequence.setCurrentChildIndex(number_2 - 1);
        RightTreesSequence.setCurrentChildIndex(number_3 - 1);

        canClick = true;

    }

    /// <summary>
    /// Numbers display.
    /// </summary>

    private System.Collections.IEnumerator NumberDisplay()
    {
        // Waits, then raises the buttons one after another 0.1 s apart; clicks open only 0.2 s
        // after the last button starts moving.
        yield return new WaitForSeconds(.3f);

        for (int i = 0; i < Numbers.Length; i++)
        {
            Numbers[i].transform.DOMoveY(-4.099522f, 0.5f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(.1f);
        }

        yield return new WaitForSeconds(.2f);
        canClick = true;
       
    }

    #region DOCLICK
    /// <summary>
    /// Dos the click.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="type">Type.</param>


    private void DoClick(GameObject target, MouseEventType type)
    {
        // canClick is cleared at once so a second click cannot start while the press tween and its
        // check are still running.
        if (type == MouseEventType.Clicked && canClick == true)
        {
            // Index of the clicked button, read again in the tween callback to fetch its number.
            int targetIndex = System.Array.IndexOf(Numbers, target);
            canClick = false;
            sManager.Play(ClickFXClip);
            // Press animation: shrink, then restore, and the answer is judged only when both
            // tweens finish.
            target.transform.DOScale(0.85f, 0.2f).SetEase(Ease.OutBack).OnComplete(delegate{
                target.transform.DOScale(1.0f, 0.2f).OnComplete(delegate {
                    if (Numbers[targetIndex].GetComponent<ObjectSequenceNumberDisplay>().currentNumber == eq_Result)
                    {
                        Debug.Log("Good!");
                        Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
                        Asked += 1;
                        sManager.Play(GoodFXClip);
                        
                        // The correct sum goes into the answer slot of the current question type.
                        // Check receives the name of the method that builds the next question of
                        // that type.
                        switch (setMultiple)
                        {
                            case false:

                                EquationSequence[2].setNumber(eq_Result);
                                EquationSequence[2].numbers[0].transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBounce).OnComplete(delegate { Check("SetEquation"); });
                                break;
                            case true:
                                MultipleEquationSequence[3].setNumber(eq_Result);
                                MultipleEquationSequence[3].numbers[0].transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBounce).OnComplete(delegate { Check("SetMultipleEquation"); });
                                break;
                        }
                    }
                    else
                    {
                        Debug.Log("Bad!");
                        // A wrong pick reopens clicks right away, but the chosen button's collider
                        // stays off until the next question re-enables all buttons.
                        canClick = true;
                        target.GetComponent<BoxCollider2D>().enabled = false;
                        // The life count returned after losing one decides the ending: at zero or
                        // below the game ends with BAD.
                        sManager.Play(BadFXClip);
                        //____________ Life System ___________
                        if (lifeHud.decreaseLifes() <= 0)
                        {
                            Debug.Log("END GAME BAD!");
                            // Kills running tweens, without completing them, before leaving, so no
                            // pending callback runs after die(BAD).
                            DOTween.KillAll(false);
                            die(BAD);
                        }
                    }
                        
                } );

            });

        }
    }
    #endregion

    /// <summary>
    /// Checks if we need another equation or end game.
    /// </summary>
    /// <param name="method">Method.</param>

    private void Check(string method)
    {
        // Once enough correct answers are reached, the end waits one second so the revealed sum
        // stays visible.
        if(Asked >= ToAsk)
        {
            Invoke("DoEndGame", 1f);
            return;
        }

        // Otherwise the panel slides down and the named method runs a second later. Invoke looks
        // the method up by name, so the strings passed from DoClick must match SetEquation and
        // SetMultipleEquation.
        MyEquation.transform.DOMoveY(-3f, 0.5f).SetEase(Ease.InOutBack);

        Invoke(method, 1f);

    }

    /// <summary>
    /// Dos the end game.
    /// </summary>

    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        // Ends the game as a success.
        die(GOOD);
    }

}
