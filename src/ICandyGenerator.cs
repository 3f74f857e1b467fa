/*
 * Abstract component the game asks for each new candy prefab.
 */
using SelbeRio;
using UnityEngine;

public abstract class ICandyGenerator : MonoBehaviour  {
    public abstract CandyCrushElement getElement();
}
