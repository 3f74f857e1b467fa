/*
 * Runs an addition quiz: PutQ draws two numbers, shows them on digit displays with matching goat
 * and kid line sprites, and frames the result slot to fill. The player types the result on a
 * numpad through TypeResult, one digit per click, tens first when the sum is 10 or more.
 * CheckResult rebuilds the typed value and either advances to the next question or end, or costs a
 * life and resets the typing. canClick gates input across handlers and tween callbacks, and
 * numIndex tracks the next result digit. cadruObj is the single frame marker, destroyed and
 * recreated as input moves. Start hides everything before the first PutQ, and later questions are
 * scheduled with Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Sound;
using SelbeRio.GameUtil;

using SelbeRio.Interface;
using DG.Tweening;
using System;


public class GatherEquationScript : MainGameScript
{
    #region Referinte
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;
    public LifeHUD lifeHud;

    public Transform MyEquation;
    public ParticleSystemCleaner StarsFX;

    public ObjectSequenceNumberDisplay[] Numbers;
    public ObjectSequence GoatLinesSequence;
    public ObjectSequence KidLinesSequence;

    public GameObject ReloadButton;
    public GameObject[] NumPad;
    public GameObject Cadru;

    /// <summary>
    /// Digit sprite of each numpad button, set to the button's index in Start and read back as the
    /// typed digit.
    /// </summary>
    private ObjectSequence[] NumPadNumbers;
    private Randomizer FirstNumberRandom, SecondNumberRandom;
    #endregion

    #region Private Vars
    private int Number_1;
    private int Number_2;
    private int resultNumber;
    public float moveIndex;
    /// <summary>
    /// Untouched local positions of the ones digits, captured before any shift.
    /// </summary>
    private Vector3 FirstTermNumberPosition;
    private Vector3 ResultTermNumberPostion;
    private SpriteRenderer[] EquationSprites;
    private GameObject cadruObj;
    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private string equation;
    /// <summary>
    /// Index into the result digits of the next slot to fill: 0 is tens, 1 is ones.
    /// </summary>
    private int numIndex;
    #endregion

    #region  Public Vars
    public GameObject Goat;
    public GameObject kid;

    public bool canClick;

    /// <summary>
    /// Count of correctly answered questions; the game ends well once it reaches ToAsk.
    /// </summary>
    [ReadOnly]
    public int Asked;
    public int ToAsk;
    #endregion

    #region unity functions
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(ClickFX, "SFX");
        goodFXClip = sManager.addSound(GoodFX, "SFX");
        badFXClip = sManager.addSound(BadFX, "SFX");

        FirstNumberRandom = new Randomizer(1, 15, true);
        SecondNumberRandom = new Randomizer(1, 5, true);

        NumPadNumbers = new ObjectSequence[NumPad.Length];

        // SetPosition shifts these digits relative to where they currently are, so PutQ restores
        // these saved positions first to keep the shift from adding up over questions.
        FirstTermNumberPosition = Numbers[0].numbers[1].transform.localPosition;
        ResultTermNumberPostion = Numbers[2].numbers[1].transform.localPosition;

        EquationSprites = MyEquation.GetComponentsInChildren<SpriteRenderer>();

        // Equation sprites start transparent; PutQ fades them in.
        for (int i = 0; i < EquationSprites.Length; i++)
        {
            EquationSprites[i].DOFade(0, 0);
            foreach (SpriteRenderer sprite in EquationSprites[i].GetComponentsInChildren<SpriteRenderer>())
            {
                sprite.DOFade(0, 0);
            }
        }

        // Button i shows digit i, so the NumPad array order defines which digit each button types.
        for (int i = 0; i < NumPadNumbers.Length; i++)
        {
            NumPadNumbers[i] = NumPad[i].transform.GetChild(0).GetComponent<ObjectSequence>();
            NumPadNumbers[i].setCurrentChildIndex(i);
            NumPad[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += TypeResult;
        }

        for (int i = 0; i < Numbers.Length; i++)
        {
            for (int j = 0; j < Numbers[i].numbers.Length; j++)
            {
                // Every digit starts at scale zero; PutQ grows only the two terms, so the result
                // stays hidden until typed.
                Numbers[i].numbers[j].transform.DOScale(0, 0);
            }
        }

        ReloadButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoResset;

        PutQ();
        StartCoroutine(NumbersDisplay());
    }
    #endregion
    #region Methods
    /// <summary>
    /// Clears the typed result and puts the frame back on the first slot to type: tens for a sum of
    /// 10 or more, ones otherwise.
    /// </summary>
    private void DoResset(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (canClick)
            {
                sManager.Play(clickFXClip);
                numIndex = 0;
                for (int i = 0; i < Numbers[2].numbers.Length; i++)
                {
                    Numbers[2].numbers[i].transform.DOScale(0, 0);
                }

                Destroy(cadruObj);
                if (resultNumber < 10)
                {
                    cadruObj = Instantiate(Cadru, Numbers[2].numbers[1].transform.position, Quaternion.identity);
                }
                else
                {
                    cadruObj = Instantiate(Cadru, Numbers[2].numbers[0].transform.position, Quaternion.identity);
                }

                cadruObj.transform.parent = MyEquation;

            }
        }
    }

    /// <summary>
    /// Slides the goat and kid groups in, draws a new equation and enables input.
    /// </summary>
    void PutQ()
    {
        Goat.transform.parent.transform.DOMoveX(-6.4f, 0.5f);
        kid.transform.parent.transform.DOMoveX(7.67f, 0.5f);
        // Redraws until the sum is below 20, the pair is new and the first term is larger; e.g.
        // 7+3 is accepted and 3+5 is rejected. Together these bound the second term to 9 or less,
        // so its display never needs the two-digit layout.
        do
        {
            Number_1 = FirstNumberRandom.getRandom();
            Number_2 = SecondNumberRandom.getRandom();
            resultNumber = Number_1 + Number_2;
            equation = Number_1 + " + " + Number_2;

        } while (resultNumber >= 20 || UsedEquations.Contains(equation) || Number_1 <= Number_2);

        UsedEquations.Add(equation);

        Numbers[0].setNumber(Number_1);
        Numbers[1].setNumber(Number_2);
        Numbers[2].setNumber(resultNumber);

        for (int i = 0; i < Numbers.Length - 1; i++)
        {
            for (int j = 0; j < Numbers[i].numbers.Length; j++)
            {
                Numbers[i].numbers[j].transform.DOScale(1, 0.3f);
            }
        }
        Numbers[0].numbers[1].transform.localPosition = FirstTermNumberPosition;
        Numbers[2].numbers[1].transform.localPosition = ResultTermNumberPostion;

        // Child index is the number minus one, e.g. 7 selects child 6, so each line sequence needs
        // at least as many children as its largest possible term.
        GoatLinesSequence.setCurrentChildIndex(Number_1 - 1);
        KidLinesSequence.setCurrentChildIndex(Number_2 - 1);

        SetPosition();

        // Input opens at once, while the equation is still fading in.
        canClick = true;

        for (int i = 0; i < EquationSprites.Length; i++)
        {
            EquationSprites[i].DOFade(1, 0.5f);
            foreach (SpriteRenderer sprite in EquationSprites[i].GetComponentsInChildren<SpriteRenderer>())
            {
                sprite.DOFade(1, 0.5f);
            }
        }
    }

    /// <summary>
    /// Single-digit values show only the ones digit, shifted left by moveIndex; the result frame is
    /// then placed on the slot typed first.
    /// </summary>
    void SetPosition()
    {
        if (Number_1 < 10)
        {
            Numbers[0].numbers[1].transform.localPosition = new Vector3(Numbers[0].numbers[1].transform.localPosition.x - moveIndex, Numbers[0].numbers[1].transform.localPosition.y, 0);
        }
        if (resultNumber < 10)
        {
            Numbers[2].numbers[1].transform.localPosition = new Vector3(Numbers[2].numbers[1].transform.localPosition.x - moveIndex, Numbers[2].numbers[1].transform.localPosition.y, 0);
            cadruObj = Instantiate(Cadru, Numbers[2].numbers[1].transform.position, Quaternion.identity);
        }
        else
        {
            cadruObj = Instantiate(Cadru, Numbers[2].numbers[0].transform.position, Quaternion.identity);
        }

        cadruObj.transform.parent = MyEquation;
    }

    /// <summary>
    /// Waits 0.3 s, then slides the numpad buttons in one after another, 0.05 s apart.
    /// </summary>
    IEnumerator NumbersDisplay()
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < NumPad.Length; i++)
        {
            NumPad[i].transform.DOLocalMoveY(-5.016823f, 0.3f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.05f);
        }
    }

    void TypeResult(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            // The button's position in NumPad also indexes NumPadNumbers, which gives the typed
            // digit.
            int targetIndex = Array.IndexOf(NumPad, target);
            if (canClick)
            {
                sManager.Play(clickFXClip);
                // Input stays closed during the press animation (0.85 then 1, 0.2 s each), so
                // extra clicks during it are ignored.
                canClick = false;
                target.transform.DOScale(0.85f, 0.2f).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    target.transform.DOScale(1, 0.2f).OnComplete(delegate ()
                    {
                        canClick = true;
                        // Two-digit case: e.g. for 12 the first click fills tens and moves the
                        // frame to ones, and the second click brings numIndex to 2, closes input
                        // and checks after 0.5 s.
                        if (resultNumber >= 10)
                        {
                            Numbers[2].numbers[numIndex].transform.DOScale(1, 0.2f);
                            Numbers[2].numbers[numIndex].setCurrentChildIndex(NumPadNumbers[targetIndex].CurrentChildIndex);
                            Destroy(cadruObj);
                            cadruObj = Instantiate(Cadru, Numbers[2].numbers[1].transform.position, Quaternion.identity);
                            numIndex++;
                            if (numIndex >= 2)
                            {
                                Destroy(cadruObj);
                                canClick = false;
                                Invoke("CheckResult", 0.5f);
                            }
                        }
                        else
                        {
                            // A single-digit result needs one click, so input closes and the check
                            // follows at once.
                            canClick = false;
                            Numbers[2].numbers[1].transform.DOScale(1, 0.2f);
                            Numbers[2].numbers[1].setCurrentChildIndex(NumPadNumbers[targetIndex].CurrentChildIndex);
                            Destroy(cadruObj);
                            Invoke("CheckResult", 0.5f);
                        }
                    });
                });
            }
        }
    }

    void CheckResult()
    {
        // Rebuilds the typed value from the digit child indices, e.g. 1 and 2 give 12; a
        // single-digit result reads only the ones slot.
        int result = resultNumber >= 10
            ? Numbers[2].numbers[0].CurrentChildIndex * 10 + Numbers[2].numbers[1].CurrentChildIndex
            : Numbers[2].numbers[1].CurrentChildIndex;
        Numbers[2].currentNumber = result;
        if (result == resultNumber)
        {
            canClick = false;
            numIndex = 0;
            Debug.Log("Good!");
            sManager.Play(goodFXClip);
            // Correct: the typed result shrinks after 0.7 s and the terms after 0.9 s, while the
            // goat and kid children are switched off, the sprites fade and the groups slide out.
            Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
            for (int i = 0; i < Numbers[2].numbers.Length; i++)
            {
                Numbers[2].numbers[i].transform.DOScale(0, 0.2f).SetDelay(0.7f);
            }

            for (int i = 0; i < Numbers.Length - 1; i++)
            {
                for (int j = 0; j < Numbers[i].numbers.Length; j++)
                {
                    Numbers[i].numbers[j].transform.DOScale(0, 0.3f).SetDelay(0.9f);
                }
            }

            for (int i = 0; i < Goat.transform.childCount; i++)
            {
                Goat.transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < kid.transform.childCount; i++)
            {
                kid.transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < EquationSprites.Length; i++)
            {
                EquationSprites[i].DOFade(0, 0.5f);
                foreach (SpriteRenderer sprite in EquationSprites[i].GetComponentsInChildren<SpriteRenderer>())
                {
                    sprite.DOFade(0, 0.5f);
                }
            }

            Goat.transform.parent.transform.DOMoveX(-13f, 0.5f);
            kid.transform.parent.transform.DOMoveX(12f, 0.5f);

            // The next PutQ comes 1 s later, after the 0.5 s slide-out has finished.
            Asked++;
            if (Asked >= ToAsk)
            {
                Invoke("DoEndGame", 0.5f);
            }
            else
            {
                Invoke("PutQ", 1);
            }
        }
        else
        {
            // Wrong: input is still closed from TypeResult, so the losing branch leaves it shut
            // for die(BAD).
            if (lifeHud.decreaseLifes() <= 0)
            {
                Debug.Log("END GAME BAD!");
                die(BAD);
            }
            else
            {

                // Otherwise the typed digits are cleared and the frame goes back to the first
                // slot, as in DoResset.
                numIndex = 0;
                for (int i = 0; i < Numbers[2].numbers.Length; i++)
                {
                    Numbers[2].numbers[i].transform.DOScale(0, 0);
                }

                canClick = true;
                Debug.Log("Bad!...Try again");
                if (resultNumber >= 10)
                {
                    cadruObj = Instantiate(Cadru, Numbers[2].numbers[0].transform.position, Quaternion.identity);
                }
                else
                {
                    cadruObj = Instantiate(Cadru, Numbers[2].numbers[1].transform.position, Quaternion.identity);
                }
                sManager.Play(badFXClip);
            }


        }
    }
    /// <summary>
    /// Equations already asked this game, stored as "a + b". PutQ's loop only exits on a new pair,
    /// so ToAsk must not exceed the number of pairs that meet its rules.
    /// </summary>
    private List<string> UsedEquations = new List<string>();

    private void DoEndGame()
    {
        Debug.Log("END GAME GOOD!");
        die(GOOD);
    }
    #endregion
}
