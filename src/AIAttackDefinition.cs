using System;

[Serializable]
public class AIAttackDefinition
{
    public AttackType AttackValue;

    /// <summary>
    /// Prefab spawned as the projectile.
    /// </summary>
    public ResourcesFight BulletResource;

    public int Damage = 1;

    public float BulletSpeed = 1f;
}
