/*
 * Makes the enemy hop over the board in a fixed tour, damaging each case it lands on. It then
 * jumps back and stays attackable for AttackCD seconds before repeating.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AICavalier : BaseAI
{
    public float JumpCD = 0.7f;
    public float AttackCD = 5.6f;
    public int Damage = 2;

    /// <summary>
    /// Consecutive points differ by 1 and 2 on the two axes, and the eight cover every cell of a
    /// 0–2 grid except (1,1).
    /// </summary>
    Vector2Int[] points = new Vector2Int[] {new Vector2Int(1,2),new Vector2Int(0,0),new Vector2Int(2,1),new Vector2Int(0,2),new Vector2Int(1,0),new Vector2Int(2,2),new Vector2Int(0,1),new Vector2Int(2,0)};
    public AICavalier(EnemyView enemy) : base(enemy)
    { 
        var parameters = enemy.Informations.AIParams as List<FieldData>;
        JumpCD = parameters[0].FloatValue;
        AttackCD = parameters[1].FloatValue;
        Damage = parameters[2].IntValue;
    }

    protected override IEnumerator Start()
    {
        yield return new WaitForSeconds(5f);

        // Life is checked only between tours; with JumpCD 0.7 each tour waits 8 × 0.85 = 6.8 s
        // plus jump times.
        while (m_enemy.IsAlive)
        {
            m_target = GetTarget();
            m_enemy.Attackable = false;
            foreach (var point in points)
            {
                var bc = MainGameplay.Instance.Board.GetCaseAt(point.x,point.y);
                yield return JumpToCase(bc);
                yield return new WaitForSeconds(0.15f);
                bc.DoDamage(Damage);
                yield return new WaitForSeconds(JumpCD);
            }
            
            yield return JumpBack();
            yield return new WaitForSeconds(0.25f);
            m_enemy.Attackable = true;
            yield return new WaitForSeconds(AttackCD);
        }
    }
}
