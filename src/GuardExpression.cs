/// <summary>
/// Face of the tutorial guard. The number indexes CanvasTutoMessage.GuardExpressions, so the order
/// follows those sprites.
/// </summary>
public enum GuardExpression
{
	Neutral,
	Pointing,
	Happy,
	OhNo
}
