/*
 * Fight event that holds one EnemyView: GetEnemyLife ignores index, truncates the enemy's life to
 * int and returns 0 with no enemy; gameplay events reach the enemy only when it is set.
 */
using UnityEngine;

public class BaseFightGameEvent : BaseGameEvent
{
    public EnemyType EnemyType;
    protected EnemyView m_enemy;

    public BaseFightGameEvent(EnemyType enemyType)
    {
        EnemyType = enemyType;
    }

    public virtual int GetEnemyLife(int index = 0)
    {
        if (m_enemy != null)
        {
            return (int) m_enemy.Life;
        }

        return 0;
    }

    internal override void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        if (m_enemy != null)
        {
            m_enemy.OnGameplayEvent(gameplayEvent);
        }
    }
}
