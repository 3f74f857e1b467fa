using UnityEngine;

namespace SelbeRio.Visual
{
	/// <summary>
	/// Turns a distance into a duration at a constant speed of time seconds per distance units, so
	/// a smaller time is faster.
	/// </summary>
	public class TimeCalculator
	{
		private readonly float distance;
		private readonly float time;

		public TimeCalculator(float distance, float time)
		{
			this.distance = distance;
			this.time = time;
		}

		public float calcTime(Vector3 a, Vector3 b)
		{
			return Vector3.Distance(a, b) / distance * time;
		}
	}
}
