using UnityEngine;

namespace SelbeRio.Interface
{
	public class LifeHUD : MonoBehaviour
	{
		/// <summary>
		/// One icon per life; a hidden icon is a lost life.
		/// </summary>
		public GameObject[] lifes;

		/// <summary>
		/// Hides the last icon still showing and returns how many still show.
		/// </summary>
		public int decreaseLifes()
		{
			int left = 0;
			bool lost = false;
			for (int i = lifes.Length - 1; i >= 0; i--)
			{
				if (!lifes[i].activeSelf)
				{
					continue;
				}

				if (lost)
				{
					left++;
				}
				else
				{
					lifes[i].SetActive(false);
					lost = true;
				}
			}

			return left;
		}
	}
}
