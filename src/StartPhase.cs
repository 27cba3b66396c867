/// <summary>
/// The opening phase of a fight, before anyone acts.
/// </summary>
public class StartPhase
{
	/// <summary>
	/// The fight event being started; null when a scene stages the fight without one.
	/// </summary>
	public readonly BaseFightGameEvent Fight;

	public StartPhase(BaseFightGameEvent fight)
	{
		Fight = fight;
	}
}
