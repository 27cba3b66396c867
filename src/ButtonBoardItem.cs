/// <summary>
/// Floor button (the Button_ground prefab): pressed while a group stands on it. Each press and
/// release goes to the current event as a ButtonStateGameplayEvent, which opens or closes its door
/// (BaseAI and Tutorial0GameEvent OnGameplayEvent).
/// </summary>
public class ButtonBoardItem : BaseBoardItem
{
	public override void OnEnter(HeroGroupView currentGroup)
	{
		MainGameplay.Instance.CurrentEvent.OnGameplayEvent(new ButtonStateGameplayEvent { Enabled = true });
	}

	public override void OnExit(HeroGroupView currentGroup)
	{
		MainGameplay.Instance.CurrentEvent.OnGameplayEvent(new ButtonStateGameplayEvent { Enabled = false });
	}
}
