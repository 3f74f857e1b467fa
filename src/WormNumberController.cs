using SelbeRio.GameUtil;
using SelbeRio.Visual;
using UnityEngine;

public class WormNumberController : MonoBehaviour
{
    public int min = 1;
    public int number;

    public ObjectSequence thisObjectSequence;

    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with int arguments excludes the upper bound, so number runs from min to the
        // child count minus one and always has a matching sprite.
        number = Random.Range(min, thisObjectSequence.children.Length);
        thisObjectSequence.setCurrentChildIndex(number);
    }
}
