/*
 * Steers a worm head toward the mouse each frame and grows or cuts a tail on trigger hits.
 * "number" objects add circles chained through TailController.followTarget, with the running count
 * capped at 31. "obstacle" objects subtract their value and remove that many circles from the tail
 * end. The count is shown on two digit sequences, and reaching zero ends the game badly, while
 * EndGame ends it well. isEnd stops steering once either end happens.
 */
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Interface;
using SelbeRio.Sound;
using SelbeRio.Visual;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WormController : MainGameScript
{
    public float moveSpeed = 0.1f;

    public AudioClip goodFxSound;
    public AudioClip badFxSound;

    public ParticleSystemCleaner poofEffectPrefab;
    public GameObject circlePrefab;

    public ObjectSequence[] numbers;
    public DOTweenAnimation bgAnimation;

    public bool isEnd = false;

    private Vector3 mousePosition;
    private Transform thisTransform;
    /// <summary>
    /// End of the tail chain: it starts as the head itself, each new circle follows the previous
    /// end, and removal walks back through followTarget.
    /// </summary>
    private Transform lastCircle;

    private Randomizer rndNumber;
    /// <summary>
    /// Tail length and displayed value, kept equal to the number of circles, from 0 to 31. It
    /// starts at 0, so hitting an obstacle before collecting anything removes nothing and ends the
    /// game.
    /// </summary>
    private int number;

    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    
    void Awake()
    {
        thisTransform = transform;
        lastCircle = thisTransform;

        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WormController_TriggerEntered;
    }

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFxSound, "SFX");
        badFXClip = sManager.addSound(badFxSound, "SFX");
    }

    private void WormController_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {

        if (other.tag == "obstacle")
        {
            sManager.Play(badFXClip);
            Debug.Log("BAD OBSTACLE HIT");

            Instantiate(poofEffectPrefab, other.transform.position, Quaternion.identity);

            WormObstacleController wormObstacle = other.gameObject.GetComponent<WormObstacleController>();
            
            // Example: with 5 circles and obstacle 8, only 5 are removed and the count drops to 0;
            // with 10 and obstacle 3, 3 are removed and 7 remain.
            int circlesToDestroy = wormObstacle.number;
            if (number < wormObstacle.number)
            {
                circlesToDestroy = number;
                number = 0;
            }else{
                number -= wormObstacle.number;
            }

            UpdateNumber();

            // Each step reads the TailController on the tail end, moves lastCircle back to what it
            // followed, and destroys it. circlesToDestroy never exceeds the circle count, so the
            // head itself is never reached.
            for (int i = 0; i < circlesToDestroy; i++)
            {
                TailController tcController = lastCircle.gameObject.GetComponent<TailController>();
                lastCircle = tcController.followTarget;
                Destroy(tcController.gameObject);
            }
            Destroy(other.gameObject);

            if (number == 0)
            {
                isEnd = true;
                bgAnimation.DOKill();
                Debug.Log("END GAME BAD");
                die(BAD);
                return;
            }
        }else if (other.tag == "number")
        {
            sManager.Play(goodFXClip);

            WormNumberController numberObject = other.gameObject.GetComponent<WormNumberController>();
            int numberToAdd = numberObject.number;

            number += numberObject.number;
            // Example: 28 plus a 6 gives 34, so only 6-(34-31)=3 circles are added and the count
            // stays at 31.
            if (number > 31)
            {
                numberToAdd = numberObject.number - (number - 31);
                number = 31;
            }

            UpdateNumber();

            for (int i = 0; i < numberToAdd; i++)
            {
                // Each new circle spawns one unit left of the current tail end and follows it.
                Vector3 spawnPosition = new Vector3(lastCircle.position.x - 1, lastCircle.position.y, 0);
                GameObject circle = Instantiate(circlePrefab, spawnPosition, Quaternion.identity);
                circle.GetComponent<TailController>().followTarget = lastCircle;
                lastCircle = circle.transform;
            }

            Destroy(other.gameObject);
        }
    }

    /// <summary>
    /// Below 10, the tens digit is hidden and the ones digit moves to x -0.05. Otherwise both show
    /// with ones at x 0.095, e.g. 23 gives tens 2 and ones 3.
    /// </summary>
    private void UpdateNumber()
    {
        if(number < 10)
        {
            if (numbers[1].gameObject.activeSelf)
            {
                numbers[1].gameObject.SetActive(false);
            }

            if(numbers[0].transform.localPosition.x != -0.05f)
            {
                numbers[0].transform.localPosition = new Vector3(-0.05f, numbers[0].transform.localPosition.y, 0);
            }

            numbers[0].setCurrentChildIndex(number);
        }else{
            if (!numbers[1].gameObject.activeSelf)
            {
                numbers[1].gameObject.SetActive(true);
            }

            numbers[1].setCurrentChildIndex(number / 10);
            if (numbers[0].transform.localPosition.x != 0.095f)
            {
                numbers[0].transform.localPosition = new Vector3(0.095f, numbers[0].transform.localPosition.y, 0);
            }

            numbers[0].setCurrentChildIndex(number % 10);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isEnd)
        {
            return;
        }

        mousePosition = Input.mousePosition;
        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
        mousePosition.z = 0;

        // MoveTowards moves at most moveSpeed units per frame, so the actual speed depends on
        // frame rate.
        thisTransform.position = Vector2.MoveTowards(thisTransform.position, mousePosition, moveSpeed);

        thisTransform.LookAt2D(mousePosition);

        // The head is clamped to y between -5 and 5 after the move.
        if(thisTransform.position.y < -5)
        {
            thisTransform.position = new Vector3(thisTransform.position.x, -5, 0);
        }

        if (thisTransform.position.y > 5)
        {
            thisTransform.position = new Vector3(thisTransform.position.x, 5, 0);
        }
    }

    public void EndGame()
    {
        sManager.Play(goodFXClip);
        isEnd = true;
        bgAnimation.DOKill();
        Debug.Log("END GAME GOOD");
        die(GOOD);
    }
}
