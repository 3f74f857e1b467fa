/*
 * Scrolls the object left from its start and snaps it back every tileSizeZ units.
 */
using UnityEngine;

namespace SelbeRio.Visual
{
	public class BackgroundRepeater : MonoBehaviour
	{
		public float scrollSpeed;
		public float tileSizeZ;

		private Vector3 startPosition;

		// Start is called before the first frame update
		private void Start()
		{
			startPosition = transform.position;
		}

		private void Update()
		{
			// With speed 2, tile 10 and time 6, the offset is 12, which wraps to 2.
			var newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
			transform.position = startPosition + Vector3.left * newPosition;
		}
	}
}
