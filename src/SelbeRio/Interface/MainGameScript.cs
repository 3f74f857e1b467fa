using UnityEngine;

namespace SelbeRio.Interface
{
	/// <summary>
	/// Base of every game's main script.
	/// </summary>
	public class MainGameScript : MonoBehaviour
	{
		public const int GOOD = (int)ResultID.Won;
		public const int BAD = (int)ResultID.Lost;

		/// <summary>
		/// Ends the game. The host reads the result (1 won, 0 lost) as the exit code.
		/// </summary>
		public void die(int result)
		{
			Debug.Log("Game over: " + (ResultID)result);
			Application.Quit(result);
		}
	}
}
