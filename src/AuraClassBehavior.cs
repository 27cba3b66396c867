/// <summary>
/// Base for classes whose aura works only during a fight: StartFight marks the fight and re-enters
/// the group's case to apply the aura, EndFight clears the mark, and both then call
/// RemoveEffect(0).
/// </summary>
public class AuraClassBehavior : BaseClassBehavior
{
    protected bool m_inFight;
    
    internal override void StartFight(HeroGroupView playerGroup)
    {
        m_inFight = true;
        if (playerGroup.GetCase() != null)
            EnterCase(playerGroup, playerGroup.GetCase());
        
        RemoveEffect(0);
    }

    internal override void EndFight(HeroGroupView playerGroup)
    {
        m_inFight = false;
        
        RemoveEffect(0);
    }
}
