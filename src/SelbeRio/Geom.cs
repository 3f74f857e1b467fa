using UnityEngine;

namespace SelbeRio
{
	public static class Geom
	{
		/// <summary>
		/// Gives the object's Rigidbody2D the velocity that throws it from "from" through "to" at
		/// the given launch angle in degrees, under the body's own gravity.
		/// </summary>
		public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float angle)
		{
			var body = obj.GetComponent<Rigidbody2D>();
			float gravity = -Physics2D.gravity.y * body.gravityScale;
			float rad = angle * Mathf.Deg2Rad;
			float cos = Mathf.Cos(rad);
			float sin = Mathf.Sin(rad);
			float dx = to.x - from.x;
			float distance = Mathf.Abs(dx);
			// The path is y = x tan(a) - g x^2 / (2 v^2 cos^2(a)); drop is how far it falls below
			// the straight launch line by the time it reaches the target's x.
			float drop = distance * sin / cos - (to.y - from.y);
			if (gravity <= 0 || drop <= 0)
			{
				Debug.LogWarning("launchObj: " + obj.name + " cannot reach " + to + " at " + angle + " degrees");
				return;
			}

			float speed = distance / cos * Mathf.Sqrt(gravity / (2 * drop));
			float direction = dx < 0 ? -1 : 1;
			body.velocity = new Vector2(direction * speed * cos, speed * sin);
		}
	}
}
