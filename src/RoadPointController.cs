/*
 * A point in the road graph whose neighbours are listed in connectedPoints.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadPointController : MonoBehaviour
{
    public List<RoadPointController> connectedPoints;
}
