using SelbeRio.Events;

namespace SelbeRio.Visual
{
	/// <summary>
	/// Destroys its object once its particle system is done.
	/// </summary>
	public class ParticleSystemCleaner : ParticleSystemEvent
	{
		private void Awake()
		{
			ParticleSystemDone += systemDone;
		}

		private void systemDone(ParticleSystemEvent target)
		{
			Destroy(gameObject);
		}
	}
}
