/*
 * Runs a pair-matching game. PutQ scatters rocksToInstantiate pairs of rocks, and the two rocks of
 * a pair share one rock variant and one symbol index. The player clicks two rocks: equal symbol
 * indices remove both with an effect, and unequal ones cost a life. Clicks land on each rock's
 * current child, while rocks holds the roots, so the list shrinks by two per match. When it
 * empties, the end of the good effect wins the game.
 */
using SelbeRio.Events;
using System.Collections.Generic;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using SelbeRio.Interface;
using SelbeRio.Sound;
using UnityEngine;

public class MatchSymbolsInCave : MainGameScript
{
    public int rocksToInstantiate = 25;

    public AudioClip goodFX;
    public AudioClip clickFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;

    public GameObject symbolPrefab;
    public GameObject rockPrefab;

    public ParticleSystemCleaner matchEffectPrefab;
    public ParticleSystemCleaner goodEffectPrefab;

    public bool canClick;

    private Randomizer rndRock;
    private Randomizer rndSymbol;

    private List<GameObject> rocks;
    private GameObject firstRockClicked;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip clickFXClip;
    private SoundClip badFXClip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, SoundGroups.SFX);
        badFXClip = sManager.addSound(badFX, SoundGroups.SFX);
        clickFXClip = sManager.addSound(clickFX, SoundGroups.SFX);

        PutQ();
    }

    private void PutQ()
    {
        rocks = new List<GameObject>();
        rndRock = new Randomizer(0, 1, false);
        rndSymbol = new Randomizer(0, 15, false);

        for (int i = 0; i < rocksToInstantiate; i++)
        {
            Vector3 rockCoords = GetRockCoords();
            GameObject rock = Instantiate(rockPrefab, rockCoords, Quaternion.identity);
            ObjectSequence rockSeq = rock.GetComponent<ObjectSequence>();

            // Reset when its rule reports no numbers left, so drawing continues past the pool.
            if (!rndRock.randomRule.hasNumbersLeft())
            {
                rndRock.randomRule.Reset();
            }

            rockSeq.setCurrentChildIndex(rndRock.getRandom());

            GameObject symbol = Instantiate(symbolPrefab, rockCoords, Quaternion.identity);
            // The symbol is parented to the rock's current child, which is the object that gets
            // the click listener, so GetSymbolIndex finds it among the clicked object's children.
            symbol.transform.parent = rockSeq.CurrentChild.transform;
            ObjectSequence symbolSeq = symbol.GetComponent<ObjectSequence>();

            rockSeq.CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += RockClicked;

            if (!rndSymbol.randomRule.hasNumbersLeft())
            {
                rndSymbol.randomRule.Reset();
            }

            symbolSeq.setCurrentChildIndex(rndSymbol.getRandom());

            // Added before the twin's position is drawn, so the twin also keeps clear of this
            // rock.
            rocks.Add(rock);

            // instantiating second half
            Vector3 rockCoords2 = GetRockCoords();
            GameObject rock2 = Instantiate(rockPrefab, rockCoords2, Quaternion.identity);
            ObjectSequence rockSeq2 = rock2.GetComponent<ObjectSequence>();
            // The twin copies the variant and symbol index. Matching compares only symbol indices,
            // so rocks from different pairs with equal indices also match.
            rockSeq2.setCurrentChildIndex(rockSeq.CurrentChildIndex);

            GameObject symbol2 = Instantiate(symbolPrefab, rockCoords2, Quaternion.identity);
            symbol2.transform.parent = rockSeq2.CurrentChild.transform;
            ObjectSequence symbolSeq2 = symbol2.GetComponent<ObjectSequence>();

            rockSeq2.CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += RockClicked;

            symbolSeq2.setCurrentChildIndex(symbolSeq.CurrentChildIndex);

            rocks.Add(rock2);

        }
        canClick = true;
    }

    /// <summary>
    /// Draws points in x -6.44..6.74 and y 6.80..30 until one lies at a squared distance of at
    /// least 3.3 (about 1.82 units) from every rock already in rocks, which must exist first.
    /// </summary>
    private Vector3 GetRockCoords()
    {
        Vector3 coords = Vector3.zero;
        bool isRepeatingCoords = false;

        do
        {
            coords = new Vector3(Random.Range(-6.44f, 6.74f), Random.Range(6.80f, 30f));
            isRepeatingCoords = false;

            foreach (GameObject rock in rocks)
            {
                if ((rock.transform.position - coords).sqrMagnitude < 3.3f)
                {
                    isRepeatingCoords = true;
                    break;
                }
            }

        } while (isRepeatingCoords == true);

        return coords;
    }

    private void RockClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown && canClick)
        {
            // The first click selects and tints the rock. Clicking the same rock again falls
            // through to the reset below and clears the selection.
            if (firstRockClicked == null)
            {
                sManager.Play(clickFXClip);
                firstRockClicked = target;
                target.GetComponent<SpriteRenderer>().color = new Color(0.0f, 1f, 0.95686275f);
                return;
            }
            else if (target != firstRockClicked)
            {
                // checking index of symbol inside

                int firstSymbolIndex = GetSymbolIndex(firstRockClicked.transform);
                int secondSymbolIndex = GetSymbolIndex(target.transform);

                if (firstSymbolIndex != -1 && secondSymbolIndex != -1 && firstSymbolIndex == secondSymbolIndex)
                {
                    // good answer
                    Debug.Log("GOOD CLICK");

                    sManager.Play(goodFXClip);

                    Instantiate(matchEffectPrefab, firstRockClicked.transform.position, Quaternion.identity);
                    // rocks holds roots, so the parent is removed from the list; only the clicked
                    // child is destroyed.
                    rocks.Remove(firstRockClicked.transform.parent.gameObject);
                    Destroy(firstRockClicked);

                    Instantiate(matchEffectPrefab, target.transform.position, Quaternion.identity);
                    rocks.Remove(target.transform.parent.gameObject);
                    // Destroy takes effect at the end of the frame, so target's SpriteRenderer is
                    // still reachable below.
                    Destroy(target);

                    if (rocks.Count == 0)
                    {
                        Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                    }
                }
                else
                {
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);
                    // At zero or fewer lives the game ends and the method returns with the
                    // selection left unchanged.
                    if (lifeHUD.decreaseLifes() <= 0)
                    {
                        canClick = false;
                        Debug.Log("END GAME BAD!");
                        die((int)ResultID.Lost);
                        return;
                    }
                    firstRockClicked.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }

            // Any second click, match or not, clears the selection and untints the clicked rock.
            firstRockClicked = null;
            target.GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    /// <summary>
    /// Returns the CurrentChildIndex of the first direct child whose name contains "symbols", or -1
    /// when none does; RockClicked requires both indices to be found.
    /// </summary>
    private int GetSymbolIndex(Transform target)
    {
        int result = -1;
        foreach (Transform child in target)
        {
            if (child.name.Contains("symbols"))
            {
                result = child.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Called when the final good effect ends.
    /// </summary>
    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        canClick = false;
        die((int)ResultID.Won);
    }

}
