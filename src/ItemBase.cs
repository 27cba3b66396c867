/// <summary>
/// Base usable item; UseItem does nothing and returns false.
/// </summary>
public class ItemBase
{
    public virtual bool UseItem(float x, float y)
    {
        return false;
    }
}
