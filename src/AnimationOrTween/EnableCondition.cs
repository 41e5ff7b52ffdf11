/*
 * Enable choice numbered 0 to 2: DoNothing, EnableThenPlay, IgnoreDisabledState.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState
	}
}
