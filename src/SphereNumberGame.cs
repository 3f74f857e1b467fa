/*
 * Runs a round-based game in which several spheres show distinct numbers and the player must click
 * the one with the largest value. Start registers DoSphereClick on every sphere once, records the
 * parents' positions and calls PutQ. PutQ labels the spheres, shows a random animal and raises the
 * spheres through SphereDisplay before enabling clicks. A correct click flies the sphere to point,
 * plays a glow that FadewGlow shrinks, and after the animal fades either schedules the next PutQ
 * or the good ending. A wrong click disables that sphere's collider and costs a life.
 */
using UnityEngine;
using SelbeRio.Interface;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Events;
using DG.Tweening;
using SelbeRio.Sound;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
public class SphereNumberGame : MainGameScript
{
    /// <summary>
    /// Wraps a value so List.Contains in PutQ compares entries by their field through struct value
    /// equality.
    /// </summary>
    public struct Number
    {
        public int number;
    }
    [Header("Audio")]
    public AudioClip ClickFX;
    public AudioClip GoodFX;
    public AudioClip BadFX;


    public LifeHUD lifeHud;
    private Randomizer AnimalRnd;
    private int animalIndex;
    private Randomizer NumberRandom;
    public ObjectSequence ElinaHead;
    public ObjectSequence[] SphereSequence;
    private int NumberIndex;
    public ObjectSequenceNumberDisplay[] Numbers;
    /// <summary>
    /// Only ever added to, so a value drawn in one round is not drawn again in any later round.
    /// </summary>
    private List<Number> UsedNumbers = new List<Number>();
    private List<int> MyNumbers = new List<int>();
    private int maxNumber;
    public ParticleSystemCleaner StarsFX;
    public ObjectSequence AnimalSequence;
    public Transform point;
    public GameObject[] Glow;

    public Ease easyStyle;
    public float Yvalue;
    /// <summary>
    /// Parent positions are saved once; each round returns the spheres here before they rise by
    /// Yvalue.
    /// </summary>
    private Vector3[] SphereInitPostions;

    private SoundManager sManager;
    private SoundClip GoodFXClip, BadFXClip, ClickFXClip;

    [ReadOnly]
    public int Asked;
    public int ToAsk;

    void Start()
    {
        /**Set up the sound manager and sound clips created from unity audio files*/
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(BadFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");

        AnimalRnd = new Randomizer(0, AnimalSequence.SavedComponents.Length - 1, true);
        NumberRandom = new Randomizer(10,30, true);
        foreach (ObjectSequence item in SphereSequence)
        {
            // Handlers are added only here, once per sphere, and stay in place across rounds.
            item.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoSphereClick;
        }
        SphereInitPostions = new Vector3[SphereSequence.Length];
        for (int i = 0; i < SphereSequence.Length; i++)
        {
            SphereInitPostions[i] = SphereSequence[i].transform.parent.transform.position;
        }
        PutQ();

    }
    void PutQ()
    {
        MyNumbers.Clear();

        // Numbers and SphereSequence share indices, so label i belongs to sphere i.
        for (int i = 0; i < Numbers.Length; i++)
        {
            Numbers[i].gameObject.SetActive(true);
            Number n;
            // Redraws until the value is not already in UsedNumbers.
            do
            {
                NumberIndex = NumberRandom.getRandom();
                n = new Number() { number = NumberIndex };
            } while (UsedNumbers.Contains(n));
            UsedNumbers.Add(n);
            MyNumbers.Add(NumberIndex);

            Numbers[i].setNumber(NumberIndex);
            // Undoes the previous round: a wrong click disabled the collider, and a correct one
            // faded the sprite and moved and shrank the parents.
            SphereSequence[i].GetComponent<CircleCollider2D>().enabled = true;
            SphereSequence[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0);

            SphereSequence[i].transform.parent.transform.position = SphereInitPostions[i];
            SphereSequence[i].transform.parent.transform.DOScale(1, 0);
        }

        // The largest value is the right answer. For example, 12, 27 and 19 give 27.
        maxNumber = MyNumbers.Max();

        // A random animal child is shown each round and fades out after a correct answer.
        animalIndex = AnimalRnd.getRandom();
        AnimalSequence.setCurrentChildIndex(animalIndex);
        AnimalSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(1, 0.5f);

        Debug.Log(" Asking for " + maxNumber);
        StartCoroutine(SphereDisplay());
    }

    IEnumerator SphereDisplay()
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < SphereSequence.Length; i++)
        {
            // Each sphere rises by Yvalue over 1 second, starting 0.2 seconds after the previous
            // one; with three spheres, input returns after 0.3 + 3 × 0.2 + 0.8 = 1.7 seconds.
            SphereSequence[i].transform.parent.transform.DOMove(new Vector3(SphereSequence[i].transform.parent.transform.position.x, SphereSequence[i].transform.parent.transform.position.y + Yvalue, 0), 1);
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.8f);
        CanClick = true;
    }
    public bool CanClick = true;

    void DoSphereClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MOUSE_DOWN && CanClick == true)
        {
            int targetIndex = System.Array.IndexOf(SphereSequence, target);
            int n = Numbers[targetIndex].currentNumber;
        sManager.Play(ClickFXClip);
            // Input locks at once; a wrong pick turns it back on in the tween callback, while a
            // correct pick leaves it off until the next SphereDisplay.
            CanClick = false;
            // Press effect: the sphere scales to 0.85 over 0.2 seconds, then back to 1; the answer
            // is judged when the shrink completes.
            target.transform.parent.transform.DOScale(0.85f, 0.2f).SetEase(easyStyle).OnComplete(() =>
           {
               target.transform.parent.transform.DOScale(1, 0.1f).SetDelay(0.05f).SetEase(easyStyle);
               if (n == maxNumber)
               {
                   Asked++;
                   Debug.Log("Good!");
                   Instantiate(StarsFX, target.transform.position, Quaternion.identity);
                   ElinaHead.setCurrentChildIndex(1);
                   sManager.Play(GoodFXClip);

                   for (int i = 0; i < SphereSequence.Length; i++)
                   {
                       if (i != targetIndex)
                       {
                           SphereSequence[i].transform.parent.transform.DOScale(0, 0.2f);
                       }
                   }
                   target.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
                   Numbers[targetIndex].gameObject.SetActive(false);
                   // Glow is indexed by the sphere, so each sphere has its own effect, spawned at
                   // point.
                   target.transform.parent.transform.DOMove(point.position, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                  {
                      var glow = Instantiate(Glow[targetIndex], point.position, Quaternion.identity);
                      StartCoroutine(FadewGlow(glow));
                      // The animal fades after 1.5 seconds; then the game either ends or calls
                      // PutQ after another 1.5 seconds.
                      AnimalSequence.CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).SetDelay(1.5f).OnComplete(() =>
                      {
                          if (Asked >= ToAsk)
                          {
                              Invoke("DoEndGame", 1.5f);
                              return;
                          }
                          Invoke("PutQ", 1.5f);

                      });
                  });
               }
               else
               {
                sManager.Play(BadFXClip);

                   Debug.Log("Bad!");
                   CanClick = true;
                   ElinaHead.setCurrentChildIndex(2);
                   // The wrong sphere can't be clicked again this round; PutQ turns its collider
                   // back on.
                   target.GetComponent<CircleCollider2D>().enabled = false;
                   if (lifeHud.decreaseLifes() <= 0)
                   {
                       Debug.Log("END GAME BAD!");
                       // Stops all running tweens before die(BAD), and the return skips the head
                       // reset.
                       DOTween.KillAll();
                    die(BAD);
                       return;
                   }
               }
               // Runs after a correct pick and after a wrong one that leaves lives, returning the
               // head to child 0 after one second.
               StartCoroutine(ResetFelinaHead());
           });
        }
    }
    IEnumerator FadewGlow(GameObject glow)
    {
        yield return new WaitForSeconds(0.3f);
        var GlowSys = glow.GetComponent<ParticleSystem>();
        var main = GlowSys.main;
        // Shrinks the start size from 20 to 0 in 21 steps 0.05 seconds apart, about 1.05 seconds,
        // then destroys the glow.
        for (int i = 20; i >= 0; i--)
        {
            main.startSize = i;
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(glow);
    }
    IEnumerator ResetFelinaHead()
    {
        yield return new WaitForSeconds(1.0f);
        ElinaHead.setCurrentChildIndex(0);
    }
    void DoEndGame()
    {
        Debug.Log("EDN GAME GOOD!");
        die(GOOD);

    }
}
