/*
 * Runs a subtraction round in which the player picks the difference from a set of numbered trees.
 * PutQ hides the shovels and draws a question that GetResult accepts and that has not been asked.
 * It then fills the trees with the correct answer and its neighbours and starts ShovelsDisplay,
 * which draws the operands as shovels and their children before allowing clicks. DoAnswerClick
 * passes the picked tree to SetResult, which either flies the tree away and queues the next
 * question or costs a life. With equationIndex starting at 0, the first three correct answers use
 * two-number questions, the next three use three-number ones, and the sixth ends the game with
 * GOOD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio;
using SelbeRio.Visual;
using SelbeRio.Common;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Sound;
using DG.Tweening;
using SelbeRio.Interface;

public class MathTreesCalculation : MainGameScript
{
    //_________________ Audios______________________________//
    public int equationIndex = 0;
    public AudioClip ClickFX;
    public AudioClip GoodFX, BadFX;
    //_________________ HUD _______________________________//  
    public LifeHUD lifeHud;

    //___________________Scripts______________________________//  
    public ObjectSequence Equation;
    /// <summary>
    /// Each active shovel stands for one unit of the first operand; its child 0 and child 1 mark
    /// units of the second and third operands.
    /// </summary>
    public GameObject[] Shovels;
    public ParticleSystemCleaner StarsFX;
    /// <summary>
    /// Number displays on the answer trees; their parents carry the SpriteRenderer that fades and
    /// moves on a correct pick.
    /// </summary>
    public ObjectSequenceNumberDisplay[] ResultNumberSequence;
    /// <summary>
    /// Question displays: operands first, with the last element as the answer slot (index 2 for two
    /// numbers, 3 for three).
    /// </summary>
    public ObjectSequenceNumberDisplay[] SimpleCalculation, MultipleCalculation;
    /// <summary>
    /// Game objects of ResultNumberSequence in the same order, so a clicked object's index also
    /// indexes ResultNumberSequence.
    /// </summary>
    private GameObject[] TreesNumbers;
    /// <summary>
    /// Target position a correctly chosen tree flies to.
    /// </summary>
    public Transform Pos;
    //___________________Randomizer_____________________________//
    private Randomizer CalcRnd, unitRnd, GoodTreeCalcRnd;
    private int Number;
    /// <summary>
    /// Counts correct answers: 3 switches to three-number questions and 6 ends the game.
    /// </summary>
    private int calculatedEquationsIndex;
    //________________________Structs__________________//

    public struct MyEquations
    {
        public string eqString;
    }
    
    //----------- Others -------------//
    public bool canClick = true;

    //_____________ Sounds _____________//
    private SoundManager sManager;
    private SoundClip ClickFXClip, GoodFXClip, BadFXClip;

    //____________ Variables _____________//
    private int Result;
    private Vector3 ClickedTreeInitPosition;
    /// <summary>
    /// Questions already asked, compared by their text through the struct's default field equality.
    /// </summary>
    private List<MyEquations> CalculatedEquations = new List<MyEquations>();

    private void Start()
    {
        //Sounds//
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        ClickFXClip = sManager.addSound(ClickFX, "SFX"); GoodFXClip = sManager.addSound(GoodFX, "SFX"); BadFXClip = sManager.addSound(BadFX, "SFX");

        //Randomizers//
        CalcRnd = new Randomizer(1, 10, true); unitRnd = new Randomizer(1, 9, true); GoodTreeCalcRnd = new Randomizer(0, ResultNumberSequence.Length - 1, true);


        //______________ Add a Direct reference to the numbers objects _________//
        TreesNumbers = new GameObject[ResultNumberSequence.Length];
        for (int i = 0; i < TreesNumbers.Length; i++)
        {
            TreesNumbers[i] = ResultNumberSequence[i].gameObject;
        }
        //Events//
        foreach (GameObject g in TreesNumbers)
        {
            // Every tree number reports to DoAnswerClick, which checks the event type and
            // canClick.
            g.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoAnswerClick;
        }
        //______________________________________________________________________//

        //Call
        PutQ();
    }
    
    /// <summary>
    /// Puts the Q.
    /// </summary>

    private void PutQ()
    {
        // equationIndex also chooses which equation layout child is visible.
        Equation.setCurrentChildIndex(equationIndex);

        // Clears the shovels of the previous question before ShovelsDisplay draws new ones.
        Hide();

        if (equationIndex == 0)
        {
            // Draws operands until GetResult accepts them and the question text is new. GetResult
            // also sets Result and tempInstance, so after the loop both describe the accepted
            // question.
            do
            {
                DoCalculation(SimpleCalculation);
            }
            while (GetResult() || CalculatedEquations.Contains(tempInstance));

            CalculatedEquations.Add(tempInstance);

            // A zero-duration scale hides the answer slot until SetResult fills it and scales it
            // up.
            SimpleCalculation[2].numbers[0].transform.DOScale(0, 0);

            StartCoroutine(ShovelsDisplay());
        }
        else
        {
            do
            {
                DoCalculation(MultipleCalculation);
            }
            while (GetResult() || CalculatedEquations.Contains(tempInstance));

            CalculatedEquations.Add(tempInstance);

            MultipleCalculation[3].numbers[0].transform.DOScale(0, 0);

            StartCoroutine(ShovelsDisplay());
        }

        // Candidate answers are Result and its neighbours: with Result 4 they are 5, 3 and 4.
        // GetResult rejects results of 0 or less, so the first branch only applies to Result 1 and
        // gives 2, 3 and 1, keeping 0 out of the candidates.
        int[] answers = (Result <= 1) ? new int[] { Result + 1, Result + 2, Result } : new int[] { Result + 1, Result - 1, Result };

        for (int i = 0; i < ResultNumberSequence.Length; i++)
        {
            // Each tree draws its own index into answers from GoodTreeCalcRnd, independently of
            // the other trees.
            int rand = GoodTreeCalcRnd.getRandom();
            // Fades the tree back in and scales its number back up after a previous correct pick,
            // and re-enables colliders turned off by wrong picks.
            ResultNumberSequence[i].transform.parent.GetComponent<SpriteRenderer>().DOFade(1.0f, .1f);
            ResultNumberSequence[i].transform.DOScale(1f, .1f);
            ResultNumberSequence[i].setNumber(answers[rand]);
            ResultNumberSequence[i].transform.GetComponent<CircleCollider2D>().enabled = true;
        }
    }
    
    /// <summary>
    /// Shovels display.
    /// </summary>

    private IEnumerator ShovelsDisplay()
    {
        // After a 0.5 s pause the question is drawn as shovels: for 7 - 3, shovels 0 to 6 appear,
        // then child 0 lights on shovels 0 to 2, with each step 0.1 s apart.
        yield return new WaitForSeconds(.5f);

        if (equationIndex == 0)
        {
            int second = SimpleCalculation[1].currentNumber;

            for (int i = 0; i < SimpleCalculation[0].currentNumber; i++)
            {
                Shovels[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }

            yield return new WaitForSeconds(.1f);

            for (int i = 0; i < second; i++)
            {
                Shovels[i].transform.GetChild(0).gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }
        }
        else
        {
            int first = MultipleCalculation[0].currentNumber;
            int second = MultipleCalculation[1].currentNumber;
            int third = MultipleCalculation[2].currentNumber;

            for (int i = 0; i < first; i++)
            {
                Shovels[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }

            yield return new WaitForSeconds(.1f);

            for (int i = 0; i < second; i++)
            {
                Shovels[i].transform.GetChild(0).gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }

            // The third operand continues after the second, lighting child 1 on shovels second to
            // second + third - 1; for 9 - 2 - 3 that is shovels 2 to 4.
            for (int i = second; i < (second + third); i++)
            {
                Shovels[i].transform.GetChild(1).gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }
        }
        yield return new WaitForSeconds(.3f);

        // Clicks open only after the shovel animation ends.
        canClick = true;
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>

    private void Hide()
    {
        // Turns off every shovel and every child so that counts from the last question do not stay
        // visible.
        for (int i = 0; i < Shovels.Length; i++)
        {
            Shovels[i].gameObject.SetActive(false);
            for (int j = 0; j < Shovels[i].transform.childCount; j++)
            {
                Shovels[i].transform.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Dos the calculation.
    /// </summary>
    /// <param name="ThisCalc">This calc.</param>

    private void DoCalculation(ObjectSequenceNumberDisplay[] ThisCalc)
    {
        // Fills every display but the last, which is the answer slot; the first operand comes from
        // CalcRnd and the others from unitRnd.
        for (int i = 0; i < ThisCalc.Length - 1; i++)
        {
            if(i == 0)
            {
                Number = CalcRnd.getRandom();
            }
            else
            {
                Number = unitRnd.getRandom();
            }
            ThisCalc[i].setNumber(Number);
        }

        GetResult();
    }

    /// <summary>
    /// Text of the question just generated, set by GetResult and read by PutQ.
    /// </summary>
    private MyEquations tempInstance;

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <returns><c>true</c>, if result was gotten, <c>false</c> otherwise.</returns>

    private bool GetResult()
    {
        // Returns true to reject the drawn numbers: a difference of zero or less, or a second
        // operand above 5. For example, 8 - 3 = 5 is kept, 4 - 6 is rejected for its result, and 9
        // - 6 is rejected for its second operand.
        if (equationIndex == 0)
        {
            int first = SimpleCalculation[0].currentNumber; int second = SimpleCalculation[1].currentNumber;

            this.Result = first - second;

            tempInstance = new MyEquations() { eqString = first + " - " + second };

            return Result <= 0 || second > 5;
        }


        int first_multiple = MultipleCalculation[0].currentNumber; int second_multiple = MultipleCalculation[1].currentNumber;
        int third_multiple = MultipleCalculation[2].currentNumber;

        // In the three-number case the third operand has no limit of its own and only the total
        // must stay above 0: 9 - 2 - 3 = 4 is kept, while 5 - 3 - 2 = 0 is rejected.
        this.Result = first_multiple - second_multiple - third_multiple;

        tempInstance = new MyEquations() { eqString = first_multiple + " - " + second_multiple + " - " + third_multiple };

        return Result <= 0 || second_multiple > 5;
    }

    /// <summary>
    /// Dos the answer click.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="type">Type.</param>
    /// 

    private void DoAnswerClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Clicked && canClick == true)
        {
            // Position of the clicked tree in TreesNumbers, which matches its index in
            // ResultNumberSequence.
            int targetIndex = System.Array.IndexOf(TreesNumbers, target);
            sManager.Play(ClickFXClip);
            // Clicks close at once; they reopen only through ResetNumber after a wrong pick, or
            // through ShovelsDisplay for the next question.
            canClick = false;
            target.transform.DOScale(0.9f, 0.1f).OnComplete(delegate {
                target.transform.DOScale(1f, 0.1f).OnComplete(delegate {
                    if (equationIndex == 0)
                    {
                        // 2 and 3 are the answer slot indices for the two-number and three-number
                        // layouts.
                        SetResult(targetIndex, 2, SimpleCalculation);
                        return;
                    }

                    SetResult(targetIndex, 3, MultipleCalculation);

                } );
            
            } );

        }

    }

    /// <summary>
    /// Sets the result.
    /// </summary>
    /// <param name="tIndex">T index.</param>
    /// <param name="currIndex">Curr index.</param>
    /// <param name="arr">Arr.</param>

    private void SetResult(int tIndex, int currIndex, ObjectSequenceNumberDisplay[] arr)
    {
        // The chosen number is shown in the answer slot whether or not it is right.
        int number = ResultNumberSequence[tIndex].currentNumber;
        arr[currIndex].setNumber(number);

        if(number == Result)
        {
            Debug.Log("Good!");
            // Correct pick: the slot is shown, the tree's number is hidden, and the tree fades
            // while flying to Pos. The tree then returns to its saved spot, still faded, until
            // PutQ fades it back in.
            arr[currIndex].numbers[0].transform.DOScale(1f, 0.3f).OnComplete(delegate {
                ResultNumberSequence[tIndex].transform.DOScale(0, 0f).OnComplete(delegate {
                    ClickedTreeInitPosition = ResultNumberSequence[tIndex].transform.parent.transform.position;
                    ResultNumberSequence[tIndex].transform.parent.transform.GetComponent<SpriteRenderer>().DOFade(0f, 1f).SetDelay(.1f);
                    ResultNumberSequence[tIndex].transform.parent.transform.DOMove(Pos.position, 1f, false).SetDelay(0.15f).OnComplete(delegate
                    {
                        ResultNumberSequence[tIndex].transform.parent.transform.position = ClickedTreeInitPosition;
                        sManager.Play(GoodFXClip);
                        Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
                        // After the third correct answer questions switch to three numbers, and
                        // after the sixth the game ends instead of asking again.
                        calculatedEquationsIndex += 1;
                        if(calculatedEquationsIndex == 3)
                        {
                            equationIndex += 1;
                        }
                        if(calculatedEquationsIndex >= 6)
                        {
                            Invoke("DoEndGame", 1f);
                            return;
                        }
                        // Invoke calls PutQ by name after 1 s.
                        Invoke("PutQ", 1f);
                    });
                
                } );
            
            } );

        }
        else
        {
            sManager.Play(BadFXClip);
            // The life count left after losing one; at zero or less the game ends with BAD.
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END BAD!");
                // Kills running tweens before leaving so no pending callback runs after die(BAD).
                DOTween.KillAll();
                die(BAD);
                return;
            }
            // Otherwise the slot is cleared after a delay, and the wrong tree is disabled so it
            // cannot be picked again for this question.
            ResetNumber(currIndex, arr);
            ResultNumberSequence[tIndex].GetComponent<CircleCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Resets the number.
    /// </summary>
    /// <param name="number">Number.</param>
    /// <param name="arr">Arr.</param>

    private void ResetNumber(int number, ObjectSequenceNumberDisplay[] arr)
    {
        // Waits 1 s so the wrong number stays visible, shrinks the slot to 0, and only then
        // reopens clicks.
        arr[number].numbers[0].transform.DOScale(0, 0.2f).SetDelay(1f).OnComplete(delegate {
            canClick = true;
            Debug.Log("Bad!");
        } );   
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
