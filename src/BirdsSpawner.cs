/*
 * Spawns birds forever from a coroutine started in Start, one every delay seconds, passing an
 * index drawn from BirdRnd to setCurrentChildIndex. With FlyOn_X a bird starts at the minX or maxX
 * edge at a random height between minY and maxY. Otherwise it starts at a random X between minX
 * and maxX on the minY line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SelbeRio.Visual;
using SelbeRio.GameUtil;

public class BirdsSpawner : MonoBehaviour
{
    public ObjectSequence Birds;

    public float minX;
    public float maxX;

    public float minY;
    public float maxY;

    public float delay;

    private Randomizer BirdRnd;

    public bool FlyOn_X;

    void Start()
    {
        BirdRnd = new Randomizer(0, 4);
        StartCoroutine(DoSpawn());
    }

    public IEnumerator DoSpawn()
    {
        while (true)
        {
            Vector3 position;
            if (FlyOn_X)
            {
                // Integer Random.Range excludes its maximum, so this yields 0 or 1 evenly: 0
                // spawns at minX, 1 at maxX.
                if (Random.Range(0, 2) == 0)
                {
                    position = new Vector3(minX, Random.Range(minY, maxY), 0);
                }
                else
                {
                    position = new Vector3(maxX, Random.Range(minY, maxY), 0);
                }
            }
            else
            {
                position = new Vector3(Random.Range(minX, maxX), minY);
            }

            ObjectSequence obj = Instantiate(Birds, position, Quaternion.identity);
            obj.setCurrentChildIndex(BirdRnd.getRandom());
            yield return new WaitForSeconds(delay);
        }
    }
}
