/*
 * Runs a two-question cloud arithmetic exercise. PutQ picks A and B, shows that many clouds and
 * stores the expected answer: a sum for the first question, a difference for the second. The
 * player selects an answer slot for A, B or the result, then clicks a number button to write a
 * digit into it; OK compares the entries with aNr, bNr and resultNr. A wrong check costs a life
 * and clears the entries. A right one plays an effect whose end calls LoadNextQuestion, which
 * builds the second question and ends the game after it.
 */
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using UnityEngine;
using System;
using SelbeRio.Events;
using SelbeRio.Sound;
using DG.Tweening;

public class CountClouds : MainGameScript
{
    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject[] aClouds;
    public GameObject[] bClouds;
    public GameObject[] questions;
    public MultiDimensionalSpriteArray[] questionANumbers;
    public ObjectSequence[] questionBNumbers;
    public GameObject[] numbersToClick;
    public ObjectSequence[] aNumbers;
    public ObjectSequence bNumber;
    public ObjectSequence[] resultNumbers;
    public GameObject[] mathSigns;
    public GameObject okButton;
    public GameObject eraserButton;
    public GameObject[] aAndBCaptions;

    public GameObject blackScreen;

    public bool canClick;

    /// <summary>
    /// 0 for the first question, 1 for the second; it indexes questions, questionANumbers and
    /// questionBNumbers, and reaching 2 wins the game.
    /// </summary>
    int questionIndex;

    int aNr;
    int bNr;
    int resultNr;

    /// <summary>
    /// Digit sequence of the selected answer slot, or null; its parent is the slot object that is
    /// dimmed while selected.
    /// </summary>
    ObjectSequence mathNumber;

    float result0InitalXPos;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip clickFXClip;
    SoundClip badFXClip;

    /// <summary>
    /// Cleared by each OK press and set again when a digit is written or a question is built, so
    /// the same entries can't be checked twice.
    /// </summary>
    private bool canCheck = true;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, SoundGroups.SFX);
        badFXClip = sManager.addSound(badFX, SoundGroups.SFX);
        clickFXClip = sManager.addSound(clickFX, SoundGroups.SFX);

        // Saved so ResetNumbers can return the ones slot here when the result has two digits;
        // one-digit results move it to x 3.5.
        result0InitalXPos = resultNumbers[0].transform.parent.position.x;

        foreach (GameObject obj in numbersToClick)
        {
            // A button's position in numbersToClick is the digit it writes, because
            // NumbersToClickClicked looks it up with Array.IndexOf.
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += NumbersToClickClicked;
        }

        foreach (ObjectSequence obj in aNumbers)
        {
            // Listeners sit on each slot's parent, so the handlers receive the slot object and
            // fetch the ObjectSequence from its first child.
            obj.transform.parent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ANumberClicked;
        }

        bNumber.transform.parent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += BNumberClicked;

        foreach (ObjectSequence obj in resultNumbers)
        {
            obj.transform.parent.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ResultNumberClicked;
        }

        okButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += OkButtonClicked;
        eraserButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += EraserButtonClicked;

        // Runs last because PutQ calls ResetNumbers, which reads result0InitalXPos.
        PutQ();
    }

    private void OkButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick && canCheck)
        {
            canCheck = false;
            int aValue = 0;

            // The tens slot is shown only when aNr is 10 or more, so its state decides between one
            // and two digits; tens 1 and ones 3 read as 13.
            if (!aNumbers[1].transform.parent.gameObject.activeSelf)
            {
                aValue = aNumbers[0].CurrentChildIndex;
            }
            else
            {
                aValue = aNumbers[1].CurrentChildIndex * 10 + aNumbers[0].CurrentChildIndex;
            }

            // A, B and the result are checked in that order, and the first mismatch ends the
            // check.
            if (aValue != aNr)
            {
                BadResult();
                return;
            }

            if (bNumber.CurrentChildIndex != bNr)
            {
                BadResult();
                return;
            }

            int resultVal = 0;

            if (!resultNumbers[1].transform.parent.gameObject.activeSelf)
            {
                resultVal = resultNumbers[0].CurrentChildIndex;
            }
            else
            {
                resultVal = resultNumbers[1].CurrentChildIndex * 10 + resultNumbers[0].CurrentChildIndex;
            }

            if (resultVal != resultNr)
            {
                BadResult();
                return;
            }

            // Good answer
            canClick = false;
            Debug.Log("GOOD RESULT");

            sManager.Play(goodFXClip);

            // The next question waits until the effect reports it is done; canClick, already
            // cleared, keeps input off meanwhile.
            Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += LoadNextQuestion;
        }

    }

    /// <summary>
    /// Plays the bad sound and takes a life; when decreaseLifes returns zero or less the game ends
    /// as lost. Otherwise entries and selection are cleared, and canCheck stays false until a new
    /// digit is written.
    /// </summary>
    void BadResult()
    {
        Debug.Log("BAD RESULT");
        sManager.Play(badFXClip);
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("END GAME BAD!");
            die((int)ResultID.Lost);
            return;
        }

        ResetNumbers();
    }

    /// <summary>
    /// Hides the selected slot's digit so a new one can be written; the slot stays selected.
    /// </summary>
    private void EraserButtonClicked(GameObject target, MouseEventType type)
    {
        if(mathNumber == null)
        {
            return;
        }

        if (type == MouseEventType.MouseDown && canClick)
        {
            sManager.Play(clickFXClip);
            mathNumber.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A, B and result slots all share the same selection logic through SelectMathNumber.
    /// </summary>
    void ANumberClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            SelectMathNumber(target, target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>());
        }
    }

    void BNumberClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            SelectMathNumber(target, target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>());
        }
    }

    void ResultNumberClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            SelectMathNumber(target, target.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>());
        }
    }

    /// <summary>
    /// Toggles the selection: the newly selected slot is dimmed to alpha 0.3 and the previous one
    /// restored to 1. Clicking the selected slot again only deselects it; clicking another moves
    /// the selection there.
    /// </summary>
    void SelectMathNumber(GameObject targetObject, ObjectSequence targetSequence)
    {
        sManager.Play(clickFXClip);

        if (mathNumber != null)
        {
            ObjectSequence previous = mathNumber;

            // mathNumber's parent is the same object that was passed as targetObject when it was
            // selected, so this undoes that dimming.
            SpriteRenderer prevSR = mathNumber.transform.parent.gameObject.GetComponent<SpriteRenderer>();
            prevSR.color = new Color(prevSR.color.r, prevSR.color.g, prevSR.color.b, 1.0f);
            mathNumber = null;

            if (previous != targetSequence)
            {
                mathNumber = targetSequence;
                SpriteRenderer targetSR = targetObject.GetComponent<SpriteRenderer>();
                targetSR.color = new Color(targetSR.color.r, targetSR.color.g, targetSR.color.b, 0.30f);
            }
        }
        else
        {
            mathNumber = targetSequence;
            SpriteRenderer targetSR = targetObject.GetComponent<SpriteRenderer>();
            targetSR.color = new Color(targetSR.color.r, targetSR.color.g, targetSR.color.b, 0.30f);
        }
    }

    /// <summary>
    /// Writes a digit only into a selected slot whose digit is hidden, so a filled slot must be
    /// erased before it can change.
    /// </summary>
    private void NumbersToClickClicked(GameObject target, MouseEventType type)
    {
        if (mathNumber == null)
        {
            return;
        }

        if (type == MouseEventType.MouseDown && canClick && !mathNumber.gameObject.activeSelf)
        {
            // The button's index is the digit, e.g. the fourth button writes 3; index 0 is refused
            // when the selected slot's name contains "1".
            int index = Array.IndexOf(numbersToClick, target);

            if (index == 0 && mathNumber.name.Contains("1"))
            {
                return;
            }

            sManager.Play(clickFXClip);
            mathNumber.setCurrentChildIndex(index);
            mathNumber.gameObject.SetActive(true);
            // A fresh digit re-enables OK after a failed check.
            canCheck = true;
        }
    }

    /// <summary>
    /// After the second question the game is won. Otherwise the black screen fades in over 0.5 s,
    /// captions and signs are swapped and PutQ rebuilds while hidden, then the screen fades out
    /// again.
    /// </summary>
    void LoadNextQuestion(ParticleSystemEvent target)
    {
        questionIndex++;
        if (questionIndex >= 2)
        {
            Debug.Log("END GAME GOOD");
            die((int)ResultID.Won);
            return;
        }

        blackScreen.GetComponent<SpriteRenderer>().DOFade(1.0f, 0.5f).OnComplete(() =>
        {
            aAndBCaptions[0].SetActive(false);
            aAndBCaptions[1].SetActive(false);
            mathSigns[0].SetActive(false);
            mathSigns[1].SetActive(true);
            PutQ();
            blackScreen.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.5f);
        });
    }

    /// <summary>
    /// Ranges by question: first A 5..15, B 1..5, result A+B 6..20; second A 10..20, B 2..5, result
    /// A−B 5..18. aClouds therefore needs at least 20 entries and bClouds at least 5.
    /// </summary>
    void PutQ()
    {
        // reset clouds
        for (int i = 0; i < aClouds.Length; i++)
        {
            if (aClouds[i].activeSelf)
            {
                aClouds[i].SetActive(false);
            }

            // For the second question every A cloud is moved 4 units to the right.
            if (questionIndex == 1)
            {
                aClouds[i].transform.position = new Vector3(aClouds[i].transform.position.x + 4.0f, aClouds[i].transform.position.y, 0);
            }
        }

        for (int i = 0; i < bClouds.Length; i++)
        {
            if (bClouds[i].activeSelf)
            {
                bClouds[i].SetActive(false);
            }
        }

        int aMin = 5;
        int aMax = 15;
        // choose question
        if (questionIndex == 0)
        {
            if (!questions[0].activeSelf)
            {
                questions[0].SetActive(true);
            }

            if (questions[1].activeSelf)
            {
                questions[1].SetActive(false);
            }
        }
        else if (questionIndex == 1)
        {
            aMin = 10;
            aMax = 20;

            if (questions[0].activeSelf)
            {
                questions[0].SetActive(false);
            }

            if (!questions[1].activeSelf)
            {
                questions[1].SetActive(true);
            }
        }

        // generate A
        aNr = UnityEngine.Random.Range(aMin, aMax + 1);
        // aNr came from an exclusive-max Random.Range, so aMax + 1 makes aMax reachable. A
        // one-digit A hides both the tens digit in the question and the tens answer slot.
        if (aNr < 10)
        {
            if (questionANumbers[questionIndex][1].gameObject.activeSelf)
            {
                questionANumbers[questionIndex][1].gameObject.SetActive(false);
            }

            questionANumbers[questionIndex][0].setCurrentChildIndex(aNr);

            if (aNumbers[1].transform.parent.gameObject.activeSelf)
            {
                aNumbers[1].transform.parent.gameObject.SetActive(false);
            }

            aNumbers[0].setCurrentChildIndex(0);
        }
        else
        {
            if (!questionANumbers[questionIndex][1].gameObject.activeSelf)
            {
                questionANumbers[questionIndex][1].gameObject.SetActive(true);
            }

            // e.g. aNr 17 shows 1 in the tens digit and 7 in the ones digit.
            questionANumbers[questionIndex][1].setCurrentChildIndex(aNr / 10);
            questionANumbers[questionIndex][0].setCurrentChildIndex(aNr % 10);

            if (!aNumbers[1].transform.parent.gameObject.activeSelf)
            {
                aNumbers[1].transform.parent.gameObject.SetActive(true);
            }

            aNumbers[0].setCurrentChildIndex(0);
            aNumbers[1].setCurrentChildIndex(0);
        }

        // Shows the first aNr clouds, one per unit of A.
        for (int i = 0; i < aNr; i++)
        {
            aClouds[i].SetActive(true);
        }

        // generate B
        int minRand = 1;
        int maxRand = 5;

        if (questionIndex == 1)
        {
            minRand = 2;
        }

        // Exclusive maximum again, so B ranges over minRand..5.
        bNr = UnityEngine.Random.Range(minRand, maxRand + 1);

        questionBNumbers[questionIndex].setCurrentChildIndex(bNr);

        bNumber.setCurrentChildIndex(0);

        // The first question shows B as separate clouds. The second marks the last bNr shown A
        // clouds by activating their first child, e.g. aNr 12 and bNr 3 mark indexes 11, 10 and 9.
        if (questionIndex == 0)
        {
            for (int i = 0; i < bNr; i++)
            {
                bClouds[i].SetActive(true);
            }
        }
        else
        {
            for (int i = aNr - 1; i > aNr - 1 - bNr; i--)
            {
                aClouds[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        // results
        resultNr = questionIndex == 0 ? aNr + bNr : aNr - bNr;

        // resultNr is set before this call because ResetNumbers lays out one or two result slots
        // from it.
        ResetNumbers();

        canCheck = true;
        canClick = true;
    }

    /// <summary>
    /// Clears the selection and hides every entered digit while the slots stay visible, then lays
    /// out the result slots from resultNr.
    /// </summary>
    void ResetNumbers()
    {
        if (mathNumber != null)
        {
            SpriteRenderer sr = mathNumber.transform.parent.gameObject.GetComponent<SpriteRenderer>();
            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1.0f);
            mathNumber = null;
        }

        aNumbers[0].gameObject.SetActive(false);
        aNumbers[1].gameObject.SetActive(false);
        bNumber.gameObject.SetActive(false);
        resultNumbers[0].gameObject.SetActive(false);
        resultNumbers[1].gameObject.SetActive(false);

        if (resultNr < 10)
        {
            if (resultNumbers[1].transform.parent.gameObject.activeSelf)
            {
                resultNumbers[1].transform.parent.gameObject.SetActive(false);
            }

            // The y for the slot comes from the digit child; two-digit results below restore the
            // saved x instead of 3.5.
            resultNumbers[0].transform.parent.position = new Vector3(3.5f, resultNumbers[0].transform.position.y, 0.0f);

            resultNumbers[0].setCurrentChildIndex(0);
        }
        else
        {
            if (!resultNumbers[1].transform.parent.gameObject.activeSelf)
            {
                resultNumbers[1].transform.parent.gameObject.SetActive(true);
            }

            resultNumbers[0].transform.parent.position = new Vector3(result0InitalXPos, resultNumbers[0].transform.position.y, 0.0f);

            resultNumbers[0].setCurrentChildIndex(0);
            resultNumbers[1].setCurrentChildIndex(0);
        }
    }
}
