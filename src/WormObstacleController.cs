/*
 * Clamps the obstacle value to 1..31 and shows it on two digit sequences.
 */
using SelbeRio.Visual;
using UnityEngine;

public class WormObstacleController : MonoBehaviour
{
    public int number;

    public ObjectSequence thisObjectSequence;
    public ObjectSequence[] numberObjectSequences;

    void Start()
    {
        if (number < 1)
        {
            number = 1;
        }else if (number > 31)
        {
            number = 31;
        }

        // Example: 23 shows tens 2 and ones 3, while 7 hides the tens digit and moves 7 to the
        // local origin.
        if (number < 10)
        {
            numberObjectSequences[1].gameObject.SetActive(false);
            numberObjectSequences[0].setCurrentChildIndex(number);
            numberObjectSequences[0].transform.localPosition = Vector3.zero;
        }else
        {
            numberObjectSequences[1].setCurrentChildIndex(number / 10);
            numberObjectSequences[0].setCurrentChildIndex(number % 10);
        }
    }
}
