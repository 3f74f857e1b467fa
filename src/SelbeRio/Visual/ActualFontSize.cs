using UnityEngine;
using UnityEngine.UI;

namespace SelbeRio.Visual
{
	/// <summary>
	/// Also runs in the editor. Each frame it copies the size Best Fit chose for the Text on this
	/// object.
	/// </summary>
	[ExecuteInEditMode]
	public class ActualFontSize : MonoBehaviour
	{
		public float FontSize;

		// Start is called before the first frame update
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
			FontSize = GetComponent<Text>().cachedTextGenerator.fontSizeUsedForBestFit;
		}
	}
}
