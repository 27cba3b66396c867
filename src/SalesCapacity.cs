/// <summary>
/// La classe mercenaire. Active les promotions avec la valeur de la capacité.
/// </summary>
class SalesCapacity : BaseCapacity
{
    /// <summary>
    /// Constructeur par défaut.
    /// </summary>
    public SalesCapacity()
    {

    }

    /// <summary>
    /// Active les promotions et garde la plus grande valeur de promotion.
    /// </summary>
    public override void Apply(HeroGroupView group)
    {
        MainGameplay.Instance.Sales = true;

        // Several sales groups may apply; only the largest value is kept, and an equal value
        // overwrites harmlessly.
        if (MainGameplay.Instance.SalesValue <= m_value)
        {
            MainGameplay.Instance.SalesValue = m_value;
        }
    }

    /// <summary>
    /// Clears the sale for every group at once, even if another sales group is still applied, since
    /// only one shared flag and value exist.
    /// </summary>
    internal override void UnApply(HeroGroupView group)
    {
        MainGameplay.Instance.Sales = false;
        MainGameplay.Instance.SalesValue = 0;
    }
}
