namespace SelbeRio.Sound
{
	/// <summary>
	/// Names of the groups passed to SoundManager.addSound.
	/// </summary>
	public static class SoundGroups
	{
		public const string SFX = "SFX";
	}
}
