/// <summary>
/// Whether an event choice is open to everyone or only when the party has the choice's class.
/// </summary>
public enum GameEventChoiceCondition
{
	NoCondition,
	ClassCondition
}
