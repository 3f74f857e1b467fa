using UnityEngine;

namespace SelbeRio.Events
{
	/// <summary>
	/// Raises ParticleSystemDone once, when the ParticleSystem on this object has stopped playing.
	/// </summary>
	public class ParticleSystemEvent : MonoBehaviour
	{
		public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

		public event ParticlySystemDoneDelegate ParticleSystemDone;

		private bool isDone;

		// Checked in Update, not Awake, so callers can subscribe right after Instantiate.
		private void Update()
		{
			if (isDone)
			{
				return;
			}

			var system = GetComponent<ParticleSystem>();
			if (system != null && !system.isStopped)
			{
				return;
			}

			isDone = true;
			if (ParticleSystemDone != null)
			{
				ParticleSystemDone(this);
			}
		}
	}
}
