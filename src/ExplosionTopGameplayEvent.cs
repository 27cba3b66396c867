/// <summary>
/// Sent to the current event when a bomb explodes on the top row, next to the enemy; a bombable
/// door opens for a while (BaseAI.OnGameplayEvent).
/// </summary>
public class ExplosionTopGameplayEvent : BaseGameplayEvent
{
}
