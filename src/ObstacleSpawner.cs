/*
 * Every delay seconds, forever, spawns an Obstacle at x minX with a random y between minY and
 * maxY, passing an index drawn from ObstacleRnd to setCurrentChildIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.GameUtil;

public class ObstacleSpawner : MonoBehaviour
{
    public ObjectSequence Obstacle;

    public float minY;
    public float maxY;

    public float minX;

    public float delay;

    Randomizer ObstacleRnd;

    void Start()
    {
        ObstacleRnd = new Randomizer(0, 2);
        StartCoroutine(DoSpawn());
    }

    IEnumerator DoSpawn()
    {
        while (true)
        {
            Vector3 position = new Vector3(minX, Random.Range(minY, maxY));
            ObjectSequence obj = Instantiate(Obstacle, position, Quaternion.identity);
            // This is set right after Instantiate, before the obstacle's own Start registers its
            // click listener.
            obj.setCurrentChildIndex(ObstacleRnd.getRandom());
            yield return new WaitForSeconds(delay);
        }
    }
}
