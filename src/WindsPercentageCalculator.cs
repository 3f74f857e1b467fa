/*
 * Holds a wind's score, which WindController adds to and resets.
 */
using UnityEngine;

public class WindsPercentageCalculator : MonoBehaviour
{
	public int percentage;
}
