/// <summary>
/// The visual side of an Entity (Entity.View). It carries no members of its own; users cast it to
/// the view kind they need, such as IActorView.
/// </summary>
public interface IEntityView
{
}
