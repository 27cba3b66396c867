/// <summary>
/// An entity view that plays actor actions (ActorView, ActorViewUI); its ActorComponent tells it
/// when the running action has ended.
/// </summary>
public interface IActorView : IEntityView
{
	void EndAction();
}
