/// <summary>
/// The type to define the base class for the event special effect.
/// </summary>
public abstract class EventSpecialEffect
{
	public EventSpecialEffectType Type;

	public abstract bool IsBenediction();
	/// <summary>
	/// This is the number of fights the effect lasts, 1 by default.
	/// </summary>
	public int RemainingFight = 1;

	public void SetEventSpecialEffect(EventSpecialEffectType type)
	{
		this.Type = type;
	}

	/// <summary>
	/// InitializeEffect is call after the constructor. Where MainGameplay.Instance exist.
	/// </summary>
	public virtual void InitializeEffect()
	{
	}

	public virtual void StopEffect()
	{
	}

	public virtual void UpdateInGame()
	{
	}

	public virtual void StartFight()
	{
	}

	public override string ToString()
	{
		return GetType().ToString();
	}
}
