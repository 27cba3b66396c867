/*
 * Drives one hero unit inside a `HeroGroupView`. `Initialize` binds a `HeroInformation` and spawns
 * the visual, and `SetGroup` attaches the group and registers any leader capacity; both must run
 * before gameplay, since `Life` writes refresh the group life bar. Each frame `UpdateGameplay`
 * steps the hero toward `Destination` and, when its cooldown expires, attacks the group's target.
 * An attack plays "Attack", waits `TimeBeforeAttack`, then fires a line shot, melee slash or
 * bullet. `DoDamage` hands damage to the group, and `Hit` applies multipliers, block, dodge,
 * reduction, redirection and survival rules before `OnLifeZero` handles death.
 */
using UnityEngine;
using System.Collections;


public class HeroView : UnitView
{
    /// <summary>
    /// Set in `Initialize`; every stat property reads and writes through it.
    /// </summary>
    [HideInInspector] public HeroInformation UnitInformations;
    /// <summary>
    /// Null while the hero is standing still; `UpdateGameplay` clears it on arrival.
    /// </summary>
    [HideInInspector] public Vector3?        Destination;
    [HideInInspector] public int             IndexInGroup;
    [HideInInspector] public Transform       BulletStart;
    
    public LeaderFlagView LeaderFlag;
    /// <summary>
    /// Seconds from the start of the "Attack" action to its hit frame (set on the hero prefab).
    /// </summary>
    public float TimeBeforeAttack;

	/// <summary>
	/// Ticks down only while every attack condition in `UpdateGameplay` holds, so it freezes
	/// otherwise; an attack fires once it drops below zero.
	/// </summary>
	private float                m_damageCoolDown;
	private HeroGroupView        m_group;
	private EnemyView            m_enemy;
    private ActorView            m_view;
    private ColorModifier        m_colorModifier;
    
    //internal preventing from spamming the potion when killing with a fast attack
    //method might need a renew when adding some more unit type to the game
    private static float m_onHitPotionTimer;
    private const float m_onHitPotionCooldown = 1f;

    /// <summary>
    /// When false, hits on this hero are not counted by `IncrementHitCount`.
    /// </summary>
    private bool m_canUpdateAchievement = true;

    /// <summary>
    /// Refreshed on each `AttackNow` and reused by `GetDamageValue`; stays 1 until the first
    /// attack.
    /// </summary>
    private float m_damageMultiplier = 1;

    //#Unit interface
    public float          MoveSpeed            { get { return UnitInformations.MoveSpeed; } }
    public bool           IsAlive              { get { return m_isAlive; } }
    public bool UpdateAchievement { get {return m_canUpdateAchievement;} set { this.m_canUpdateAchievement = value; }}
    //#endregion

    public override float Life
    {
        get { return UnitInformations.Life; }
        set
        {
            UnitInformations.Life = value;
            // Needs `m_group` to be set, because every `Life` write refreshes the group's life
            // bar.
            GetGroup().UpdateLifeBar();
        }
    }

    public override float LifeMax
    {
        get { return UnitInformations.LifeMax; }
        set
        {
            UnitInformations.LifeMax = value;
        }
    }

    public override float Damage
    {
        get
        {
            return UnitInformations.Damage;
        }
        set
        {
            UnitInformations.Damage = value;
        }
    }
    

    public HeroClass                              ClassType    { get { return UnitInformations.ClassType; } }
    
    //#region MonoCallbacks

    protected override void StartInternal() { }
    
    public HeroGroupView GetGroup() { return this.m_group; }
    public void SetGroup(HeroGroupView group)
    {
        // A leader's capacity is added to the player group instance keyed by the group's class. An
        // unknown capacity is only logged, and the group is still assigned.
        m_group = group;

        if (UnitInformations.LeaderData != null)
        {
            var capacity = CapacityFactory.GetCapacity(UnitInformations.LeaderData.LeaderCapacity);
            if (capacity != null)
            {
                PlayerGameplay.Instance.GroupInstances[group.ClassType].AddCapacity(capacity);
            }
            else
            {
                Debug.LogError("cant find capacity " + UnitInformations.LeaderData.LeaderCapacity);
            }
        }
    }

    //#endregion

    public void Initialize(HeroInformation infos)
    {
        UnitInformations = infos;

        GameObject visual = null;
        if (infos.LeaderData!=null)
        {
            // Leaders use their own fight visual and color swap instead of the class visual.
            LeaderData leaderData = LeaderInformations.Instance.GetLeaderFromType(infos.LeaderData.LeaderType);

            visual = GameObject.Instantiate(ResourcesManager.Instance.GetResource(ResourcesCollection.FightVisual, leaderData.Visual));
            var swap = visual.GetComponent<ColorSwapSprite>();
            if (swap!=null)
            {
                swap.ColorsToReplace = leaderData.ColorsToReplace;
            }
        }
        else
        {
            visual = GameObject.Instantiate(HeroInformations.Instance.Heroes[UnitInformations.ClassType].GetOrLoadVisual());
            
        }
        visual.transform.SetParent(transform);
        visual.transform.localPosition = Vector3.zero;
        SpriteRenderer = visual.GetComponent<SpriteRenderer>();
        
        // Each call adds another `ColorModifier`, so `Initialize` is meant to run once per view.
        this.m_colorModifier = base.gameObject.AddComponent<ColorModifier>();
        this.m_colorModifier.SpriteRenderer = SpriteRenderer;

        // `Transform.Find` with a plain name checks only direct children of the visual; a missing
        // `BulletStart` is logged, not created.
        BulletStart = visual.transform.Find("BulletStart");
        if (BulletStart == null)
        {
            Debug.LogError("There's no BulletStart : please affect the start position of bullets to " + name);
        }
        
        // `ChangeState` works on this `ActorView`, while attacks and state checks in
        // `UpdateGameplay` use the base class's `m_actor`.
        m_view = GetComponentInChildren<ActorView>();

        // Invocations play "Spawn" once, only if their view defines that action.
        if (infos.IsInvocation && m_view.HasAction("Spawn"))
        {
            m_view.PlayAction("Spawn", false);
        }
    }

    //#Game loop
    public override void UpdateGameplay()
    {
        if (!m_isAlive || m_actor == null) {
            return;
        }
        //Movement when we change the hero's case
        if (Destination != null && !m_group.IsChargingSpell)
        {
            // Worked step: at `MoveSpeed` 0.5 and deltaTime 0.02, change is 0.01. With 0.008 left,
            // the hero snaps onto `Destination` and clears it; with 0.5 left, it moves 0.01 along
            // the direction. A "Dance" state is never replaced by Walk or Idle.
            Vector3 dir       = Destination.Value - transform.position;
            float   magnitude = dir.magnitude;
            dir.Normalize();
            float change = MoveSpeed * Time.deltaTime;
            Vector3 pos = transform.position;
            if (change >= magnitude)
            {
                pos = Destination.Value;
                Destination = null;
                if (m_actor.CurrentState.Name != "Dance")
                {
                    ChangeState("Idle");
                }
            }
            else
            {
                if (m_actor.CurrentState.Name != "Dance")
                {
                    ChangeState("Walk");
                }
                pos += dir * change;
            }
            transform.position = pos;
        }

        //Test if there's an enemy in range
        m_enemy = m_group.GetTarget();
        // `GetCase()` must be non-null here, because `GetCurrentAttackSpeed` and the row test
        // below both call into it.
        if (MainGameplay.Instance.IsInFight &&
            m_enemy != null &&
            m_enemy.Life > 0 &&
            !m_group.IsChargingSpell &&
            m_enemy.Attackable &&
            GetCase() != null)
        {
            //Attack in update to avoid coroutines
            m_damageCoolDown -= Time.deltaTime;
            
            if (m_group.ClassBehavior.CanAttack()  && 
                m_damageCoolDown < 0)
            {
                var attackSpeed = GetCurrentAttackSpeed();
                // The cooldown is 1/attackSpeed scaled by a random 0.75–1.25. For example, attack
                // speed 2 gives 0.375 to 0.625 seconds, so allied heroes do not strike in sync.
                m_damageCoolDown = Random.Range(0.75f, 1.25f) * (1.0f / attackSpeed);

                // A melee hero (`Range` 0) not on case row `Y == 2`, and not shooting in line,
                // misses. The cooldown is still spent, and "MISS" shows only for heroes that deal
                // damage.
                if (UnitInformations.Range == 0 && GetCase().Y != 2 && !this.m_group.GetShootInLine())
                {
                    if (UnitInformations.Damage > 0)
                    {
                        MainGameplayUI.Instance.AddTextFeedback(transform.position, "MISS", Color.white, new Vector3(1, 1, 1), true, 0.15f);
                    }
                }
                else
                {
                    this.m_group.SoundPlayWithCooldown(HeroGroupView.SoundedAction.Attack);
                    Attack()
                        ;
                }
            }
        }
    }

    public float GetCurrentAttackSpeed()
    {
        // Adds the case's attack-speed boost to the group's modifier rather than multiplying them.
        return GetCase().GetBoostModifier(BoostSpell.BoostType.AttackSpeed)+ m_group.GetAttackSpeedModifier();
    }
	
	private void ChangeState(string stateName)
	{
	    // Skips `SetState` when already in the state, so the animation is not restarted every
	    // frame.
	    if (this.m_view.CurrentState.Name != stateName)
	    {
	    	this.m_view.SetState(stateName);
	    }

	}
    //#region Damages management

    protected override bool CanBeHit(float damage)
    {
        // Any one of these rules blocks the hit; `Hit` calls this after damage has been scaled.
        if (MainGameplay.Instance.GlobalInvincibility)
        {
            return false;
        }
        if (m_group.GetCase() != null && !m_group.GetCase().CanDamage(damage))
        {
            return false;
        }
        if (m_group.CanAvoidAttack)
        {
            return false;
        }

        return !m_group.IsInvincible;
    }

    /// <summary>
    /// Duplicate that function to add animation/sound/particle feedback
    /// </summary>
    private void Attack()
    {
        // Zero-damage heroes play no animation and launch no hit.
        if (Damage == 0)
        {
            return;            
        }
		m_actor.PlayAction("Attack", false);
		StartCoroutine(WaitToAttack());
    }

    private IEnumerator WaitToAttack()
    {
        // The target is read again after the wind-up because it may have changed or vanished; with
        // none, nothing happens, including vampyrism.
        yield return new WaitForSeconds(TimeBeforeAttack);
        m_enemy = m_group.GetTarget();
        if (m_enemy != null)
        {        
            //Vampyrism
            if(this.m_group.VampyrismValue > 0 && !m_group.ClassBehavior.LifeStealForOther()) {
                // Life steal heals this hero by the group's flat value before the hit lands,
                // unless the class sends it to others.
                Heal(this.m_group.VampyrismValue);
            }

            AttackNow(m_enemy);
            m_group.OnAttack(m_enemy);
        }
    }

    internal void AttackNow(EnemyView enemy, float damageMul = 1f)
    {
        if (GetCase() != null)
        {
            // The case damage boost multiplies the caller's `damageMul`, which defaults to 1.
            damageMul *= GetCase().GetBoostModifier(BoostSpell.BoostType.DamageModifier);
        }
        GameObject prefabToInstantiate = this.m_group.ClassBehavior.GetAttackPrefab();
        // Fetched per attack from the group's case and kept for `GetDamageValue`.
        this.m_damageMultiplier = MainGameplay.Instance.GetDamageMultiplier(this.m_group.GetCase());
        if (m_group.GetShootInLine())
        {
            //Shoot in line
            GameObject goL = GameObject.Instantiate(ResourcesManager.Instance.GetResource(ResourcesCollection.Fight, ResourcesFight.AttackShootInLine));
            BulletCollision shootInLine = goL.GetComponent<BulletCollision>();
            // Damage is truncated to an int after all multipliers: a group damage of 10.8 with
            // `damageMul` 1.5 gives 16.2, sent as 16.
            shootInLine.Damage = (int)(m_group.GetDamage(Damage, m_damageMultiplier) * damageMul);
            shootInLine.Target = enemy;
            shootInLine.transform.position = BulletStart.transform.position;
            // A random offset of up to 0.03 units keeps consecutive shots from overlapping
            // exactly.
            shootInLine.Offset = Random.insideUnitCircle * 0.03f;
        }
        else if (UnitInformations.Range == 0)
        {
			//Melee attack
			GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.SlashSource);
			go.transform.position = enemy.transform.position + BulletBase.OffsetHitEnemy();
			go.GetComponentInChildren<SpriteRenderer>().sortingOrder = 8000;
            // Melee damage is applied at once; the slash is only a visual at the enemy's hit
            // offset.
            enemy.DoDamage(((int)(m_group.GetDamage(Damage, m_damageMultiplier) * damageMul)), HitType.FightNormal);
        }
        else
        {
            GameObject          go     = GameObject.Instantiate(prefabToInstantiate);
            BulletTarget        target = go.GetComponent<BulletTarget>();
            target.Damage = (int)(m_group.GetDamage(Damage, m_damageMultiplier) * damageMul);
            target.Target = enemy;
            target.transform.position = BulletStart.transform.position;
            target.Offset = Random.insideUnitCircle * 0.03f;
        }
    }

    internal int GetDamageValue()
    {
        // Uses the multiplier cached by the last `AttackNow`, without case boost or `damageMul`.
        return (int)m_group.GetDamage(Damage, m_damageMultiplier);
    }

    /// <summary>
    /// Do not call directly. Call GroupHero.DispatchHealing() instead
    /// </summary>
	public void Heal(float value)
	{
        // `NoHeal` suppresses the heal, its tracking and its floating text.
        if (MainGameplay.Instance.NoHeal)
        {
            return;
        }
 		AchievementsManager.Instance.ProgressTracker.AddHeal((int)value);
		MainGameplayUI.Instance.AddTextFeedback(transform.position, "+" + (int)value, Color.green, new Vector3(1, 1, 1), true, 0.15f);

        // `AddHeal` above counts the full value, but `Life` is clamped: 80 of 100 healed by 30
        // becomes 100.
        Life = Mathf.Clamp(Life + value, 0, LifeMax);
	}

    
    protected override void HitInternal(float damage)
	{
        m_group.UpdateLifeBar();
        MainGameplayUI.Instance.AddTextFeedback(transform.position, "-" + (int)damage, Color.red, new Vector3(1, 1, 1), true, 0.15f);
		StartCoroutine(HitShake());
	}

    IEnumerator HitShake()
	{
        // Tints the sprite for 0.1 second as hit feedback.
        m_colorModifier.Begin();
		yield return new WaitForSeconds(0.1f);
        m_colorModifier.End();
	}

    internal void SetTarget(EnemyView enemy)
    {
        m_enemy = enemy;
    }

    //#endregion

    public override bool Hit(float damage, HitType hitType = HitType.FightNormal, bool canRedirect = true)
    {
        if (MainGameplay.Instance.GlobalInvincibility)
        {
            return false;
        }
        if (!m_isAlive)
        {
            return false;
        }

        // Only enemy hits (`FightNormal`) are scaled, by the global enemy multiplier and the
        // case's hit multiplier.
        if (hitType == HitType.FightNormal)
        {
            damage *= MainGameplay.Instance.EnemyDamageMultiplier;
            damage *= MainGameplay.Instance.GetHitDamageMultiplier(m_group.GetCase());
        }

        if (!CanBeHit(damage))
        {
            // A blocked hit changes nothing and returns false.
            MainGameplayUI.Instance.AddTextFeedback(transform.position + new Vector3(0, 0.25f, 0), "BLOCKED", Color.white, new Vector3(1, 1, 1), true, 0.15f);
            return false;
        }


        //escape
        if (m_group.ChanceEscape > 0.001f)
        {
            float dodgeChance = UnityEngine.Random.Range(0f, 100f);
            if (dodgeChance < m_group.ChanceEscape)
            {
                MainGameplayUI.Instance.AddTextFeedback(transform.position + new Vector3(0, 0.25f, 0), "DODGE", Color.white, new Vector3(1, 1, 1), true, 0.15f);
                return false;
            }
        }
        
        damage = m_group.ReduceDamage(damage);

        // The player group with the highest `GroupLife` takes `RedirectDamagePct` percent of the
        // hit, split evenly over its units. With damage 40, 25 percent and two units, each takes 5
        // and 30 stays here. Nothing is redirected if this group is the healthiest, or if the
        // chosen group is empty, invincible or would drop to zero.
        if (canRedirect && MainGameplay.Instance.RedirectDamage && !m_group.IsInvocation)
        {
            float           maxHealth = float.MinValue;
            HeroGroupView   chosen    = m_group;
            foreach (var hero in MainGameplay.Instance.PlayerGroups)
            {
                float groupHealth = hero.GroupLife;
                if (groupHealth > maxHealth)
                {
                    maxHealth = groupHealth;
                    chosen = hero;
                }
            }
            if (chosen != m_group && chosen.UnitsCount != 0 && !chosen.IsInvincible)
            {
                float damageToInflict = damage * (MainGameplay.Instance.RedirectDamagePct / 100.0f);
                if (chosen.GroupLife > damageToInflict)
                {
                    chosen.AreaDamage(damageToInflict / chosen.UnitsCount, false, false);
                    damage -= damageToInflict;
                }
            }
        }

        // Clamps so `Life` never goes under `LifeMin`: `Life` 5, `LifeMin` 0 and damage 12 gives
        // damage 5.
        if (Life - damage < LifeMin)
        {
            damage = Life - LifeMin;
        }

        AchievementsManager.Instance.ProgressTracker.AddDamageTaken((int)damage);
        if (m_canUpdateAchievement && m_group.IsInvocation == false && hitType == HitType.FightNormal)
        {
            AchievementsManager.Instance.ProgressTracker.IncrementHitCount();
        }

        if (MainGameplay.Instance.DieInOneHit)
        {
            // Overrides the clamp above so the hit takes all remaining life.
            damage = Life;
        }

		Life -= damage;
		
		if (hitType == HitType.Ally && this.Life <= 0)
		{
			// Ally hits can wound but never kill, leaving at least 1.
			this.Life = 1;
		}
        HitInternal(damage);

        if (hitType == HitType.FightNormal)
        {
            AchievementsManager.Instance.FailAchievement(AchievementType.DontBeHit);
        }

        if (hitType != HitType.Ally)
        {
            // Only non-ally hits notify the group and may roll a potion.
            m_group.OnHit(this);
            this.PotionOnHit();
        }
	
		// Survival order: the kill shield keeps 1 HP, then a remaining revive, then a leader keeps
		// 1 HP while other units remain in its group; otherwise the unit dies.
		if (m_group.HasKillShield)
        {
            if (Life <= 0)
            { //Will survive with 1 hp
                Life = 1;
            }
        }
		else if (Life <= 0)
		{
		    if (MainGameplay.Instance.CanReviveHero && MainGameplay.Instance.ReviveLeft > 0)
		    {
                MainGameplay.Instance.ReviveLeft--;
                Life = 1; //Survives from mortal blow
		    }
		    else if (UnitInformations.LeaderData == null || m_group.UnitsCount == 1)
		    {
                if (!m_group.IsInvocation)
                {
                    AchievementsManager.Instance.FailAchievement(AchievementType.DontLoseUnit);
                    AchievementsManager.Instance.ProgressTracker.IncrementHitLost();
                }
                m_isAlive = false;
                OnLifeZero();						
            }
            else
            { //we dont want the leader to die!
                Life = 1;
            }
			
		}
	
        // Being hit can start a group-wide invincibility window of
        // `InvulnerabilityTimerAfterAttack` seconds.
        if (this.m_group.InvulnerabilityTimerAfterAttack > 1e-05f)
        {
            m_group.SetInvincibilityTimer(this.m_group.InvulnerabilityTimerAfterAttack);
        }

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
        // True means the hit landed, even if clamping left it at zero damage.
        return true;
    }

    /// <summary>
    /// Skips block, dodge, reduction, redirection, hit multiplier, kill shield, revive, leader
    /// protection and achievements. It keeps global invincibility, the enemy multiplier, the
    /// `LifeMin` clamp and the ally rule.
    /// </summary>
    public bool ForceDamage(float damage, HitType hitType = HitType.FightNormal)
    {
        if (MainGameplay.Instance.GlobalInvincibility)
        {
            return false;
        }

        if (hitType == HitType.FightNormal)
        {
            damage *= MainGameplay.Instance.EnemyDamageMultiplier;
        }
        
        if (Life - damage < LifeMin)
        {
            damage = Life - LifeMin;
        }

        Life -= damage;
		
		if (hitType == HitType.Ally && this.Life <= 0)
		{
			this.Life = 1;
		}
        HitInternal(damage);

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
        if (this.Life <= 0)
        {
            m_isAlive = false;
            OnLifeZero();
        }
        return true;
    }

    /// <summary>
    /// Returns true once handed to the group, whatever `DispatchDamage` then does.
    /// </summary>
    public override bool DoDamage(float damage, HitType hitType = HitType.FightNormal)
    {
        if (MainGameplay.Instance.GlobalInvincibility)
        {
            return false;
        }

        m_group.DispatchDamage(damage, hitType);
        return true;
    }

    public BoardCase GetCase()
    {
        return this.m_group.GetCase();
    }

    protected override void OnLifeZero()
    {
        base.OnLifeZero();
        // A dying leader takes its capacity off the player group instance.
        if (UnitInformations.LeaderData != null)
        {
            PlayerGameplay.Instance.GroupInstances[m_group.ClassType].RemoveLeaderCapacity();
        }
        
		if (!MainGameplay.Instance.NoInvincibilityOnDeath)
		{
	        //When an unit die, invincibility
	        m_group.SetKillShieldTimer(0.25f);
		}
        this.m_group.SoundPlayWithCooldown(HeroGroupView.SoundedAction.Death);
    }

    /// <summary>
    /// Kills regardless of shields, revives or `LifeMin`; does nothing if the hero is already dead.
    /// </summary>
    internal void ForceKill()
    {
        if (!m_isAlive)
        {
            return;
        }
        HitInternal(Life);
        Life = 0;

        if (OnLifeChange != null)
        {
            OnLifeChange();
        }
        m_isAlive = false;

        OnLifeZero();
    }

    private void PotionOnHit()
    {
        // The shared timer resets before the option checks, so any hit opens a new one-second
        // window even when no potion option is active.
        if (Time.time - m_onHitPotionTimer < m_onHitPotionCooldown) return;
        m_onHitPotionTimer = Time.time;

        // Health potions take priority; mana is rolled only when the health option is off.
        if (MainGameplay.Instance.HealthPotionOnHit)
        {
            var chance = UnityEngine.Random.Range(0f, 100f);
            if (chance <= MainGameplay.Instance.HealthPotionOnHitPct)
            {
                MainGameplay.Instance.InGameBonus.SendLifePotion();
            }
        }
        else if (MainGameplay.Instance.ManaPotionOnHit)
        {
            var chance = UnityEngine.Random.Range(0f, 100f);
            if (chance <= MainGameplay.Instance.ManaPotionOnHitPct)
            {
                MainGameplay.Instance.InGameBonus.SendManaPotion();
            }
        }
    }
    
    public void Remove()
    {
        // Sets the base class's destroy flag; this method itself removes nothing.
        m_canBeDestroyed = true;
    }

    private void OnDestroy()
    {
	}

}
