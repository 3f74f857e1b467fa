/*
 * Slides this obstacle linearly to x 14 over 10 seconds, then destroys it. A click on its current
 * child plays MainScript's bad sound and turns off that child's PolygonCollider2D.
 */
using SelbeRio.Visual;
using DG.Tweening;
using UnityEngine;
using SelbeRio.Events;

public class ObstacleController : MonoBehaviour
{
    ObjectSequence Target;
    MainScript main;

    void Start()
    {
        main = GameObject.Find("SCRIPT").GetComponent<MainScript>();
        transform.DOMoveX(14, 10).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(gameObject);
        });

        Target = transform.gameObject.GetComponent<ObjectSequence>();
        // Start runs after the spawner's setCurrentChildIndex, so the chosen child is the one that
        // gets the listener.
        Target.CurrentChild.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += DoObstacleClick;
    }

    private void DoObstacleClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.MouseDown)
        {
            main.sManager.Play(main.BadFXClip);
            Debug.Log("Bad!");
            Target.CurrentChild.GetComponent<PolygonCollider2D>().enabled = false;
        }
    }
}
