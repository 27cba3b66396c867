// Stand-in for LeanTween (global namespace, LeanTweenType): the easing curves the game passes to setEase by name.
public enum LeanTweenType
{
	easeInOutCubic,
	easeInSine,
}
