/*
 * Each frame places this object followDistance away from followTarget, on the line toward its
 * current position.
 */
using UnityEngine;

public class TailController : MonoBehaviour
{
    public float followDistance = 0.75f;
    public Transform followTarget;

    Vector3 toFollow;
    Transform thisTransform;

    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        toFollow = (followTarget.position - thisTransform.position);
        // Example: target at (2,0,0), tail at origin, distance 0.75 gives (1.25,0,0).
        thisTransform.position = followTarget.position - toFollow.normalized * followDistance;
    }
}
