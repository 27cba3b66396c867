/// <summary>
/// Priority of an actor action, set on each action of the prefabs: a playing action is only
/// replaced by one that weighs at least as much, so higher numbers weigh more. The code names none
/// of them.
/// </summary>
public enum ActionWeight
{
}
