using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>
	/// One per scene. Each game calls reset first, so the sounds of an earlier scene go.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		private static SoundManager instance;

		public static SoundManager getInstance()
		{
			if (instance == null)
			{
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			}

			return instance;
		}

		/// <summary>
		/// Drops the instance with every sound added to it; the next getInstance makes a new one.
		/// </summary>
		public static void reset()
		{
			if (instance != null)
			{
				Destroy(instance.gameObject);
			}

			instance = null;
		}

		/// <summary>
		/// Every group plays alike; the group only names the kind of sound (SoundGroups).
		/// </summary>
		public SoundClip addSound(AudioClip clip, string group)
		{
			var source = gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			return new SoundClip(source);
		}

		public void Play(SoundClip clip)
		{
			clip.source.volume = clip.RelativeVolume;
			clip.source.Play();
		}

		public bool IsPlaying(SoundClip clip)
		{
			return clip.source.isPlaying;
		}

		private void OnDestroy()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
