using UnityEngine;

namespace SelbeRio.Visual
{
	public class FloatingText : MonoBehaviour
	{
		/// <summary>
		/// Builds a text object at position with a physics body and launches it up and to the
		/// right, toward a point offset by three times the text's size.
		/// </summary>
		public static void makeFloatingText(string text, Vector3 position, Color c, string font)
		{
			var go = new GameObject("floatingT");
			go.transform.position = position;
			var newT = go.AddComponent<TextMesh>();
			newT.color = c;
			// Resources.Load returns null when no font exists at this path, leaving the font
			// unset.
			newT.font = Resources.Load(font, typeof(Font)) as Font;
			go.AddComponent<Rigidbody2D>();
			newT.text = text;
			Geom.launchObj(go, go.transform.position, new Vector3(
				go.transform.position.x + newT.GetComponent<Renderer>().bounds.size.x * 3,
				go.transform.position.y + newT.GetComponent<Renderer>().bounds.size.y * 3,
				go.transform.position.z), 40);
		}
	}
}
