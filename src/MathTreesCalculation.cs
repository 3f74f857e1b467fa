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

/// <summary>
/// Drives the subtraction scene: three two-operand questions, then three-operand ones, six correct
/// answers in total.
/// </summary>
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
    public GameObject[] Shovels;
    public ParticleSystemCleaner StarsFX;
    public ObjectSequenceNumberDisplay[] ResultNumberSequence;
    public ObjectSequenceNumberDisplay[] SimpleCalculation, MultipleCalculation;
    /// <summary>
    /// Built from ResultNumberSequence so a clicked object can be mapped back to its index.
    /// </summary>
    private GameObject[] TreesNumbers;
    public Transform Pos;
    //___________________Randomizer_____________________________//
    private Randomizer CalcRnd, unitRnd, GoodTreeCalcRnd;
    private int Number;
    /// <summary>
    /// Counts correct answers; reaching 3 moves play on to the next equation type, and reaching 6
    /// ends the game.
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
    /// Never cleared, so no question text repeats during one scene.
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
            // Every answer tree shares one handler; the tree is identified by its index in
            // TreesNumbers.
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
        //0- Set the current child index equal to equation index.

        Equation.setCurrentChildIndex(equationIndex);

        //1 - Hide all shovels.
        Hide();


        //2- if equationIndex == 0, then : Do a loop which should finish when GetResult() return false.  Do --> "DoCalculation(SimpleCalculation);" ; while(GetResult() || CalculatedEquations.Contains(temp));

        if (equationIndex == 0)
        {
            // DoCalculation already calls GetResult, which is called again here in the loop
            // condition; it retries until the result is positive, the subtrahend is at most 5 and
            // the text is new.
            do
            {
                DoCalculation(SimpleCalculation);
            }
            while (GetResult() || CalculatedEquations.Contains(tempInstance));

            //3- Add the Equation to the calculated equations List.

            CalculatedEquations.Add(tempInstance);

            //4- Set the DoScale to 0 for the SimpleCalculation third number.

            SimpleCalculation[2].numbers[0].transform.DOScale(0, 0);

            //5- Call the 'ShovelsDisplay' Coroutine.

            StartCoroutine(ShovelsDisplay());
        }
        else
        {
            do
            {
                DoCalculation(MultipleCalculation);
            }
            while (GetResult() || CalculatedEquations.Contains(tempInstance));

            // Same retry and storage as the two-operand path, applied to MultipleCalculation.
            CalculatedEquations.Add(tempInstance);

            MultipleCalculation[3].numbers[0].transform.DOScale(0, 0);

            StartCoroutine(ShovelsDisplay());
        }

        // Result is always at least 1 here. Example: Result 4 gives choices 5, 3 and 4; Result 1
        // gives 2, 3 and 1, avoiding the choice 0.
        int[] answers = (Result <= 1) ? new int[] { Result + 1, Result + 2, Result } : new int[] { Result + 1, Result - 1, Result };

        for (int i = 0; i < ResultNumberSequence.Length; i++)
        {
            // Each tree draws independently from indices 0 to Length-1, so the same value can
            // appear on several trees, and the right answer may be missing; answers holds three
            // values, so more than three trees would index past it.
            int rand = GoodTreeCalcRnd.getRandom();
            // Undoes the fade-out and shrink a correct pick applied to a tree in the previous
            // question.
            ResultNumberSequence[i].transform.parent.GetComponent<SpriteRenderer>().DOFade(1.0f, .1f);
            ResultNumberSequence[i].transform.DOScale(1f, .1f);
            ResultNumberSequence[i].setNumber(answers[rand]);
            // Re-enables trees switched off after wrong picks.
            ResultNumberSequence[i].transform.GetComponent<CircleCollider2D>().enabled = true;
        }
    }
    
    /// <summary>
    /// Shovels display.
    /// </summary>

    private IEnumerator ShovelsDisplay()
    {
        //1- Wait for half a second.

        yield return new WaitForSeconds(.5f);

        //2- if equationIndex is equal to 0, DO THE FOLLOWING :

        /**
         
         1- Store the second number of the equation in 'iDimension'.
         
         2- Activate one shovel for each unit of the first number (SimpleCalculation[0].currentNumber),
         waiting 0.1 second after each one.
          
         3- Wait 0.1 second.
         
         4- Activate the first child of one shovel for each unit of the second number,
         waiting 0.1 second after each one.
         */

        //1
        if (equationIndex == 0)
        {
            //1
            int iDimension = SimpleCalculation[1].currentNumber;

            //2
            for (int i = 0; i < SimpleCalculation[0].currentNumber; i++)
            {
                // Shovels must have at least as many entries as the largest first operand, which
                // is 10.
                Shovels[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }

            //3
            yield return new WaitForSeconds(.1f);

            //4
            for (int i = 0; i < iDimension; i++)
            {
                // Child 0 of a shovel marks the amount taken away.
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

            // The third operand continues after the second, using child 1, so second + third must
            // not exceed the number of shovels.
            for (int i = second; i < (second + third); i++)
            {
                Shovels[i].transform.GetChild(1).gameObject.SetActive(true);
                yield return new WaitForSeconds(.1f);
            }
        }
        yield return new WaitForSeconds(.3f);

        // Answers become clickable only after the whole animation, since canClick is false from
        // the last pick.
        canClick = true;
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>

    private void Hide()
    {
        //1- Create a for loop that does the following :
        /**
          1- Initialize a variable 'i' to 0.
          2- Condition : End the loop when 'i' is bigger than 'Shovels.Length'.
          3- Iteration : 1 - Set the 'Shovels[i].gameObject.SetActive' to false.
                         2 - Create a for loop inside of the current loop, which will loop through the current 'Shovels[i]' child count,  and change the child at the index of 'j' value 'SetActive' of gamevject to false :
          
           1- Initialize a int variable to 0.
           2- Condition is going to be a method call. (j < Shovels[i].transform.childCount).
           3- Iteration : j++ which will increase j by 1.
         
         */
        for (int i = 0; i < Shovels.Length; i++)
        {
            // Clears every shovel and all its markers so the previous question's picture does not
            // remain.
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
        //1- Set a for loop which will go until ThisCalc.Length - 1 : because the last number is handled individually.
        //1- There's a statement that affects the number whether the i is 0 or 1....If it's 0, number is equal to 'CalcRnd.getRandom()'. else : number is 'unitRnd.getRandom()'
        //2- Set the thisCalc[i] sequence to number.

        for (int i = 0; i < ThisCalc.Length - 1; i++)
        {
            // Only the first operand uses CalcRnd (1 to 10); later ones use unitRnd (1 to 9). The
            // last element is the answer slot and is not set here.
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

        // Return value ignored; this call only refreshes Result and tempInstance for the caller's
        // loop test.
        GetResult();
    }

    /// <summary>
    /// Carries the last built question from GetResult to PutQ.
    /// </summary>
    private MyEquations tempInstance;

    /// <summary>
    /// Gets the result.
    /// </summary>
    /// <returns><c>true</c>, if result was gotten, <c>false</c> otherwise.</returns>

    private bool GetResult()
    {
        //1- Do the following at the start of Equation if statements:

        /** 1- Create a variable named 'first' of int type, for example, and set it to (equationIndex == 0) ? SimpleCalculation[0].currentNumber : MultipleCalculation[0]. currentNumber.
         * Same for 'second', and 'third'.
         2- Create a variable named 'Result' and set it to (equationIndex == 0) (use the equation Index) ? first - second  :first - second - third;
         3- Create a string of 'first' type which will be equal to (first.ToString() + " - " + second.ToString()) : if (equationIndex == 0). else : (first.ToString + " - " + second.ToString() + " - " + third.ToString()). Name it 'MyEquation'.
         4- Create a 'Temp' struct variable, that will hold the 'first' string.
         */

        if (equationIndex == 0)
        {
            int first = SimpleCalculation[0].currentNumber; int second = SimpleCalculation[1].currentNumber;

            // Stored in the field, so DoClick comparison and PutQ choices use this value.
            this.Result = first - second;

            string MyEquation = first.ToString() + " - " + second.ToString();

            tempInstance = new MyEquations() { eqString = MyEquation };

            // True means reject: the difference is not positive or more than five would be taken
            // away.
            return (Result <= 0 || second > 5) ?  true : false;
        }


        int first_multiple = MultipleCalculation[0].currentNumber; int second_multiple = MultipleCalculation[1].currentNumber;
        int third_multiple = MultipleCalculation[2].currentNumber;

        this.Result = first_multiple - second_multiple - third_multiple;

        string MyEquationMultiple = first_multiple.ToString() + " - " + second_multiple.ToString() + " - " + third_multiple.ToString();

        tempInstance = new MyEquations() { eqString = MyEquationMultiple };

        // In three-operand questions only the second operand is capped at 5; the third is limited
        // only by the positive-result rule.
        return (Result <= 0 || second_multiple > 5) ? true : false;
    }

    /// <summary>
    /// Dos the answer click.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="type">Type.</param>
    /// 

    private void DoAnswerClick(GameObject target, MouseEventType type)
    {
        //1- if type is 0 (OnMouseDown), the do the following :
            /**
             *1 - Create a variable named targetIndex and set it equal to System.Array.IndexOf(TreesNumbers, target);
             2- Play the click FX sound with 'sManager';
             3- Set CanClick to false;
             4- Go to 'target', scale it to 0.9f, using 0.1f.
             5- On complete, go to target.transform, scale it up to 1f, using 0.1f. on complete do another process : 
             
             * 1- If equationIndex == 0, then call 'SetResult' method, passing it the targetIndex, 2, and SimpleCalculation as parameters.
             * 2- else, call 'SetResult' methof, passing it the targetIndex, 3, and MultipleCalcuation.
             * Don't forget to make both of the conditions return.
             
             
             
             
             */
        if (type == MouseEventType.Clicked && canClick == true)
        {
            // canClick is set to false here and is reset by ShovelsDisplay after a correct pick or
            // by ResetNumber after a wrong one.
            int targetIndex = System.Array.IndexOf(TreesNumbers, target);
            sManager.Play(ClickFXClip);
            canClick = false;
            target.transform.DOScale(0.9f, 0.1f).OnComplete(delegate {
                target.transform.DOScale(1f, 0.1f).OnComplete(delegate {
                    if (equationIndex == 0)
                    {
                        // 2 and 3 are the answer slot positions in each calculation array, after
                        // the operands.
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
        //1- Create a variable named 'number' which will equal to ResultNumberSequence[tIndex].currentNumber.
        //2- Set the arr[currIndex] to number.
        //3- If the number is equal to Result :
        /**
         
         1- Debug "Good!".
         2- Go to 'arr[currIndex]' and go to it's numbers[0] value, and change it's scale to 1, with 0.3 duration.
         *on complete: 
         *1- Go to 'ResultNumberSequence[tIndex]' and set the scale to 0 with a 0 duration.
         *on complete : 
         *1- Create a Vector 3 variable, called 'OldPos, and pass to it the position of 'ResultNumberSequence[tIndex]'.parent.transform.position,
         *2- Go to 'ResultNumberSequence[tIndex]', and fade it's parent FadeRenderer to 0 over 1f duration.
         *3- Go to that parent, and call the DOMove method passing it the position of 'Pos', with 1f duration, and with a delay 0.15f. and no snapping, DOMove(Pos.position, 1f, false).SetDelay(0.15f).
         *on complete: 
         *1- Set 'ResultNumberSequence[tIndex]' parent transform position to OldPos.
         *2- Play GoodFXClip, Instantiate StarsFx.
         *3- Increase calculatedEquationsIndex value by 1;
         *4- If calculatedEquationsIndex value is 3, then increase equationIndex by 1.
         *5- If calculatedEquationsIndex value is bigger than or equal to 6, then invoke DoEndGame method, and return;
         *7- else, invoke PutQ method using 1 second.
         
         else : 
         
         1 - sManager.Play(BadFX), 2- if (lifeHud.decreaseLifes() <= 0, then : 1 - Debug.Log("END BAD!"). 2 - call DOTween.KillAll. 3 - Die from the game with 0 and return.
         3- Make canClick equal to true;
         4- Call ResetNumber method. 1st Parameter the 'currIndex';. 2nd Parameter : 'arr'. 
         
         */
        int number = ResultNumberSequence[tIndex].currentNumber;
        // The picked number is written into the answer slot even when wrong; ResetNumber later
        // shrinks it away.
        arr[currIndex].setNumber(number);

        if(number == Result)
        {
            Debug.Log("Good!");
            arr[currIndex].numbers[0].transform.DOScale(1f, 0.3f).OnComplete(delegate {
                ResultNumberSequence[tIndex].transform.DOScale(0, 0f).OnComplete(delegate {
                    // Stored so the tree can be moved back after flying to Pos, ready for reuse in
                    // the next question.
                    ClickedTreeInitPosition = ResultNumberSequence[tIndex].transform.parent.transform.position;
                    ResultNumberSequence[tIndex].transform.parent.transform.GetComponent<SpriteRenderer>().DOFade(0f, 1f).SetDelay(.1f);
                    ResultNumberSequence[tIndex].transform.parent.transform.DOMove(Pos.position, 1f, false).SetDelay(0.15f).OnComplete(delegate
                    {
                        ResultNumberSequence[tIndex].transform.parent.transform.position = ClickedTreeInitPosition;
                        sManager.Play(GoodFXClip);
                        Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
                        calculatedEquationsIndex += 1;
                        // Exactly on the third correct answer the equation type advances once;
                        // later counts leave it alone.
                        if(calculatedEquationsIndex == 3)
                        {
                            equationIndex += 1;
                        }
                        if(calculatedEquationsIndex >= 6)
                        {
                            Invoke("DoEndGame", 1f);
                            return;
                        }
                        // PutQ reads equationIndex afresh, so the new type applies from the next
                        // question.
                        Invoke("PutQ", 1f);
                    });
                
                } );
            
            } );

        }
        else
        {
            sManager.Play(BadFXClip);
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END BAD!");
                // Kills running tweens before leaving so no pending callback runs after die(0).
                DOTween.KillAll();
                die(0);
                return;
            }
            ResetNumber(currIndex, arr);
            // The wrong tree cannot be picked again in this question; PutQ re-enables it.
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
        // The wrong digit stays visible for one second before shrinking; clicking resumes only
        // after that.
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
        die(1);
    }
}
