/*
 * Hands out candy prefabs chosen by a SemiRandom randomizer over candiePrefabs and counts each one
 * given; the game instantiates the returned prefab itself.
 */
using SelbeRio.Common;
using SelbeRio.GameUtil;
using SelbeRio.GameUtil.RandomizerRules;
using System;
using UnityEngine;

[System.Serializable]
public class DefaultCandyGenerator : ICandyGenerator {
    
    //PublicVar
    public CandyCrushElement[] candiePrefabs;
    public int given = 0;
    
    //Private const
    private const int toGiveBeforeSpecial = 5;

    //Private var
    private Randomizer candyRandom;
    public void Awake()
    {
      candyRandom = Randomizer.CreateRandomizer<SemiRandom>(candiePrefabs);
    }

    public override CandyCrushElement getElement()
    {
        given++;
        // Returns the prefab asset itself, which callers clone.
        return candiePrefabs[candyRandom.getRandom()];    
      
    }









}
