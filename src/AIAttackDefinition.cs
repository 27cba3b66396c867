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

    /// <summary>
    /// Extra seconds a bullet takes on top of its flight time.
    /// </summary>
    public float BulletTime;
}
