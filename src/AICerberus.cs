/*
 * Drives a three-headed enemy's fireball attack. The constructor reads its attack and fireball
 * settings from the enemy's AIParams list, and BeforeStart stores the world positions of three
 * head child transforms. Attack1 picks one head at random, plays that head's animation and a
 * sound, then after a fixed delay spawns a splitting bullet at that head's stored position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AICerberus : BaseAI
{
    public float LittleFireballSpeed = 1f;
    public AttackType LittleFireballDamage;
    public AIAttackDefinition Attack;

    private Vector3[] m_headPositions = new Vector3[3];

    public AICerberus(EnemyView enemy) : base (enemy)
    {
        // The list needs at least two entries: entry 0 gives the attack definition and fireball
        // speed, entry 1 the action sequences and the split damage type.
        List<FieldData> data = enemy.Informations.AIParams;

        Attack = data[0].AttackDefinition;
        ListActions = data[1].ListSequenceActions;
        LittleFireballSpeed = data[0].FloatValue;
        LittleFireballDamage = data[1].AttackTypeValue;
    }

    public override void BeforeStart()
    {
        // Transform.Find returns null when the named child is missing, which would throw here.
        m_headPositions[0] = m_enemy.SpriteRenderer.transform.Find("HeadPosition_Left").position;
        m_headPositions[1] = m_enemy.SpriteRenderer.transform.Find("HeadPosition_Middle").position;
        m_headPositions[2] = m_enemy.SpriteRenderer.transform.Find("HeadPosition_Right").position;
    }

    protected override IEnumerator Attack1()
    {
        string animation = "Attack";
        // The integer Random.Range excludes its upper bound, so rand is 0, 1 or 2; for example, 2
        // plays "AttackRight" and spawns at m_headPositions[2].
        int rand = UnityEngine.Random.Range(0, 3);
        if (rand == 0)
            animation += "Left";
        else if (rand == 1)
            animation += "Middle";
        else if (rand == 2)
            animation += "Right";

        m_enemy.PlayAction(animation, false);

        SoundsManager.PlaySound("event:/SFX/Enemy/cerberus/SFX_Cerberus_attack_01");

        yield return new WaitForSeconds(0.8f);

        BulletSplitCursed bullet = ResourcesManager.Instance.Instantiate<BulletSplitCursed>(ResourcesCollection.Fight, ResourcesFight.BulletCerberus);
        bullet.Speed = Attack.BulletSpeed;
        bullet.Damage = GetDamage(Attack.AttackValue);
        bullet.transform.position = m_headPositions[rand];
        // The split values go to the bullet for the smaller fireballs it produces.
        bullet.SplitDamage = GetDamage(LittleFireballDamage);
        bullet.SplitSpeed = LittleFireballSpeed;
    }
}
