/*
 * When canFollow is set, moves this object each frame to the mouse's world position, with z forced
 * to 10.
 */
using UnityEngine;

public class CamController : MonoBehaviour
{
    public bool canFollow;

    // Update is called once per frame
    void Update()
    {
        if (canFollow)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = 10;
            transform.position = pos;
        }
    }
}
