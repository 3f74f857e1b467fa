/*
 * Names the two road points a road joins; cutting the road unlinks them.
 */
using UnityEngine;
public class RoadController : MonoBehaviour
{
    public RoadPointController[] pointsToConnect;
}
