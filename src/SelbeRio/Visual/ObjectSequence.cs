using UnityEngine;

namespace SelbeRio.Visual
{
	/// <summary>
	/// Shows one of its direct children at a time, like the frames of a sprite sequence.
	/// </summary>
	public class ObjectSequence : MonoBehaviour
	{
		[SerializeField]
		private int currentChildIndex;

		private GameObject[] savedComponents;

		/// <summary>
		/// The frames, in child order. Filled on first use rather than in Awake, because callers pick
		/// a frame right after Instantiate and on inactive objects whose Awake has not run.
		/// </summary>
		public GameObject[] SavedComponents
		{
			get
			{
				if (savedComponents == null || savedComponents.Length == 0)
				{
					savedComponents = new GameObject[transform.childCount];
					for (int i = 0; i < savedComponents.Length; i++)
					{
						savedComponents[i] = transform.GetChild(i).gameObject;
					}
				}

				return savedComponents;
			}
		}

		public GameObject[] children
		{
			get { return SavedComponents; }
		}

		public int CurrentChildIndex
		{
			get { return currentChildIndex; }
		}

		public GameObject CurrentChild
		{
			get { return SavedComponents[currentChildIndex]; }
		}

		private void Awake()
		{
			if (SavedComponents.Length > 0)
			{
				setCurrentChildIndex(currentChildIndex);
			}
		}

		/// <summary>
		/// Shows the child at index alone.
		/// </summary>
		public void setCurrentChildIndex(int index)
		{
			var frames = SavedComponents;
			if (index < 0 || index >= frames.Length)
			{
				throw new System.ArgumentOutOfRangeException("index", index, name + " has " + frames.Length + " children");
			}

			for (int i = 0; i < frames.Length; i++)
			{
				frames[i].SetActive(i == index);
			}

			currentChildIndex = index;
		}
	}
}
