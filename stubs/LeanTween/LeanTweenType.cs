// Stand-in for LeanTween (global namespace, LeanTweenType): the easing curves a tween can follow.
public enum LeanTweenType
{
	linear,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInOutCubic,
	easeInSine,
	easeOutSine,
	easeInOutSine,
	easeInCirc,
	easeOutCirc,
	easeInBounce,
	easeOutBounce,
}
