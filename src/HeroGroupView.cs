/*
 * Manages a group of hero units that share one board case: it places them in a formation around
 * that case, combines their life into a life-bar sprite, fills mana over time and runs spell
 * casting through a class-specific behaviour object. Damage, healing, area hits and swipe movement
 * (including pushing whatever occupies the target case) all go through this component. The current
 * case, the mana value and the cast countdown are shared by Update, CastSpell, ApplySwip and
 * SetCase. Capacities from the group instance are notified on unit add or loss, hits, attacks,
 * spells and fight start and end. AddUnit must run first, because the first unit picks the group
 * instance and the behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Each instance owns the HeroView units in m_units and moves them by giving them destinations. It
/// never sets their transforms each frame, except for teleports and the spawn and fly tweens.
/// </summary>
public class HeroGroupView : MonoBehaviour
{
    [Header("Spell")]
    public LineRenderer ChargeSpell;
    public GameObject ChargeSpellRoot;

    public GameObject Lifebar;
    public GameObject ManaBarParent;
    public SpriteRenderer ManaBar;
    public GameObject UltiReady;

    /// <summary>
    /// LateUpdate moves this object to the group's center every frame while the group has units.
    /// </summary>
    [HideInInspector]
    public GameObject AttachedObject;
    /// <summary>
    /// When true, AreaDamage skips damage unless forceDamage is passed.
    /// </summary>
    public bool CanAvoidAttack = false;

    public List<Sprite> SpritesLife;
    public List<Sprite> SpritesMana;
    public SpriteAnimation ManaBarFullAnimation;

    public float InvulnerabilityTimerAfterAttack = 0f;
    public int VampyrismValue = 0;
    public float ChanceEscape = 0f;
    /// <summary>
    /// When set, Update does not add mana regeneration. Mana from AddMana still applies.
    /// </summary>
    public bool BlockRegenMana = false;

    private bool m_specialShootInLine = false;
    private float m_attackSpeedModifier = 1f;

    /// <summary>
    /// m_case is the case the group occupies. m_nextCase is the case that Swip has picked and that
    /// ApplySwip will try to move into. SetSelected resets it to m_case.
    /// </summary>
    private BoardCase m_nextCase;
    private BoardCase m_case;
    
    /// <summary>
    /// Used by SetDestinations: each unit's destination is the case center raised by OffsetHeight,
    /// plus its formation slot scaled by Spacing.
    /// </summary>
    public float OffsetHeight = 0.13f;
    public float Spacing = 0.5f;

    private HeroClass m_classType;

    /// <summary>
    /// List order defines each unit's IndexInGroup and which formation slot in m_unitPosition it
    /// takes.
    /// </summary>
    private List<HeroView> m_units = null;
    /// <summary>
    /// Nine formation offsets built in Awake: the center, then four axial slots, then four diagonal
    /// slots, all at the same radius.
    /// </summary>
    private List<Vector3> m_unitPosition = null;

    private bool m_selected;
    private float m_chargingSpellAmount = 0;
    private bool m_chargingSpell = false;
    private BaseClassBehavior m_classBehavior;

    [HideInInspector] public List<HeroItem> Items =  new List<HeroItem>();

    /// <summary>
    /// Mana on a 0..100 scale: UpdateMana treats 100 as full, and CastSpell needs at least 100.
    /// AddMana and regeneration do not clamp it here.
    /// </summary>
    private float m_mana = 0f;

    private bool m_isInvincible = false;

    private bool m_hasKillShield = false;

    private bool m_stun = false;
    private bool m_barVisible = false;

    private GroupEffect m_groupEffect = null;
    private bool m_linkGroupEffectPosition = true;

    private bool m_isInvocation = false;

    private bool m_canCast = true;
    /// <summary>
    /// Remaining seconds of timed invincibility. Null means no timer is running, so
    /// SetInvincibility(true) without a timer lasts until it is turned off.
    /// </summary>
    private float? m_invincibilityTimer = null;
    private float? m_killShieldTimer = null;
    private GroupInstance m_groupInstance = null;

    /// <summary>
    /// Sums cached by UpdateLifeBar. GroupLife, GroupLifeMax and IsFullLife only reflect unit life
    /// as of the last call to it.
    /// </summary>
    private float m_groupLife;
    private float m_groupLifeMax;

    /// <summary>
    /// Scales the regeneration rate in Update: 2 fills mana twice as fast, 0.5 half as fast.
    /// </summary>
    public float SpellCooldownMultiplier = 1f;
    private bool m_rendererHidden = false;
    private bool m_manabarVisible = false;
    /// <summary>
    /// Last non-empty center from GetCenter. It is returned when no unit is alive, so bars and
    /// effects stay in place.
    /// </summary>
    private Vector3 m_lastPosition = Vector3.zero;

    /// <summary>
    /// Adds up fight time during which a living melee unit (Range 0, Damage above 0) stands on a
    /// case whose Y is not 2.
    /// </summary>
    private float m_timerOutOfRange;
    /// <summary>
    /// Cast state: float.MinValue means idle, a value above 0 counts down, and any value in between
    /// makes the next Update call LaunchSpell and go back to idle.
    /// </summary>
    private float m_castingSpellDuration = float.MinValue;
    
    public bool Selected => m_selected;
    [HideInInspector]
    public GroupInstance GroupInstance => m_groupInstance;
    public HeroClass ClassType => m_classType;
    public IEnumerable<HeroView> Units => m_units;
    public int UnitsCount { get { return m_units.Count; } }

    private List<CompanionEntity> m_companionsList = new List<CompanionEntity>();
    /// <summary>
    /// Damage reduction fractions, combined by multiplication in ReduceDamage. Duplicates are
    /// allowed, and each one counts.
    /// </summary>
    private List<float> m_damageReductors = new List<float>();

    /// <summary>
    /// Last time, in realtime seconds since startup, that each sounded action played. Awake seeds
    /// every key so the lookups in SoundPlayWithCooldown never miss.
    /// </summary>
    private Dictionary<SoundedAction, float> m_SoundedActionCooldownList = new Dictionary<SoundedAction, float>();

    public float Mana => m_mana;
    public bool IsChargingSpell => m_chargingSpell;
    public bool IsInvincible => m_isInvincible;
    public bool HasKillShield => m_hasKillShield;
    public bool Stun => m_stun;
    public BaseClassBehavior ClassBehavior => m_classBehavior;
    public bool IsInvocation => m_isInvocation;
    public float GroupLife => m_groupLife;
    public float GroupLifeMax => m_groupLifeMax;
    /// <summary>
    /// Compares cached values, so it is only current after UpdateLifeBar has run.
    /// </summary>
    public bool IsFullLife => m_groupLife >= m_groupLifeMax;
    /// <summary>
    /// True if any unit in the list, alive or dead, carries leader data.
    /// </summary>
    public bool HasLeader
    {
        get
        {
            foreach (var unit in m_units)
            {
                if (unit.UnitInformations.LeaderData != null)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public int CompanionCount => m_companionsList.Count;

    /// <summary>
    /// Keys for the per-action sound cooldowns in SoundPlayWithCooldown.
    /// </summary>
    [HideInInspector]
    public enum SoundedAction
    {
        Attack, Death, Spell
    }

    /// <summary>
    /// Counts units with positive life. UnitsCount also counts dead units that Update has not yet
    /// removed.
    /// </summary>
    public int GetRealUnitsCount()
    {
        int cnt = 0;
        foreach (var unit in m_units)
        {
            if (unit.Life > 0)
            {
                cnt++;
            }
        }
        return cnt;
    }

    /// <summary>
    /// Builds the formation slots and sets the initial UI state. It runs before any AddUnit, so
    /// m_units and m_unitPosition exist for every later call.
    /// </summary>
    public void Awake()
    {
        m_units = new List<HeroView>();
        // The formation center sits slightly below the case center. SetDestinations later scales
        // it by Spacing.
        Vector3 center = new Vector3(0, -0.1f, 0f);
        m_unitPosition = new List<Vector3>();
        m_unitPosition.Add(center);
        float radius = .125f;
        // The diagonal vectors are normalized too, so every non-center slot lies at the same
        // radius of 0.125 before Spacing is applied.
        m_unitPosition.Add(center + new Vector3(1, 0, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(-1, 0, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(0, 1, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(0, -1, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(1, 1, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(-1, 1, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(-1, -1, 0).normalized * radius);
        m_unitPosition.Add(center + new Vector3(1, -1, 0).normalized * radius);
        radius = 0.2f;
        m_barVisible = true;
        
        UltiReady.SetActive(false);
        ManaBarParent.SetActive(false);
        UpdateMana();

        // The Attack and Death cooldown reads use the dictionary indexer, which would throw for a
        // missing key. Seeding with 0 lets the first sound play.
        m_SoundedActionCooldownList.Add(SoundedAction.Attack, 0);
        m_SoundedActionCooldownList.Add(SoundedAction.Death, 0);
        m_SoundedActionCooldownList.Add(SoundedAction.Spell, 0);
    }


    /// <summary>
    /// Changes which slot is the center. With 3 units, slot 0 is the center and slot 4 sits below.
    /// With 4 or more, slot 4 becomes the center and slot 0 moves below. Only the 3-unit branch
    /// refreshes destinations right away.
    /// </summary>
    public void SwapPosition()
    {
        Vector3 center = new Vector3(0, -0.1f, 0f);
        float radius = .125f;

        if (m_units.Count < 4)
        {
            if (m_units.Count > 2)
            {
                m_unitPosition[0] = center;
                m_unitPosition[4] = center + new Vector3(0, -1, 0).normalized * radius;
                SetDestinations();
            }
        }
        else
        {
            m_unitPosition[4] = center;
            m_unitPosition[0] = center + new Vector3(0, -1, 0).normalized * radius;
        }
    }

    /// <summary>
    /// Adds a unit to the group. The first unit fixes the group instance and creates the class
    /// behaviour. Every added unit overwrites m_classType, and capacities are told about each
    /// addition.
    /// </summary>
    public void AddUnit(HeroView unit, BoardCase boardCase)
    {
        m_classType = unit.ClassType;
        if (m_units.Count == 0)
        {
            // Regular heroes share the player's per-class GroupInstance. Summoned units get a
            // fresh one, so their capacities are separate from the player's.
            if (!unit.UnitInformations.IsInvocation)
            {
                m_groupInstance = PlayerGameplay.Instance.GroupInstances[unit.ClassType];
            }
            else
            {
                m_groupInstance = new GroupInstance(unit.ClassType);
            }

			if(unit.UnitInformations.IsInvocation)
			{
				m_isInvocation = true;
			}
            CreateClassBehavior(unit.ClassType);
        }
        // Runs before the Add, so the layout follows the count before the new unit: adding a 4th
        // unit still uses the 3-unit layout.
        SwapPosition();

        // The unit first appears at the case position, then walks to the formation slot that
        // SetDestinations gives it.
        unit.transform.localPosition = boardCase.transform.position;
        unit.SetGroup(this);
        m_units.Add(unit);
        UpdateIndexInUnits();
        SetDestinations();
        UpdateLifeBar();
        foreach (var capacity in m_groupInstance.Capacities)
        {
            capacity.OnAddUnit(this);
        }
    }

    /// <summary>
    /// Hides the life bar, mana bar and ultimate indicator together, and records that bars are
    /// hidden for IsBarVisible.
    /// </summary>
    public void HideBars()
    {
        ManaBarParent.SetActive(false);
        Lifebar.SetActive(false);
        UltiReady.SetActive(false);
        m_barVisible = false;
    }

    /// <summary>
    /// Does nothing while the renderer is hidden. The mana bar only returns if StartFight has made
    /// it visible and the group is not a summon.
    /// </summary>
    public void ShowBars()
    {
        if (m_rendererHidden)
        {
            return;
        }
        if (!m_isInvocation && ManaBarParent != null && m_manabarVisible)
        {
            ManaBarParent.SetActive(true);
        }
        if (Lifebar != null)
        {
            Lifebar.SetActive(true);
        }
        m_barVisible = true;
        UpdateLifeBar();
        UpdateMana();
    }

    /// <summary>
    /// Hides sprites, shadows and leader flags of every unit, plus all companions. ShowRenderer
    /// reverses this, and ShowBars refuses to run until it does.
    /// </summary>
    public void HideRenderer()
    {
        m_rendererHidden = true;
        foreach (var unit in m_units)
        {
            unit.SpriteRenderer.enabled = false;
            unit.SpriteRendererShadow.enabled = false;
            if (unit.LeaderFlag != null)
            {
                unit.LeaderFlag.Hide();
            }
        }
        foreach (var companion in this.m_companionsList)
        {
            companion.HideRenderer();
        }
    }

    public void ShowRenderer()
    {
        m_rendererHidden = false;
        foreach (var unit in m_units)
        {
            unit.SpriteRenderer.enabled = true;
            unit.SpriteRendererShadow.enabled = true;
            if (unit.LeaderFlag != null)
            {
                unit.LeaderFlag.Show();
            }
        }
        foreach (var companion in this.m_companionsList)
        {
            companion.ShowRenderer();
        }
    }

    /// <summary>
    /// Lifts each unit 0.15 up and tweens it back down over 0.3 s, while tweening its sprite colour
    /// from white to black over 0.2 s.
    /// </summary>
    public void SpawnAnimation()
    {
        foreach (var unit in m_units)
        {
            var currentY = unit.transform.localPosition.y;

            unit.transform.SetLocalY(unit.transform.localPosition.y + 0.15f);
            LeanTween.moveLocalY(unit.gameObject, currentY, 0.3f);

            unit.SpriteRenderer.color = Color.white;
            LeanTween.color(unit.SpriteRenderer.gameObject, Color.black, 0.2f);
        }
    }

    /// <summary>
    /// Keeps IndexInGroup equal to the list position. It must run after every add or removal,
    /// because removals shift later units down.
    /// </summary>
    private void UpdateIndexInUnits()
    {
        for (int i = 0; i < m_units.Count; ++i)
        {
            m_units[i].IndexInGroup = i;
        }

    }

    /// <summary>
    /// Picks the behaviour object that decides spell, damage and movement rules. An unlisted class
    /// gets BaseClassBehavior and an error log.
    /// </summary>
    private void CreateClassBehavior(HeroClass heroClass)
    {
        switch (heroClass)
        {
            case HeroClass.Peasant:
                m_classBehavior = new PeasantBehavior();
                break;

            case HeroClass.Warrior:
                m_classBehavior = new WarriorBehavior();
                break;

            case HeroClass.Healer:
                m_classBehavior = new HealerBehavior();
                break;

            case HeroClass.FireMagician:
                m_classBehavior = new FireMagicianBehavior();
                break;

            case HeroClass.Archer:
                m_classBehavior = new ArcherBehavior();
                break;

            case HeroClass.Sheep:
                m_classBehavior = new SheepBehavior();
                break;

            case HeroClass.Barbarian:
                m_classBehavior = new BarbarianBehavior();
                break;

            case HeroClass.Bard:
                m_classBehavior = new BardBehavior();
                break;
            case HeroClass.Vampyr:
                m_classBehavior = new VampyrBehavior();
                break;
            case HeroClass.Ninja:
                m_classBehavior = new NinjaBehavior();
                break;
            case HeroClass.Merchant:
                m_classBehavior = new MerchantBehavior();
                break;
            case HeroClass.ManaHealer:
                m_classBehavior = new ManaHealerBehavior();
                break;
            case HeroClass.Necromancer:
                m_classBehavior = new NecromancerBehavior();
                break;
            case HeroClass.Skeleton:
                m_classBehavior = new SkeletonBehavior();
                break;

            default:
                m_classBehavior = new BaseClassBehavior();
                Debug.LogError("can't find "+heroClass);
                break;
        }
    }

    /// <summary>
    /// Returns null only for an empty group. Any other index outside the list throws.
    /// </summary>
    public HeroView GetUnit(int index)
	{
		if(m_units.Count == 0)
		{
			return null;
		}
        return m_units[index];
    }

    /// <summary>
    /// Returns the first living unit in list order, skipping null entries, or null if all are dead.
    /// </summary>
    public HeroView GetUnitAlive()
    {
        foreach (var hero in m_units)
        {
            if (hero == null)
            {
                continue;
            }
            if (hero.Life > 0)
            {
                return hero;
            }
        }
        return null;
    }

    /// <summary>
    /// Single-target damage: after the invincibility, behaviour and case checks, only the unit with
    /// the most life takes the hit. Hit sounds and the life-bar refresh still run when the
    /// behaviour or the case rejects the damage, but not while invincible.
    /// </summary>
    public void DispatchDamage(float damage, HitType hitType)
    {
        if (m_isInvincible)
        {
            return;
        }

        if (m_classBehavior.CanTakeDamage(this))
        {
            Camera.main.GetComponent<CameraTools>().Shake(.05f, 20, .5f, Vector2.zero, 0);
            // Without a case, or when the case rejects this amount, no unit is hit.
            if (m_case != null && m_case.CanDamage(damage))
            {
                var unit = GetHigherLifeUnit();
                if (unit != null)
                {
                    unit.Hit(damage, hitType);
                }
            }
        }

        
        var soundHit = HeroInformations.Instance.Heroes[m_classType].SoundHit;
        var soundHitBark = HeroInformations.Instance.Heroes[m_classType].SoundHitBark;
        if (!string.IsNullOrEmpty(soundHit))
        {
            SoundsManager.PlaySound(soundHit);
        }

        if(!string.IsNullOrEmpty(soundHitBark))
        {
            SoundsManager.PlaySound(soundHitBark);
        }
        UpdateLifeBar();
    }

    /// <summary>
    /// Heals every unit below its maximum by the same amount. Returns true if at least one unit was
    /// healed; the bar is only redrawn then.
    /// </summary>
    public bool Heal(float healHealStep)
    {
        bool updateLifeBar = false;
        foreach(var unit in Units)
        {
            if(unit != null && unit.Life < unit.LifeMax)
            {
                unit.Heal(healHealStep);
                updateLifeBar = true;
            }
        }

        if (updateLifeBar)
        {
            UpdateLifeBar();
        }
        return updateLifeBar;
    }

    /// <summary>
    /// Sums life over all units, dead ones included, and picks a sprite where index 0 means full.
    /// It also caches the sums used by GroupLife and IsFullLife.
    /// </summary>
    public void UpdateLifeBar()
    {
        float life = 0f;
        float lifeMax = 0f;
        foreach (var unit in m_units)
        {
            life += unit.Life;
            lifeMax += unit.LifeMax;
        }

        // With no units, 0/0 gives NaN, every comparison below fails, and the last (emptiest)
        // sprite is kept.
        var lifePercent = life / lifeMax;

        // Example with 5 sprites: the step is 0.25, and the thresholds for i = 0..4 are 1, 0.75,
        // 0.5, 0.25 and 0. At 60% life, i = 2 is the first threshold met, so sprite 2 is shown.
        var lifeStep = 1f / (SpritesLife.Count - 1f);

        var index = SpritesLife.Count - 1;
        for (int i = 0; i < SpritesLife.Count; ++i)
        {
            if (lifePercent >= 1f - lifeStep * i)
            {
                index = i;
                break;
            }
        }

        m_groupLife = life;
        m_groupLifeMax = lifeMax;
        if (Lifebar != null)
        {
            var renderer = Lifebar.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.sprite = SpritesLife[index];
            }
        }
    }

    /// <summary>
    /// Plays an action's sound and bark, using the hero data for the group's class. Attack and
    /// Death are limited by elapsed realtime since their last play. Spell always plays.
    /// </summary>
    public void SoundPlayWithCooldown(SoundedAction soundedAction)
    {
        string sound;
        string soundBark;

        bool playSound = false;

        float currentTime = Time.realtimeSinceStartup;

        switch (soundedAction)
        {
            case SoundedAction.Attack:
                sound = HeroInformations.Instance.Heroes[m_classType].SoundAttack;
                soundBark = HeroInformations.Instance.Heroes[m_classType].SoundAttackBark;

                // With the option on, the elapsed time is scaled by the first unit's attack speed.
                // For example, 0.5 s at speed 2 counts as 1 s, so faster attackers can play attack
                // sounds more often.
                float elapsed = currentTime - m_SoundedActionCooldownList[SoundedAction.Attack];
                if (MainGameplay.Instance.Datas.isSoundAttackAffectedByAtkSpeed && UnitsCount > 0)
                {
                    elapsed *= m_units[0].GetCurrentAttackSpeed();
                }

                // The attack check is measured against the data's SoundDeathHardCd value, the same
                // threshold the Death case uses.
                if (elapsed > MainGameplay.Instance.Datas.SoundDeathHardCd)
                {
                    playSound = true;
                    m_SoundedActionCooldownList[SoundedAction.Attack] = currentTime;
                }
                break;

            case SoundedAction.Death:
                sound = HeroInformations.Instance.Heroes[m_classType].SoundDeath;
                soundBark = HeroInformations.Instance.Heroes[m_classType].SoundDeathBark;

                if (currentTime - m_SoundedActionCooldownList[SoundedAction.Death] > MainGameplay.Instance.Datas.SoundDeathHardCd)
                {
                    playSound = true;
                    m_SoundedActionCooldownList[SoundedAction.Death] = currentTime;
                }
                break;

            // Spell sounds have no cooldown and are not recorded in the dictionary.
            case SoundedAction.Spell:
                sound = HeroInformations.Instance.Heroes[m_classType].SoundSpecialSpell;
                soundBark = HeroInformations.Instance.Heroes[m_classType].SoundSpecialSpellBark;
                playSound = true;
                break;

            default:
                Debug.LogError("Sounded Action n° " + soundedAction +" not found.");
                return;
        }

        if (playSound)
        {
            if (!string.IsNullOrEmpty(sound))
            {
                SoundsManager.PlaySound(sound);
            }

            if (!string.IsNullOrEmpty(soundBark))
            {
                SoundsManager.PlaySound(soundBark);
            }
        }
    }

    internal float GetDamage(float damage, float damageMultiplier)
    {
        return m_classBehavior.GetDamage(damage, damageMultiplier);
    }

    /// <summary>
    /// Tells every capacity that a unit of this group took damage. Does nothing before a group
    /// instance exists.
    /// </summary>
    internal void OnHit(HeroView unit) 
	{
		if(m_groupInstance == null)
		{
			return;
		}
        foreach (var capacity in m_groupInstance.Capacities)
        {
            capacity.OnTakeDamage(this, unit);
        }
    }

    /// <summary>
    /// Tells every capacity that this group attacked the given enemy. Does nothing before a group
    /// instance exists.
    /// </summary>
    internal void OnAttack(EnemyView enemy)
    {
        if (m_groupInstance == null)
        {
            return;
        }
        foreach (var capacity in m_groupInstance.Capacities)
        {
            capacity.OnAttack(this, enemy);
        }
    }

    /// <summary>
    /// Redraws the mana bar and shows the ultimate-ready state. Stunned groups, summons and groups
    /// without a behaviour are skipped, leaving the UI as it was.
    /// </summary>
    public void UpdateMana()
    {
        if (Stun || m_isInvocation || m_classBehavior == null)
        {
            return;
        }
        var manaValue = m_mana / 100f;


        // The ready UI needs both a valid spell target and an available spell, not just a full
        // bar.
        bool activateUI = m_classBehavior.CanLaunchSpell(this) && m_classBehavior.IsSpellAvailable();
        
        // The 0.001 tolerance treats mana of 99.9 or more as full.
        if (manaValue >= 1-0.001f)
        {
            if (m_manabarVisible)
            {
                if (activateUI)
                {
                    ManaBarFullAnimation.enabled = true;
                    UltiReady.SetActive(true);

                    // With auto-cast on, a full and usable bar casts at once. The early return
                    // keeps the full-bar animation from being switched off below.
                    if (MainGameplay.Instance.AutoCast)
                    {
                        CastSpell();
                    }

                    return;
                }
            }
        }
        


        // Reached when mana is not full, the bar is hidden or the spell can't be used: the ready
        // UI is cleared and a fill sprite is chosen.
        UltiReady.SetActive(false);
        ManaBarFullAnimation.enabled = false;
        // Sprites run from empty (index 0) to full. With 5 sprites the step is 0.25; mana of 60
        // gives 0.6, the scan from the top finds 0.5 first, and sprite 2 is shown.
        var manaStep = 1f / (SpritesMana.Count - 1f);

        var manaIndex = SpritesMana.Count - 1;
        for (int i = SpritesMana.Count - 1; i >= 0; i--)
        {
            if (manaValue >= manaStep * i)
            {
                manaIndex = i;
                break;
            }
        }
        ManaBar.sprite = SpritesMana[manaIndex];
    }

    /// <summary>
    /// Hits every unit for the full damage, unlike DispatchDamage. forceDamage skips both the case
    /// check and CanAvoidAttack. canRedirect is passed on to each unit's Hit.
    /// </summary>
    public void AreaDamage(float damage, bool forceDamage = false, bool canRedirect = true)
    {
        if(m_case == null)
        {
            return;
        }
        Camera.main.GetComponent<CameraTools>().Shake(.05f, 20, .5f, Vector2.zero, 0);
        if ((m_case.CanDamage(damage) && !CanAvoidAttack) || forceDamage)
        {
            foreach (var unit in m_units)
            {
                // Each unit's own achievement update is turned off during its Hit, so the whole
                // area hit is counted once below rather than once per unit.
                unit.UpdateAchievement = false;
                unit.Hit(damage, HitType.FightNormal, canRedirect);
                unit.UpdateAchievement = true;
            }
            if (!IsInvocation) {
                AchievementsManager.Instance.ProgressTracker.IncrementHitCount();
            }
        }
        UpdateLifeBar();
    }

    /// <summary>
    /// Returns the unit with the highest life, or null only when the list is empty. On ties the
    /// earlier unit wins.
    /// </summary>
    private HeroView GetHigherLifeUnit()
    {
        HeroView unit = null;
        var higherLife = float.MinValue;
        foreach (var unitTested in m_units)
        {
            if (unitTested.Life > higherLife)
            {
                higherLife = unitTested.Life;
                unit = unitTested;
            }
        }
        return unit;
    }

    /// <summary>
    /// Selecting a group resets the pending swipe target to its current case, so Swip starts from
    /// where the group stands.
    /// </summary>
    public void SetSelected(bool active)
    {
        m_selected = active;
        if (active)
        {
            m_nextCase = m_case;
        }
    }
    
    /// <summary>
    /// Runs timers, removes dead units and, unless stunned, runs the behaviour, mana regeneration,
    /// the cast countdown and fight capacities.
    /// </summary>
    public void Update()
    {
        // Timers count down in scaled time. On expiry they clear both the timer and the flag, even
        // if SetInvincibility had also set it.
        if (m_invincibilityTimer != null)
        {
            m_invincibilityTimer -= Time.deltaTime;
            if (m_invincibilityTimer <= 0f)
            {
                m_invincibilityTimer = null;
                m_isInvincible = false;
            }
        }

        if (m_killShieldTimer != null)
        {
            m_killShieldTimer -= Time.deltaTime;
            if (m_killShieldTimer <= 0f)
            {
                m_killShieldTimer = null;
                m_hasKillShield = false;
            }
        }

        // Iterates backwards so RemoveAt does not skip the unit that shifts into the removed slot.
        for (int i = m_units.Count - 1; i >= 0; --i)
        {
            var unit = m_units[i];
            if (unit.CanBeDestroyed)
            {
                m_units.RemoveAt(i);
                UpdateIndexInUnits();
                MainGameplay.Instance.GlobalUnitLost(unit);
                Destroy(unit.gameObject);
                SwapPosition();

                UpdateLifeBar();

                // The behaviour and every capacity are told once per removed unit, after the
                // formation and life bar are refreshed.
                m_classBehavior.UnitLost(this);
                foreach (var capacity in m_groupInstance.Capacities)
                {
                    capacity.OnLoseUnit(this);
                }
            }
        }

        // A stunned group stops here, so its cast countdown and fight capacities pause until
        // StopStun.
        if (Stun)
        {
            return;
        }

        if (m_classBehavior != null)
        {
            m_classBehavior.Update(this);
        }

        if (MainGameplay.Instance.IsInFight)
        {
            var hero = GetUnitAlive();
            if (hero != null && GetCase() != null 
                && hero.UnitInformations.Range == 0 
                && GetCase().Y != 2  && hero.UnitInformations.Damage>0f)
            {
                m_timerOutOfRange += Time.deltaTime;
                
            }
            // During a fight the mana bar shows only while the behaviour reports its spell as
            // available.
            if (m_manabarVisible && !m_isInvocation && m_classBehavior != null)
            {
                if (!m_classBehavior.IsSpellAvailable())
                {
                    if (ManaBarParent.activeSelf)
                    {
                        ManaBarParent.SetActive(false);
                    }
                }
                else if (!ManaBarParent.activeSelf)
                {
                    ManaBarParent.SetActive(true);
                }
            }

            if (ClassBehavior.CanRegenMana() && !BlockRegenMana)
            {
                if(!MainGameplay.Instance.NoManaRegen && !MainGameplay.Instance.NoManaRegenCurse)
                {
                    var boostModifier = 1f;
                    if (GetCase() != null)
                    {
                        boostModifier = GetCase().GetBoostModifier(BoostSpell.BoostType.ManaRegen);
                    }
                    // Regeneration fills 100 mana in SpellCooldown seconds at multiplier 1 and
                    // boost 1. With a 10 s cooldown that is 10 mana per second; with multiplier 2
                    // it takes 5 s.
                    m_mana += (100f / GetCoolDownByClass()) * Time.deltaTime * SpellCooldownMultiplier * boostModifier;
                }

                UpdateMana();
            }
        }
        
        // Cast state machine: CastSpell sets the value to 0, so the next frame falls to the middle
        // branch, calls LaunchSpell once and goes back to float.MinValue.
        if (m_castingSpellDuration > 0f )
        {
            m_castingSpellDuration -= Time.deltaTime;
        }
        else if (m_castingSpellDuration > float.MinValue)
        {
            LaunchSpell();
            m_castingSpellDuration = float.MinValue;
				
            
        }
        else
        {
            
            m_chargingSpellAmount = Mathf.Clamp01(m_chargingSpellAmount);
        }

        if (MainGameplay.Instance.IsInFight)
        {
            if (m_groupInstance != null)
            {
                foreach (var capacity in m_groupInstance.Capacities)
                {
                    capacity.ApplyUpdateFight(this);
                }
            }
        }
    }

    /// <summary>
    /// Cancels any scheduled launch and hides the ready UI. Mana is kept, so StopStun can show the
    /// ready state again.
    /// </summary>
    public void StartStun()
    {
        m_stun = true;
        m_castingSpellDuration = float.MinValue;
        m_chargingSpell = false;
        UltiReady.SetActive(false);
        ManaBarFullAnimation.enabled = false;
    }

    /// <summary>
    /// Clears the stun and any pending cast, then shows the ready UI if the bar is full and usable.
    /// Unlike UpdateMana, it does not auto-cast.
    /// </summary>
    internal void StopStun()
    {
        m_stun = false;
        m_castingSpellDuration = float.MinValue;
        m_chargingSpell = false;

        var manaValue = m_mana / 100f;

        bool activateUI = m_classBehavior.CanLaunchSpell(this) && m_classBehavior.IsSpellAvailable();

        if (manaValue >= 1 - 0.001f)
        {
            if (m_manabarVisible)
            {
                if (activateUI)
                {
                    ManaBarFullAnimation.enabled = true;
                    UltiReady.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Handles a tap on the group. An active non-buff group effect takes the tap through Click, and
    /// no spell is cast. Otherwise a living, unstunned group tries to cast; CastSpell checks again
    /// for full mana.
    /// </summary>
    public void DoAction()
    {
        if (m_groupEffect != null && !m_groupEffect.BuffEffect)
        {

            m_canCast = false;
            m_groupEffect.Click();
            
        }
        else
        {
            m_canCast = true;
        }

        if (Stun || !m_canCast)
        {
            return;
        }

        float totalLife = 0;
        foreach (var unit in m_units)
        {
            totalLife += unit.Life;
        }
        if (totalLife > 0 && Mana >= 1)
        {
            CastSpell();
        }
    }
	
    /// <summary>
    /// Sends an animation state to every unit's actor, skipping units without one.
    /// </summary>
    public void SetState(string state)
	{
		foreach(var unit in m_units)
		{
			if(unit == null || unit.ActorView == null)
			{
				continue;
			}
			unit.ActorView.SetState(state);
		}
    }



    /// <summary>
    /// Runs after all movement in the frame, so the bars, the attached object and the linked group
    /// effect follow the final center of living units.
    /// </summary>
    private void LateUpdate()
    {
        if (m_units.Count == 0)
        {
            return;
        }
        
        var center = GetCenter();


        if (AttachedObject != null)
        {
            AttachedObject.transform.position = center;
        }

        // The life bar sits just below the center and the ultimate indicator just above.
        Lifebar.transform.position = center + new Vector3(0f, -0.0925f, 0f);
        UltiReady.transform.position = center + new Vector3(0f, 0.12f, 0f);

        if (m_groupEffect != null && m_linkGroupEffectPosition)
        {
            m_groupEffect.transform.position = center;
        }
    }

    /// <summary>
    /// Averages the positions of living units. When none are alive it returns the last computed
    /// center, which starts at the origin.
    /// </summary>
    internal Vector3 GetCenter()
    {
        int aliveHero = 0;
        var center = Vector3.zero;
        
        foreach (var unit in m_units)
        {
            if (unit.Life > 0f)
            {
                center += unit.transform.position;
                aliveHero++;
            }
        }
        if (aliveHero > 0)
        {
            center /= aliveHero;
            m_lastPosition = center;
        }

        return m_lastPosition;
    }

    /// <summary>
    /// Chooses the attackable, living enemy whose CurrentCell is closest to this group's column
    /// (case X). On equal distance the first enemy in the list wins. A stunned group or one without
    /// a case has no target.
    /// </summary>
    public EnemyView GetTarget()
    {
        if (Stun)
        {
            return null;
        }
        if (m_case == null)
        {
            return null;
        }

        var distance = int.MaxValue;
        EnemyView target = null;
        foreach (var enemy in MainGameplay.Instance.Enemies)
        {
            if (!enemy.Attackable || enemy.Life <= 0f)
            {
                continue;
            }
            var distanceEnemy = Mathf.Abs(enemy.CurrentCell - m_case.X);
            if (distanceEnemy < distance)
            {
                distance = distanceEnemy;
                target = enemy;
            }
            
        }

        return target;
    }

    /// <summary>
    /// Starts a spell when full mana, no unit moving, the group being a real hero and the right
    /// fight state all hold. The actual effect runs one frame later via LaunchSpell from Update.
    /// </summary>
    public void CastSpell()
    {
        if (IsMoving())
        {
            return;
        }
        if (m_mana < 100)
        {
            return;
        }
		if (m_isInvocation)
		{
			return;
		}

        // Classes that can cast after a fight check the current event's fight flag instead of the
        // global one.
        if (m_classBehavior.CanUseSpellAfterFight())
        {
            if (!MainGameplay.Instance.CurrentEvent.IsInFight)
            {
                return;
            }
        }
        else if (!MainGameplay.Instance.IsInFight)
        {
            return;
        }

		if(!m_classBehavior.CanLaunchSpell(this))
		{
			// When the behaviour finds no valid target, a floating text appears above the group
			// and the mana is kept.
			MainGameplayUI.Instance.AddTextFeedback(m_lastPosition + new Vector3(0, .25f), "NOTARGET", Color.white, new Vector3(1f, 1f, 1f), true, 0.15f);
			return;
		}

        if (!m_classBehavior.IsSpellAvailable())
        {
            return;
        }

        foreach (var unit in Units)
        {
            unit.ActorView.PlayAction("Ulti");
        }

        // Mana is emptied before the launch is scheduled, so a second tap in the same frame fails
        // the mana check.
        m_mana = 0f;
        UpdateMana();
        m_chargingSpell = true;

        SoundPlayWithCooldown(SoundedAction.Spell);
        if(m_case == null || Stun)
        {
            return;
        }
        
        m_chargingSpellAmount = 0f;

        // Places the charge visual half a unit left and down from the case center.
        ChargeSpellRoot.transform.position = m_case.transform.position - new Vector3(.5f, .5f, 0f);
        m_chargingSpell = false;
        // Zero schedules LaunchSpell for the next unstunned Update; see the cast state machine in
        // Update.
        m_castingSpellDuration = 0f;
        if (m_groupInstance != null)
        {
            foreach (var capacity in m_groupInstance.Capacities)
            {
                capacity.ApplyAfterSpell(this);
            }
        }
    }

    /// <summary>
    /// True while any unit still has a destination to reach. It blocks casting, so a spell can't
    /// start mid-move.
    /// </summary>
    public bool IsMoving()
    {
        foreach (var unit in m_units)
        {
            if (unit.Destination != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the behaviour's spell, then records achievement progress and notifies capacities.
    /// </summary>
    private void LaunchSpell()
    {
        m_chargingSpell = false;
        m_classBehavior.LaunchSpell(this);

        // Casting any spell fails the finish-without-spell achievement for the run.
        AchievementsManager.Instance.FailAchievement(AchievementType.FinishWithoutSpell);

        AchievementsManager.Instance.ProgressTracker.IncrementSpellLaunched();
        if (MainGameplay.Instance.FireBallOnSpell)
        {
            // With the relic flag on, every spell also triggers the behaviour's relic effect with
            // 0.1.
            m_classBehavior.OnSpellRelic(this, 0.1f);
        }
        foreach (var capacity in m_groupInstance.Capacities)
        {
            capacity.OnLaunchSpell(this);
        }
    }

    /// <summary>
    /// Each unit grows to 1.5 scale and back (each half of the ping-pong takes half the timer)
    /// while spinning 360° over the timer. SetCase gives the destinations the units move to.
    /// </summary>
    public void MoveFly(BoardCase boardCase, float timer = .3f)
    {
        foreach (var unit in m_units)
        {
            LeanTween.scale(unit.gameObject, Vector3.one * 1.5f, timer / 2f).setLoopPingPong(1).setOnComplete(ResetScale);
            LeanTween.rotateAroundLocal(unit.gameObject, new Vector3(0, 0, 1f), 360f, timer).setOnComplete(ResetRotation);
        }

        SetCase(boardCase);
    }

    /// <summary>
    /// Like the case version, but the units tween straight to a world position and the group leaves
    /// its case.
    /// </summary>
    public void MoveFly(Vector3 position, float timer = .3f)
    {
        foreach (var unit in m_units)
        {
            LeanTween.scale(unit.gameObject, Vector3.one * 1.5f, timer / 2f).setLoopPingPong(1).setOnComplete(ResetScale);
            LeanTween.rotateAroundLocal(unit.gameObject, new Vector3(0, 0, 1f), 360f, timer).setOnComplete(ResetRotation);
            LeanTween.move(unit.gameObject, position, timer);
        }

        SetCase(null);
    }

	/// <summary>
	/// Snaps every unit to the same point and leaves the case, so no formation destinations are
	/// set.
	/// </summary>
	public void Teleport(Vector3 position)
	{
		foreach(var unit in m_units)
		{
            unit.transform.position = position;
		}
		SetCase(null);
	}

	/// <summary>
	/// Enters the case first, then snaps every unit to one point 0.1 below the case center. Their
	/// formation destinations from SetCase remain.
	/// </summary>
	public void Teleport(BoardCase boardCase)
	{
		SetCase(boardCase);
		foreach(var unit in m_units)
		{
			unit.transform.position = boardCase.transform.position + new Vector3(0f, -0.1f, 0f);
		}
	}

    /// <summary>
    /// Tween completion callbacks for MoveFly that restore each unit's scale and rotation.
    /// </summary>
    internal void ResetScale()
    {
        foreach (var unit in m_units)
        {
            unit.transform.localScale = Vector3.one;
        }
    }

    internal void ResetRotation()
    {
        foreach (var unit in m_units)
        {
            unit.transform.localRotation = Quaternion.Euler(Vector3.one);
        }
    }

    /// <summary>
    /// Reassigns formation destinations so units spread back to their slots around the current
    /// case.
    /// </summary>
    public void UnitDisperse()
    {
        SetDestinations();
    }

    /// <summary>
    /// Gives every unit the same enemy target.
    /// </summary>
    internal void SetTarget(EnemyView enemy)
    {
        foreach (var unit in m_units)
        {
            unit.SetTarget(enemy);
        }
    }
    
    /// <summary>
    /// Moves the group to case (x, y). An occupant is first pushed recursively to (x, y - 1), and
    /// so on down the chain. When the chain hits a missing case, every group in it makes a short
    /// downward bump and stays put.
    /// </summary>
    public bool PushToBoardCase(int x, int y)
    {
        m_nextCase = MainGameplay.Instance.Board.GetCaseAt(x, y);
        if(m_nextCase == null)
        {
            foreach (var unit in m_units)
            {
                LeanTween.moveLocalY(unit.SpriteRenderer.gameObject, -.2f, .1f).setLoopPingPong(1);
            }
            return false;
        }

        if(m_nextCase.CurrentGroup != null)
        {
            if (m_nextCase.CurrentGroup.PushToBoardCase(x, y - 1))
            {
                SetCase(m_nextCase);
                return true;
            }
            else
            {
                foreach (var unit in m_units)
                {
                    LeanTween.moveLocalY(unit.SpriteRenderer.gameObject, -.2f, .1f).setLoopPingPong(1);
                }
                return false;
            }
        }
        else
        {
            SetCase(m_nextCase);
            return true;
        }
    }

    /// <summary>
    /// Turns a swipe direction into one step and moves m_nextCase by it. The step is taken from
    /// m_nextCase, not m_case, so several swipes add up before ApplySwip.
    /// </summary>
    public void Swip(Vector3 normalized)
    {
        if (Stun)
        {
            return;
        }
        int dirX = 0;
        int dirY = 0;

        bool deltaSet = false;
        if (Mathf.Abs(normalized.x) > 0.8f)
        {
            // The sign is inverted: a swipe toward +x moves the target case toward -x, and the
            // same goes for y.
            dirX = -(int)Mathf.Sign(normalized.x);
            deltaSet = true;
        }
        if (Mathf.Abs(normalized.y) > 0.8f)
        {
            dirY = -(int)Mathf.Sign(normalized.y);
            deltaSet = true;
        }

        // For a unit vector both components can't exceed 0.8, so at most one axis is set above.
        // Otherwise the larger one wins: (0.6, 0.75) gives dirY = -1.
        if (!deltaSet)
        {
            if (Mathf.Abs(normalized.x) > Mathf.Abs(normalized.y))
            {
                dirX = -(int)Mathf.Sign(normalized.x);
            }
            else
            {
                dirY = -(int)Mathf.Sign(normalized.y);
            }
        }
        m_nextCase = MainGameplay.Instance.Board.GetCaseAt(m_nextCase.X + dirX, m_nextCase.Y + dirY);
    }

    /// <summary>
    /// Moves the group to m_nextCase. An occupying group or a movable board item is pushed one case
    /// further in the same direction, or swapped into the group's old case when it can't be pushed.
    /// </summary>
    public void ApplySwip()
    {
        if (Stun || m_case == null || m_case == m_nextCase || ! ClassBehavior.CanMove() || IsGroupDead())
        {
            return;
        }
        // A null target, a running cast countdown or a stun locks the group where it stands.
        if(LockedOnCase(m_nextCase))
        {
            return;
        }
        if (m_nextCase != null)
        {
            if ((m_nextCase.CurrentItemOnTile != null && m_nextCase.CurrentItemOnTile.BlockCase)
                || m_nextCase.Blocked)
            {
                return;
            }

            var boardItem = m_nextCase.CurrentItemOnTile as MoveableBoardItem;
            if (m_nextCase.CurrentGroup != null)
            {
                // An occupant that is casting or stunned can't be displaced.
                if (m_nextCase.CurrentGroup.LockedOnCase(m_nextCase))
                {
                    return;
                }

                m_classBehavior.ExitCase(this, m_case);
                m_case.Exit(this);
                var x = m_nextCase.X;
                var y = m_nextCase.Y;
                var oldX = m_case.X;
                var oldY = m_case.Y;
                // For a target that is not orthogonally adjacent (Manhattan distance not 1), the
                // occupant simply swaps into the old case.
                if (Mathf.Abs(x - oldX) + Mathf.Abs(y - oldY) != 1)
                {
                    m_nextCase.CurrentGroup.SetCase(m_case);
                    m_case = null;

                    SetCase(m_nextCase);
                    return;
                }

                // The push case is one step beyond the target in the same direction. From (1,1) to
                // (1,2) gives (1,3).
                var newX = x - oldX + x;
                var newY = y - oldY + y;

                var canMove = true;
                // Coordinates of 3 or below 0 count as off the board here, and the occupant is
                // swapped into the old case instead of pushed.
                if (newX == 3 || newY == 3 || newX < 0 || newY < 0)
                {
                    canMove = false;
                }
                var nextCase = MainGameplay.Instance.Board.GetCaseAt(newX, newY);

                // The push target must be free of groups, movable items, blocking items and
                // blocked flags.
                canMove = canMove && nextCase.CurrentGroup == null;

                if (canMove && nextCase.CurrentItemOnTile != null && nextCase.CurrentItemOnTile as MoveableBoardItem != null)
                {
                    canMove = false;
                }

                if (canMove && nextCase.CurrentItemOnTile != null && nextCase.CurrentItemOnTile.BlockCase)
                {
                    canMove = false;
                }

                if (canMove && nextCase.Blocked)
                {
                    canMove = false;
                }


                if (canMove)
                {
                    m_nextCase.CurrentGroup.SetCase(nextCase);
                    // The old case is cleared and m_case nulled before SetCase, so SetCase does
                    // not run the exit callbacks a second time.
                    m_case.CurrentGroup = null;
                    m_case = null;

                    SetCase(m_nextCase);
                }
                else
                {
                    // The occupant moves into the group's old case, and the group then takes the
                    // target: a swap.
                    m_nextCase.CurrentGroup.SetCase(m_case);
                    m_case = null;

                    SetCase(m_nextCase);
                }
                return;

            }
            else if (boardItem != null)
            {
                // Movable items are only pushed from an adjacent case. For a diagonal or distant
                // target the group doesn't move.
                var x = m_nextCase.X;
                var y = m_nextCase.Y;
                var oldX = m_case.X;
                var oldY = m_case.Y;
                if (Mathf.Abs(x - oldX) + Mathf.Abs(y - oldY) != 1)
                {
                    return;
                }

                m_classBehavior.ExitCase(this, m_case);
                m_case.Exit(this);
                m_case.CurrentGroup = null;

                var canMove = true;
                var newX = x - oldX + x;
                var newY = y - oldY + y;
                if (newX == 3 || newY == 3 || newX < 0 || newY < 0)
                {
                    canMove = false;
                }
                var nextCase = MainGameplay.Instance.Board.GetCaseAt(newX, newY);

                canMove = canMove && nextCase.CurrentGroup == null;

                if (canMove && nextCase.CurrentItemOnTile != null && nextCase.CurrentItemOnTile as MoveableBoardItem != null)
                {
                    canMove = false;
                }

                if (canMove && nextCase.CurrentItemOnTile != null && nextCase.CurrentItemOnTile.BlockCase)
                {
                    canMove = false;
                }

                if (canMove && nextCase.Blocked)
                {
                    canMove = false;
                }

                if (canMove)
                {
                    boardItem.SetCase(nextCase);
                    m_case.CurrentGroup = null;
                    m_case = null;

                    SetCase(m_nextCase);
                }
                else
                {
                    // When the item can't be pushed further, it swaps into the group's old case.
                    boardItem.SetCase(m_case);
                    m_case = null;

                    SetCase(m_nextCase);
                }
                return;

            }
        }
        // Empty or null target case: SetCase moves into it, or leaves the board on null.
        SetCase(m_nextCase);
    }

    /// <summary>
    /// Leaves the old case (releasing it, behaviour exit, then case exit), then claims the new one.
    /// Destinations are set before the case's Enter and the behaviour's EnterCase hooks, so those
    /// hooks see updated unit destinations.
    /// </summary>
    public void SetCase(BoardCase boardCase)
    {
        if (m_case != null)
        {
            m_case.CurrentGroup = null;
            m_classBehavior.ExitCase(this, m_case);
            m_case.Exit(this);
        }

        m_case = boardCase;
        // Unity's overloaded comparison makes this != null false for a destroyed component, so a
        // destroyed group won't claim a case.
        if (m_case != null && this != null)
        {
            m_case.CurrentGroup = this;
            SetDestinations();
            m_case.Enter(this);
            m_classBehavior.EnterCase(this, m_case);
        }

    }

    /// <summary>
    /// Unlike Teleport, each unit lands on its formation slot, using the destinations that SetCase
    /// just assigned.
    /// </summary>
    public void TeleportToCase(BoardCase boardCase)
    {
        SetCase(boardCase);
        foreach (var unit in m_units)
        {
            unit.transform.position = unit.Destination.Value;
        }
    }


    public void SetDestinationsWithOffset(float y)
    {
        SetDestinations(y);
    }

    /// <summary>
    /// Gives each unit in list order a destination from the slot matching its index, wrapping after
    /// the nine slots.
    /// </summary>
    private void SetDestinations(float y = 0f)
    {
        var center = base.transform.position;


        center.y += y;
        if (m_case != null)
        {
            // The y offset only applies to the group's own position. When a case is set, the case
            // center replaces it.
            center = m_case.transform.position;
        }

        int index = 0;
        foreach (var unit in m_units)
        {
            var pos = center;
            // With Spacing 0.5, slot 1 (0.125, -0.1) becomes an offset of (0.0625, -0.05), added
            // to the case center raised by OffsetHeight 0.13.
            unit.Destination = pos + OffsetHeight * Vector3.up + m_unitPosition[index % m_unitPosition.Count] * Spacing;
            index++;
        }
    }

    /// <summary>
    /// Runs the exit callbacks and forgets the case without clearing the case's CurrentGroup. It
    /// needs a current case.
    /// </summary>
    public void ExitCase()
    {
        m_classBehavior.ExitCase(this, m_case);
        m_case.Exit(this);
        m_case = null;
    }

    private bool LockedOnCase(BoardCase boardCase)
    {
        return (m_castingSpellDuration > 0f || boardCase == null || Stun);
    }

    /// <summary>
    /// True when no unit is alive, including when the list is empty.
    /// </summary>
    internal bool IsGroupDead()
    {
        foreach (var unit in m_units)
        {
            if (unit.IsAlive)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Runs the case exit callbacks and stops any group effect before destroying the GameObject.
    /// </summary>
    internal void DestroyGroup()
    {
        if (m_case != null)
        {
            m_classBehavior.ExitCase(this, m_case);
            m_case.Exit(this);
        }

        if (m_groupEffect != null)
        {
            m_groupEffect.Stop();
        }
        Destroy(gameObject);
    }

    public BoardCase GetCase()
    {
        return m_case;
    }

    public BoardCase GetNextCase()
    {
        // Falls back to the current case when no swipe target has been set.
        return m_nextCase ?? m_case;
    }

    /// <summary>
    /// Initializes the capacity on every unit's data, then applies it to the group.
    /// RemoveCapacityInternal undoes both steps.
    /// </summary>
    internal void AddCapacityInternal(BaseCapacity baseCapacity)
    {
        foreach(var unit in m_units)
        {
            baseCapacity.ApplyInitializeHero(unit.UnitInformations);
        }
        baseCapacity.Apply(this);
    }

    /// <summary>
    /// Applies every capacity of the group instance to this group. Does nothing before AddUnit has
    /// set an instance.
    /// </summary>
    internal void InitializeCapacities()
    {
        if(m_groupInstance == null)
        {
            return;
        }
        foreach (var capacity in m_groupInstance.Capacities)
        {
            capacity.Apply(this);
        }
    }

    internal void GlobalUnitLost(HeroView unit)
    {
        m_classBehavior.GlobalUnitLost(this, unit);
    }

    /// <summary>
    /// Resets mana to 0 and notifies capacities, then the behaviour. Only after that does the mana
    /// bar become visible, so regeneration and the ready UI begin from an empty bar.
    /// </summary>
    public void StartFight()
    {
        m_mana = 0f;
        UltiReady.SetActive(false);
        UpdateMana();
        if (m_groupInstance != null)
        {
            foreach (var capacity in m_groupInstance.Capacities)
            {
                capacity.ApplyStartFight(this);
            }
        }
        m_classBehavior.StartFight(this);
		if(!m_isInvocation)
		{
			ManaBarParent.gameObject.SetActive(true);
			m_manabarVisible = true;
		}

        if (m_case != null)
        {
            // Re-runs the case-enter hook so effects tied to the case apply for this fight.
            m_classBehavior.EnterCase(this, m_case);
        }
    }
    /// <summary>
    /// Capacities react first, then the group effect stops. Classes that can't cast after a fight
    /// lose the mana bar before the behaviour's own end-of-fight step.
    /// </summary>
    public void EndFight()
    {
        if (m_groupInstance != null)
        {
            foreach (var capacity in m_groupInstance.Capacities)
            {
                capacity.ApplyEndOfFight(this);
            }
        }

        if (m_groupEffect != null)
        {
            m_groupEffect.Stop();
        }
        if (!m_classBehavior.CanUseSpellAfterFight())
        {
            ManaBarParent.gameObject.SetActive(false);
            m_manabarVisible = false;
            UltiReady.SetActive(false);
        }
        m_classBehavior.EndFight(this);
    }

    public void HideManaBar()
    {
        ManaBarParent.gameObject.SetActive(false);
        m_manabarVisible = false;
    }

    /// <summary>
    /// Starts mana at half of the cooldown value, not half of 100: a 10 s cooldown gives 5 mana.
    /// </summary>
    public void ResetMana()
    {
        m_mana = GetCoolDownByClass() * 50f / 100f;
        UpdateMana();
    }

    /// <summary>
    /// Shows a "+ MANA" label only when the bar is visible and the group is on a case. The mana is
    /// added either way.
    /// </summary>
    public void AddMana(int amount)
    {
        if (m_manabarVisible && m_case != null)
        {
            MainGameplayUI.Instance.AddTextFeedback(m_case.transform.position, "+ MANA", new Color(0.02f, 0.64f, 0.97f), new Vector3(1f, 1f, 1f), true, 0f);
        }
        m_mana += amount;
        UpdateMana();
    }

    private float GetCoolDownByClass()
    {
        return HeroInformations.Instance.Heroes[m_classType].SpellCooldown;
    }

    public void SetInvincibility(bool enabled)
    {
        m_isInvincible = enabled;
    }

    /// <summary>
    /// Turns invincibility on and keeps the longer of the running and new durations: with 0.5 s
    /// left, a new 2 s timer gives 2 s, while a new 0.3 s timer leaves 0.5 s.
    /// </summary>
    internal void SetInvincibilityTimer(float timer)
    {
        m_isInvincible = true;
        if (m_invincibilityTimer == null || (m_invincibilityTimer != null && timer > m_invincibilityTimer))
        {
            m_invincibilityTimer = timer;
        }
    }

    /// <summary>
    /// Same rule as the invincibility timer: the kill shield stays active for the longer of the two
    /// durations.
    /// </summary>
    internal void SetKillShieldTimer(float timer)
    {
        m_hasKillShield = true;
        if (m_killShieldTimer == null || (m_killShieldTimer != null && timer > m_killShieldTimer))
        {
            m_killShieldTimer = timer;
        }
    }

    public void RemoveCapacityInternal(BaseCapacity capacity)
    {
        if (capacity != null)
        {
            foreach (var unit in m_units)
            {
                if (unit != null)
                {
                    capacity.UnApply(unit.UnitInformations);
                }
            }
            capacity.UnApply(this);
        }
    }

    public bool HasGroupEffect()
    {
        return m_groupEffect != null;
    }

    public void LinkGroupEffect(bool state)
    {
        m_linkGroupEffectPosition = state;
    }

    /// <summary>
    /// Only one group effect may be attached at a time. A second one is logged and ignored.
    /// </summary>
    public void AddGroupEffect(GroupEffect groupEffect)
    {
        if(m_groupEffect != null)
        {
            Debug.LogError("2 groupEffect at the same time ?!? ");
            return;
        }
        m_groupEffect = groupEffect;
    }

    /// <summary>
    /// Detaches only the matching effect. Any other effect is logged and left attached.
    /// </summary>
    internal void RemoveGroupEffect(GroupEffect groupEffect)
    {
        if (m_groupEffect == groupEffect)
        {
            m_groupEffect = null;
        }
        else
        {
            Debug.LogError("try to remove the wrong groupEffect "+ m_groupEffect +" "+ groupEffect);
        }
    }

    internal void ForceKill()
    {
        foreach (var unit in m_units)
        {
            unit.ForceKill();
        }
    }

    public void AddDamageReductor(float value)
    {
        m_damageReductors.Add(value);
    }

    /// <summary>
    /// Removes one matching entry, the most recently added, using a 0.0001 tolerance for float
    /// equality.
    /// </summary>
    public void RemoveDamageReductor(float value)
    {
        for (int i = m_damageReductors.Count - 1; i >= 0; i--)
        {
            if (Mathf.Abs(m_damageReductors[i] - value) < 0.0001f)
            {
                m_damageReductors.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Multiplies the remaining fractions. With 0.2 and 0.5, 0.8 × 0.5 = 0.4 remains, so 10 damage
    /// becomes 4 and 7 becomes 2.8, rounded up to 3. Any non-zero result is raised to at least 1,
    /// so 2 becomes 1 rather than 0.8.
    /// </summary>
    public float ReduceDamage(float damage)
    {
        if (m_damageReductors.Count == 0)
        {
            return damage;
        }
        if (damage == 0)
        {
            return 0f;
        }
        var reduction = 1f;

        foreach (var reductor in m_damageReductors)
        {
            reduction *= (1f - reductor);
        }
        var newDamage = damage - ((1f - reduction) * damage);
        if (newDamage < 1f)
        {
            newDamage = 1f;
        }

        newDamage = Mathf.CeilToInt(newDamage);

        return newDamage;
    }

    /// <summary>
    /// Companion indices follow list order and are renumbered after each add or remove.
    /// </summary>
    public void AddCompanion(CompanionEntity companion)
    {
        this.m_companionsList.Add(companion);
        SetCompanionIndex();
    }

    public void RemoveCompanion(CompanionEntity companion)
    {
        if (this.m_companionsList.Contains(companion))
        {
            m_companionsList.Remove(companion);
        }
        SetCompanionIndex();
    }

    private void SetCompanionIndex()
    {
        for (int i = 0; i < m_companionsList.Count; i++)
        {
            this.m_companionsList[i].CompanionIndex = i;
        }
    }

    internal bool IsBarVisible()
    {
        return m_barVisible;
    }
    public bool GetShootInLine()
    {
        return m_specialShootInLine;
    }

    public void EnableShootInLine(bool enabled)
    {
        m_specialShootInLine = enabled;
    }

    /// <summary>
    /// Stores the modifier for other code to read through GetAttackSpeedModifier. Nothing in this
    /// class applies it.
    /// </summary>
    public void SetAttackSpeedModifier(float attackSpeedModifier)
    {
        m_attackSpeedModifier = attackSpeedModifier;
    }

    public float GetAttackSpeedModifier()
    {
        return m_attackSpeedModifier;
    }
}
