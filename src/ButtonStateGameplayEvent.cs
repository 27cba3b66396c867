/// <summary>
/// Sent to the current event when a floor button changes state: Enabled while it is pressed. The
/// buttons door opens while a button is pressed (BaseAI and Tutorial0GameEvent OnGameplayEvent).
/// </summary>
public class ButtonStateGameplayEvent : BaseGameplayEvent
{
	public bool Enabled;
}
