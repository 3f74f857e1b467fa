/*
 * Flies a spawned object across or up the screen with DOTween, shakes it, and reacts to clicks on
 * it. Start picks the path from the starting x: objects that start near x -12 fly right and
 * objects near x 12 fly left, while any other start rises; Update destroys the object once it
 * leaves those bounds. On MouseDown while main.canClick is set, the name of the current
 * ObjectSequence child decides the result: names containing "bird" cost a life, anything else
 * counts as photographed. A photographed object zooms the camera, grows the Barr scale, jumps
 * away, and then triggers the win check. All counters and the input gate live on the shared
 * MainScript.
 */
using DG.Tweening;
using SelbeRio.Events;
using SelbeRio.Visual;
using SelbeRio.Sound;
using System;
using UnityEngine;

public class BirdsDestroyer : MonoBehaviour
{
    #region private vars
    /// <summary>
    /// Shared game state: the click gate, life HUD, sounds, progress bar scale and photo counters.
    /// </summary>
    MainScript main;
    GameObject Cam;
    #endregion

    private void Start()
    {
        // Both lookups use scene object names, so objects named "SCRIPT" and "aparat_cadru" must
        // exist when Start runs, or the click handler later works on null.
        main = GameObject.Find("SCRIPT").GetComponent<MainScript>();
        Cam = GameObject.Find("aparat_cadru");
        // Example: a spawn at x -11.5 falls in [-12,-11] and moves to x 13 over 6 s, and a spawn
        // at x 11.5 moves to x -13. Update destroys the object once x passes ±12 (or y reaches 7
        // on the rising path), before the tween reaches its end.
        if (transform.position.x >= -12f && transform.position.x <= -11f)
        {
            transform.DOMoveX(13, 6.0f).SetEase(Ease.Linear);
        }
        else
        if (transform.position.x <= 12f && transform.position.x >= 11f)
        {
            transform.DOMoveX(-13f, 6.0f).SetEase(Ease.Linear);
        }
        else
        {
            transform.DOMoveY(8f, 6.0f).SetEase(Ease.Linear);
        }

        // The 7 s shake outlasts the 6 s flight, so it keeps running until Update destroys the
        // object.
        transform.DOShakeRotation(7, 45, 5, 90, true, ShakeRandomnessMode.Full);
        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DoBirdClick;
    }

    private void DoBirdClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            if (main.canClick)
            {
                var tSequence = target.GetComponent<ObjectSequence>();
                // The clicked object's collider is disabled in both branches, so each object can
                // be scored or penalised only once.
                if (tSequence.CurrentChild.name.Contains("bird"))
                {
                    Debug.Log("Bad!");
                    main.sManager.Play(main.BadFXClip);
                    target.GetComponent<BoxCollider2D>().enabled = false;
                    // decreaseLifes' return value is taken as the lives left; at zero or below,
                    // input is closed before die(BAD).
                    if (main.lifeHud.decreaseLifes() <= 0)
                    {
                        Debug.Log("END GAME BAD!");
                        main.canClick = false;
                        main.die(MainScript.BAD);
                    }

                }
                else
                {
                    Debug.Log("Good!");
                    // Killing without completing leaves the object where it was clicked, so the
                    // jump below starts from there.
                    transform.DOKill(false);
                    // The bar takes the current scaleIndex, and then the index grows for the next
                    // hit; e.g. scaleIndex 0.2 and increaseIndex 0.2 give 0.2 on the first hit and
                    // 0.4 on the second.
                    main.Barr.transform.DOScaleX(main.scaleIndex, 0.3f);
                    main.scaleIndex += main.increaseIndex;
                    // Camera follow is paused for the zoom pulse (1 to 1.2 in 0.3 s, back to 1 in
                    // 0.2 s) and restored when the zoom-out ends.
                    Cam.GetComponent<CamController>().canFollow = false;
                    target.GetComponent<BoxCollider2D>().enabled = false;
                    main.sManager.Play(main.CameraFXClip);
                    Cam.transform.DOScale(1.2f, 0.3f).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        Cam.transform.DOScale(1f, 0.2f).OnComplete(delegate ()
                         {
                             Cam.GetComponent<CamController>().canFollow = true;
                         });
                        // The counter rises when the zoom-in finishes, well before the jump ends,
                        // so the win check below already sees it.
                        main.PhotographedBirds++;
                        target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetDelay(0.2f);
                        // The jump to (0,-6) (power 4, one jump, 1.3 s) runs alongside the 1.5 s
                        // fade, both after 0.2 s, and the object is destroyed when the jump ends.
                        target.transform.DOJump(new Vector3(0, -6, 0), 4, 1, 1.3f).SetDelay(0.2f).OnComplete(delegate ()
                        {
                            Destroy(target);
                            // The win check runs after the target is destroyed. Everything is
                            // stopped (tweens, spawner coroutines and input) before die(GOOD) is
                            // called.
                            if (main.PhotographedBirds >= main.ToPhotographed)
                            {
                                Debug.Log("END GAME GOOD!");
                                DOTween.KillAll();
                                main.canClick = false;
                                main.GetComponent<BirdsSpawner>().StopAllCoroutines();
                                foreach (BirdsSpawner spawner in main.GetComponents<BirdsSpawner>())
                                {
                                    spawner.StopAllCoroutines();
                                }
                                main.GetComponent<ObstacleSpawner>().StopAllCoroutines();
                                main.die(MainScript.GOOD);                             
                            }
                        });
                    });
                }

            }
        }
    }

    private void Update()
    {
        // Killing the tweens before Destroy keeps the move and shake tweens from running on a
        // destroyed transform.
        if (transform.position.y >= 7f || transform.position.x < -12f || transform.position.x > 12f)
        {
            transform.DOKill(false);
            Destroy(gameObject);
        }
    }
}
