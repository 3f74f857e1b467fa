// Stand-in for DOTween: a small working replacement written for this project.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Linear comes first, so an Ease that was never set (default) plays linearly.
	public enum Ease
	{
		Linear,
		InBack,
		OutBack,
		InOutBack,
		OutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum RotateMode
	{
		FastBeyond360,
		LocalAxisAdd
	}

	public enum ShakeRandomnessMode
	{
		Full
	}
}
