/*
 * Runs one road-cutting level. Each click on a road removes the link between its two points and
 * destroys the road; the lumberjack then looks for routes to every tree and walks one point along
 * the best one. Routes come from a depth-first search over the points' connectedPoints lists, and
 * the shared found flag cuts a search short once a tree is reached. If no tree can be reached, the
 * level reports 1 through LevelDone after the good effect ends. If the lumberjack steps onto a
 * tree, it reports 0. canClick blocks further cuts until each step finishes.
 */
using SelbeRio.Events;
using SelbeRio.Visual;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;
using SelbeRio.Sound;


public class CuttingTrees : MonoBehaviour
{
    /// <summary>
    /// Raised with 1 when the level is won and with 0 when the lumberjack reaches a tree.
    /// </summary>
    public event UnityAction<int> LevelDone;
    /// <summary>
    /// Sound requests by number: 0 for reaching a tree, 1 for the win and 2 for a road click.
    /// </summary>
    public event UnityAction<int> DoSound;

    public ParticleSystemCleaner goodEffectPrefab;
    public RoadPointController[] roadpoints;
    public GameObject[] roads;
    public float lumberjackMoveTime = 1f;
    public Transform lumberjackTransform;
    public SpriteRenderer lumberjackRenderer;
    public RoadPointController lumberjackCurrentPoint;
    public RoadPointController[] trees;

    public bool canClick;
    /// <summary>
    /// Set by the search once a tree sits next to a visited point, so the remaining recursive calls
    /// stop adding points. It is cleared before each neighbour's search.
    /// </summary>
    bool found;

    void Start()
    {
        foreach(GameObject road in roads)
        {
            road.GetOrAddComponent<MouseEventSystem>().MouseEvent += RoadClicked;
        }
        canClick = true;
    }

    void RoadClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                canClick = false;
                DoSound?.Invoke(2);
                // Unsubscribing before Destroy keeps a later event on this road from cutting it a
                // second time.
                target.GetComponent<MouseEventSystem>().MouseEvent -= RoadClicked;
                RoadController road = target.GetComponent<RoadController>();
                // The link is removed from both points' lists, each only if present, so the road
                // is gone from the graph in both directions before the search runs.
                if(road.pointsToConnect[0].connectedPoints.Contains(road.pointsToConnect[1]))
                {
                    road.pointsToConnect[0].connectedPoints.Remove(road.pointsToConnect[1]);
                }
                if (road.pointsToConnect[1].connectedPoints.Contains(road.pointsToConnect[0]))
                {
                    road.pointsToConnect[1].connectedPoints.Remove(road.pointsToConnect[0]);
                }
                Destroy(target);
                MoveLumberJack();
            }
            }
    }

    void MoveLumberJack()
    {
        // The route to trees[0] is the starting best and the loop below may replace it. Every list
        // begins with the lumberjack's current point.
        RoadPointController closestTree = trees[0];

        //this is the closest tree distance so far
        List<RoadPointController> closestRoad = new List<RoadPointController>();
        closestRoad = GetClosestRoad(closestRoad, lumberjackCurrentPoint, trees[0]);

        //we want to find the tree with the shortest distance to the lumberjack
        for (int i = 1; i < trees.Length; i++)
        {
            
            List<RoadPointController> newpath = new List<RoadPointController>();
            // Each tree gets its own search. For example, if trees[0]'s list is [A, B], which is
            // no route, and trees[1]'s is [A, C, T1], then trees[1] takes over although its list
            // is longer.
            newpath = GetClosestRoad(newpath, lumberjackCurrentPoint, trees[i]);

            //if this tree has a closer distance than the last one, this will be the tree the lumberjack goes to
            // Only a list that ends on its tree is a route, and any route beats a list that is none.
            if (newpath[newpath.Count - 1] == trees[i] && (closestRoad[closestRoad.Count - 1] != closestTree || newpath.Count < closestRoad.Count))
            {
                closestRoad.Clear();
                foreach (RoadPointController path in newpath)
                {
                    closestRoad.Add(path);
                }
                closestTree = trees[i];
            }
        }
        // The level is won when the best list is not a route, meaning no tree can be reached from
        // the lumberjack's point.
        bool loose = false;
        if(closestRoad.Count == 0 )
        {
            loose = true;
        }
        else
        {
            if(closestRoad[closestRoad.Count - 1] != closestTree)
            {
                loose = true;
            }
        }
        
        if(loose)
        {
            Debug.Log("END GAME GOOD");
            DoSound?.Invoke(1);
            // LevelDone(1) waits until the particle effect finishes, through GoodEffectDone.
            Instantiate<ParticleSystemCleaner>(goodEffectPrefab, Vector3.zero, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
            
        }
        else
        {
            // Index 0 is the lumberjack's own point, so index 1 is the next step. Only one point
            // is walked per cut.
            lumberjackCurrentPoint = closestRoad[1];

            // flipX is turned on when the step goes to the right and off otherwise.
            if(closestRoad[1].transform.position.x > lumberjackTransform.position.x)
            {
                if(!lumberjackRenderer.flipX)
                {
                    lumberjackRenderer.flipX = true;
                }
            }
            else
            {
                if(lumberjackRenderer.flipX)
                {
                    lumberjackRenderer.flipX = false;
                }
            }

            // The tree chosen now is captured by the lambda, so the check at the end of the tween
            // compares against it.
            lumberjackTransform.DOMove(closestRoad[1].transform.position, lumberjackMoveTime).SetEase(Ease.Linear).OnComplete(() => LumberJackMoveDone(closestTree));
        }
        
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        LevelDone?.Invoke(1);
    }

    

    /// <summary>
    /// Runs one search per neighbour of the start, each on a fresh list [start] with found cleared.
    /// The first result is kept. A later result replaces it if the kept list lacks the tree, or if
    /// both contain the tree and the new list has fewer entries. Example: from A, neighbour B gives
    /// [A, B, T] and neighbour C gives [A, C, D, T], so the first list stays because 4 is not below
    /// 3.
    /// </summary>
    List<RoadPointController> GetClosestRoad(List<RoadPointController> road, RoadPointController lumberjackPoint, RoadPointController treepoint)
    {
        List<RoadPointController> templist = new List<RoadPointController>();
        templist.Add(lumberjackPoint);
        // A point with no neighbours yields just [start], which MoveLumberJack treats as no route.
        if (lumberjackPoint.connectedPoints.Count == 0)
        {
            return templist;
        }
        
        //go throug all the neighbours
        found = false;
        templist = GetClosestRoadForNeighbour(templist, lumberjackPoint.connectedPoints[0], treepoint);

        for (int i = 1; i < lumberjackPoint.connectedPoints.Count; i++)
        {
            List<RoadPointController> templist2 = new List<RoadPointController>();
            templist2.Add(lumberjackPoint);
            found = false;
            templist2 = GetClosestRoadForNeighbour(templist2, lumberjackPoint.connectedPoints[i], treepoint);
            if(templist.Contains(treepoint) == false)
            {
                templist.Clear();
                for (int y = 0; y < templist2.Count; y++)
                {
                    templist.Add(templist2[y]);
                }
            }
            else
            {
                //new path to the tree
                if(templist2.Contains(treepoint) )
                {
                    //shorter than last path
                    if(templist2.Count < templist.Count)
                    {
                        templist.Clear();
                        for (int y = 0; y < templist2.Count; y++)
                        {
                            templist.Add(templist2[y]);
                        }
                    }
                }
            }
        }

        return templist;
    }

    /// <summary>
    /// Depth-first walk that appends each newly visited point to road and stops once found is set.
    /// Points from branches that lead nowhere stay in the list too, so its Count is the number of
    /// points visited in that search, not only the steps of the route.
    /// </summary>
    List<RoadPointController> GetClosestRoadForNeighbour(List<RoadPointController> road, RoadPointController lumberjackPoint, RoadPointController treepoint)
    {
        if (lumberjackPoint == treepoint)
        {        
          if(road.Contains(treepoint) == false)
            {
                road.Add(treepoint);
            }          
            return road;
        }
        // Once another branch has reached the tree, each later sibling call returns at once, which
        // leaves the tree as the last entry.
        if (found)
        {
            if (road.Contains(treepoint) == false)
            {
                road.Add(treepoint);
            }
            return road;
        }

        // Points already in the list are skipped, which keeps cycles in the graph from recursing
        // forever.
        if (road.Contains(lumberjackPoint) == false)
        {
            road.Add(lumberjackPoint);
            // A tree among this point's neighbours ends the search here, with found set, instead
            // of recursing into the neighbours.
            int CheckIfTree = -1;
            for (int i = 0; i < lumberjackPoint.connectedPoints.Count; i++)
            {
                if (lumberjackPoint.connectedPoints[i] == treepoint)
                {                   
                    CheckIfTree = i;
                    break;
                }
            }
            if(CheckIfTree != -1)
            {
                //we found a path to the tree
                found = true;
                road.Add(treepoint);
                return road;
                
            }

            for (int i = 0; i < lumberjackPoint.connectedPoints.Count; i++)
            {
                road = GetClosestRoadForNeighbour(road, lumberjackPoint.connectedPoints[i], treepoint);
            }
        }

        return road;

    }


    void LumberJackMoveDone(RoadPointController closestTree)
    {
        // closestTree is the tree picked before the move began. Reaching it loses the level;
        // otherwise clicks open again for the next cut.
        if(lumberjackCurrentPoint == closestTree)
        {
            Debug.Log("END LEVEL BAD");
            DoSound?.Invoke(0);
            LevelDone?.Invoke(0);
            
        }
        else
        {
            canClick = true;
        }
    }
}
