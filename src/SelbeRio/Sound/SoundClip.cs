using UnityEngine;

namespace SelbeRio.Sound
{
	/// <summary>
	/// A sound added to the SoundManager: an AudioSource on the manager's object playing one clip.
	/// </summary>
	public class SoundClip
	{
		/// <summary>
		/// The volume SoundManager.Play sets before playing.
		/// </summary>
		public float RelativeVolume = 1f;

		internal readonly AudioSource source;

		internal SoundClip(AudioSource source)
		{
			this.source = source;
		}
	}
}
