using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DataBase contenant essentiellement l'ensemble des variables pour le gameplay
/// Comme par exemple le prix des units, le temps de timer pour le combat, l'expérience nécessaire pour monter de niveau..
/// les valeurs de damage des héros..etc
/// </summary>
[CreateAssetMenu]
[System.Serializable]
public class GameplayDatas : ScriptableObject
{
    #region General

    [Header("General")]
    [Space(5f)]

    /// <summary>
    /// Prix d'un héro en fonction du type
    /// </summary>
    public int PriceHero1 = 5;
    public int PriceHero2 = 20;
    public int PriceHero3 = 30;
    public int PriceHero4 = 50;
    public int PriceHero5 = 80;
    public int PriceHero6 = 110;
    public int PriceHero7 = 200;
    /// <summary>
    /// Valeur entre laquelle le prix va varier.
    /// EX : 10 va donner X+-10.
    /// X * (100-10)/100, X * (100+10)/100.
    /// </summary>
    public int PriceRandomVariation = 5;


    /// <summary>
    /// Pourcentage (100 => X ± 100%) que le prix monte à l'achat d'une unité.
    /// </summary>
    public float ChanceHigherPrice = 0.25f;
    /// <summary>
    /// Prix d'un item en fonction de sa rareté
    /// </summary>
    public int PriceItemCommon = 10;
    public int PriceItemRare = 25;
    public int PriceItemEpic = 45;
    public int PriceItemLegendary = 70;

    public int PriceRelicCommon = 25;
    public int PriceRelicRare = 45;
    public int PriceRelicEpic = 70;
    public int PriceRelicLegendary = 95;

    /// <summary>
    /// combien de gold tu gagnes dans l'auberge qu'un ad sois normal ou hardcore
    /// </summary>
    public int GoldAdTavern = 35;
    public int GoldAdTavernHardcore = 15;

    [Space(5f)]
    public int LeaderMinExperience = 0;

    public int LeaderRemovedXPGivenBronze = 100;
    public int LeaderRemovedXPGivenSilver = 500;
    public int LeaderRemovedXPGivenGold = 1000;

    #endregion

    #region Timer

    [Header("Timer")]
    [Space(5f)]

    /// <summary>
    /// Temps défini avant le premier attack.
    /// </summary>
    public float TimerBeforeAttack = 4f;
    /// <summary>
    /// Temps pour les combats normaux
    /// </summary>
    public int TimerNormalFight;
    /// <summary>
    /// temps pour les combats difficiles
    /// </summary>
    public int TimerHardFight;
    /// <summary>
    /// Temps pour les combats de boss.
    /// </summary>
    public int TimerBossFight;

    public float StunSpamReductionTimer = 4;
    /// <summary>
    /// Clamped to 0 to 100 in the inspector, so it reads as a percentage.
    /// </summary>
    [Range(0, 100)] public float StunSpamReduction = 50;

    #endregion

    #region Heroes

    [Header("Heroes")]
    [Space(5f)]
    /// <summary>
    /// Number of selected leader possible per class
    /// </summary>
    public int HeroPerClassMax;

    #endregion

    #region Spell Value

    [Header("-- Spells")]
    #region Archer

    [Space(5f)]

    /// <summary>
    /// la spell de l'archer sert à faire tourner les units quelque temps
    /// </summary>
    public float ArcherSpellStunInitialDuration;
    /// <summary>
    /// s'il y a des units adjacentes à l' archer quand la spell est lancé, c'est la valeur incrémental du temps +=-1 | -1<- ADJA +=1
    /// </summary>
    public float ArcherSpellIncrementalDuration;

    /// <summary>
    /// Stacked Header attributes draw several headings in the inspector, in order.
    /// </summary>
    [Header("-- Leader")]
    [Header("--- Archer")]
    [Space(5f)]
    public float[] ArcherAdditionalStun;

    /// <summary>
    /// Bonus à ma spell pour la multi-shot
    /// </summary>
    [Header("---- Multiple Arrow")]
    public float ArcherArrowInterval = 0.3f;
    public int ArcherArrowNumber = 3;

    /// <summary>
    /// Bonus à la spell si aucune unité adjacente va leur donner un boost d'attack speed.
    /// </summary>
    [Header("---- Buff Not Moving")]
    public int ArcherBuffOnSpell = 30;

    #endregion

    #region Barbarian

    [Space(5f)]

    /// <summary>
    /// dictate le pourcentage de damage en plus que la spell fait par barbarian de base
    /// </summary>
    public int BarbarianSpellDamagePerUnit;
    /// <summary>
    /// dictate le pourcentage de damage que la spell fait en plus par table entre 0-6 selon le nb d'unité du groupe
    /// </summary>
    [Header("--- Barbarian")]
    [Space(5f)]
    public int[] BarbarianSpellAdditionalDamagePerUnit;
    /// <summary>
    /// dictate le pourcentage de damage de la spell additionnel pour chaque unité essentiellement
    /// </summary>
    [Header("---- Damage Up Neighbor")]
    public int BarbarianLeaderSpellDamagePerNeighborUnit = 100;

    #endregion
    #region Bard

    [Space(5f)]

    /// <summary>
    /// dictate la fréquence à laquelle le bard va faire ses capacités offensives.
    /// </summary>
    public float BardSpellAttackSpeed;
    /// <summary>
    /// la puissance initiale des spells du bard
    /// </summary>
    public float BardSpellInitialValue;
    /// <summary>
    /// La valeur (puissance) des spells du bard incrément par unité
    /// </summary>
    public float BardSpellValuePerUnit;
    /// <summary>
    /// la valeur initiale du passif spécial bard
    /// </summary>
    [Space(5f)]
    public float BardPassiveInitialValue;
    /// <summary>
    /// la valeur pour chaque unité... (incrément)..
    /// </summary>
    public float BardPassiveValuePerUnit;

    [Header("---- Heal On Spell")]
    public int BardHealOnSpell = 20;

    #endregion
    #region Magician

    [Space(5f)]

    /// <summary>
    /// dictate la valeur initiale des dégats du feu magie 
    /// </summary>
    public int FireMagicianSpellInitialValue;
    /// <summary>
    /// dictate la valeur incrémental des damages avant multiplier 
    /// </summary>
    public int FireMagicianSpellIncrementalValue;

    /// <summary>
    /// dictate le ratio du damage que va faire les projectiles secondaires par rapport à la force du premier projectile.
    /// </summary>
    [Header("--- Magician")]
    [Space(5f)]
    public int[] FireMagicianSpellDamageUp;
    /// <summary>
    /// Définit le nombre de projectiles par tir.
    /// </summary>
    [Header("---- Multiple Fireball")]
    public int FireMagicianProjectileCount = 3;
    public float FireMagicianDamagePercent = 75;
    public float FireMagicianProjectileInterval = 0.3f;

    /// <summary>
    /// Multiplicateur du temps de Stun à l'activation du sort selon la quantité d'unit autour.
    /// </summary>
    [Header("---- Ice Spell")]
    public float FireMagicianStunByUnit = 0.1f;
    /// <summary>
    /// Valeur initial du temps de stun à l'activation du sort.
    /// </summary>
    public float FireMagicianStunInitialValue = 0.5f;
    #endregion
    #region Healer

    [Space(5f)]

    /// <summary>
    /// dictate la valeur initiale du heal que va recevoir le leader pendant combat, donné par la spell healer
    /// </summary>
    public int HealerSpellInitialValue;
    /// <summary>
    /// valeurs de healing supplémentaire donné par chaque unité adjacente 
    /// </summary>
    public int HealerSpellHealPerUnit;
    /// <summary>
    /// Le temps en seconde du tic d'aura heal, heal toutes les adjacents unités
    /// </summary>
    [Header("--- Healer")]
    [Space(5f)]
    [Header("---- Aura")]
    public float HealerPassiveTicInterval = 5;
    /// <summary>
    /// La valeur d'heal initial d'un tic d'aura healer
    /// </summary>
    public float HealerPassiveInitialValue = 2;
    /// <summary>
    /// La valeur d'heal ajouté par unité adjacente
    /// </summary>
    public float HealerPassiveValuePerUnit = 2;
    #endregion
    #region Mana Healer

    [Space(5f)]

    /// <summary>
    /// dictate la valeur initiale mana heal pendant combat donné par spell manahealer
    /// </summary>
    public int ManaHealerSpellInitialValue;
    /// <summary>
    /// valeur incremental de mana heal selon le # d'unité 
    /// </summary>
    public int ManaHealerSpellIncrementalValue;
    /// <summary>
    /// dictate la valeur de mana heal de sa propre spell en particulier comparativement au spell normal on va dire
    /// </summary>
    [Header("---- Self Mana Regen")]
    public int ManaHealerSelfManaHeal;
    /// <summary>
    /// Le multiplicateur du mana heal reçu durant le combat, par unité adjacente à l'alchimiste.
    /// </summary>
    [Header("--- Mana Healer")]
    [Space(5f)]
    [Header("---- Aura")]
    public float ManaHealerPassiveMul = 2;
    #endregion

    #region Merchant

    [Space(5f)]

    /// <summary>
    /// la valeur que la spell du merchant dont genre .25 ou .50 gagne en or par argents de base
    /// </summary>
    public int MerchantSpellInitialCoinGain;
    /// <summary>
    /// Valeur de gold additiaonnel selon un tableau en donné -> dictate le pourcentage de gold que la spell donne
    /// </summary>
    [Header("--- Merchant")]
    [Space(5f)]
    [Header("---- More Gold")]
    public int[] MerchantSpellAdditionalCoinGain;
    /// <summary>
    /// le gold que le merchant gagne de base à chaque seconde si immobile.
    /// </summary>
    [Header("---- Immobile Gold")]
    public int MerchantGoldGainXSecond = 3;
    /// <summary>
    /// la valeur de gold que va te donner un coin sur le terrain
    /// </summary>
    [Header("---- Gold Coin")]
    public int MerchantCoinGoldValue = 3;

    #endregion

    #region Ninja

    [Space(5f)]

    /// <summary>
    /// dictate la durée du spell lancé par le ninja
    /// </summary>
    public float NinjaSpellDuration;
    /// <summary>
    /// Ratio du temps d'activation de la spell selon le nombre d'unit autour de lui.
    /// </summary>
    [Header("--- Ninja")]
    [Space(5f)]
    [Header("---- Heal On Spell")]
    public float[] NinjaHealOnSpell;
    /// <summary>
    /// la valeur du lifesteal du ninja sur ses attaques de base...
    /// </summary>
    [Header("---- Life Steal")]
    public int NinjaLifeStealOnAttack = 5;

    #endregion

    #region Necro

    /// <summary>
    /// The multiplier of the Necromancer Damage
    /// </summary>
    [Tooltip("The multiplier of the Necromancer Damage")]
    [Range(0.0f, 1.0f)]
    [Space(5f)]
    public float SkeletonDamageFactor;

    /// <summary>
    /// la valeur que le sort du skeleton donnera à ses differents squelettes du générique ninja w/e
    /// </summary>
    [Header("--- Necromancer")]
    [Space(5f)]
    [Header("---- Skeleton Life")]
    public int[] NecromancerSkeletonLife;

    /// <summary>
    /// le temps que les squelettes auront l'aura défensive
    /// </summary>
    [Header("---- Skeleton Buff")]
    public float NecromancerSkeletonBuffTime = 2;
    /// <summary>
    /// la valeur du ratio de leur aura defensive
    /// </summary>
    public int NecromancerSkeletonBuffValue = 25;

    #endregion

    #region Peasant

    [Header("--- Peasant")]
    [Space(5f)]
    [Header("---- Peasant buff")]
    /// <summary>
    /// Temps du buff à l'ennemi lors du bref
    /// </summary>
    public float[] PeasantBuffTime;

    public int PeasantBuffValue = 50;

    /// <summary>
    /// Define how much damage should the enemy should recieve after the no boss reinforcement lv 9
    /// </summary>
    public float PercentLifeForNoBoss = 1.5f;

    #endregion

    #region Vampyr

    [Header("--- Vampyr")]
    [Space(5f)]
    [Header("---- Life on Spell")]
    public float[] VampyrSelfHealPercent;

    [Space(5f)]
    public int VampyrSpellAllyDamage;
    public int VampyrSpellBaseDamage;
    public int VampyrSpellMinDamageMul;
    public int VampyrSpellDamageByUnitsMul;

    [Header("---- Better Damage")]
    public int VampyrFormulaBetterDamageByUnits = 70;

    #endregion

    #region Warrior

    [Header("--- Warrior")]
    [Space(5f)]
    [Header("---- HealOnSpell")]
    public int[] WarriorHealBaseValue;
    public int[] WarriorHealOnSpellPerUnit;
    /// <summary>
    /// Dictate the number of shield per unit around the group the warrior test..
    /// </summary>
    [Header("---- Aegis Value")]
    public float WarriorShieldValueMul;
    [Space(5f)]
    public int WarriorSpellShieldValuePerUnit;

    #endregion

    #region Spell Leader

    /// <summary>
    /// Valeur de degats des spells des leaders communs
    /// </summary>
    [Header("Leader Common Spells")]
    [Space(5f)]
    public float LeaderDamageUp = 20;
    public float LeaderHealthUp = 20;
    public float LeaderShieldValue = 20;
    public float LeaderShieldSec = 20;
    public float LeaderHealOnStart = 10;
    public float LeaderDodge = 20;
    public float LeaderGoldOnStart = 5;

    #endregion

    #endregion

    #region Enemies

    [Header("Enemies")]
    [Space(5f)]

    /// <summary>
    /// Layer utilisé pour les tick dans les Monsters pour capter le leader
    /// </summary>
    public LayerMask heroLayerMask;

    #endregion

    #region UI

    public int LeaderSlotBasePrice;
    public int LeaderSlotIncrementalPrice;

    [Header("ProgressBarSprites")]
    public Sprite[] ProgressBarSprites;
	public Sprite ProgressBarFailedSprite;
    public Sprite ProgressBarDoneSprite;

    [Header("Inventory Sprites")]
    public Sprite NormalItemSprite;
    public Sprite RelicItemSprite;
    public Sprite NormalItemSpriteMain;
    public Sprite RelicItemSpriteMain;
    public Sprite ItemUnknownSprite;

    [Header("Class Color")]
    public List<ClassColor> ClassesColor;

    [Header("Events Sprites")]
    public List<EventSprite> EventsSprites;
    public Sprite[] EventItemSpritePower;
    public Sprite[] EventClassSprite;
    public Sprite EventCoinSprite;
    public Sprite EventSwordSprite;
    public Sprite EventHeartSprite;
    public Sprite EventDoorSprite;
    #endregion

    #region Worlds

    public AttackType LavaCaseDamage;
    public float LavaCaseDamageInterval;
    [Tooltip("Le temps à attendre pour qu'elle se répare après avoir été fissuré")]
    public float LavaCaseTimeToMend;
    [Tooltip("Le temps à attendre pour qu'elle se reforme après avoir été en lave")]
    public float LavaCaseTimeToRestore;

    /// <summary>
    /// Indexed by the current world; missing entries fall back to zero in GetTargetOffset.
    /// </summary>
    public Vector3[] TargetOffsetPerWorld;
    [Header("Worlds Generic Values")]
    [Space(5f)]
    public float LavaBoardOffset = -0.06f;
    public float LavaGroupOffset = 0.04f;

    [Header("Worlds Stats")]
    [Space(5f)]
    public List<WorldStatsDefinition> WorldsStats;
    [Space(5f)]
    public List<WorldStatsDefinition> DifficultyStats;

    #endregion

    [Header("Sound Variables")]
    public float SoundDeathHardCd = 0.35f;
    public float SoundAttackHardCd = 0.32f;
    public bool isSoundAttackAffectedByAtkSpeed = true;
    /// <summary>
    /// Facteur augmentant les dégâts des ennemis sur les ennemies plus fort que la norme
    /// </summary>
    public float HarderFightDamageMul = 1.5f;

    #region Shop
    [Space(5f)]
    [Header("Shop Pool Chances")]

    public float CommonCommonRare = 15f;
    public float CommonRareRare = 35f;
    public float CommonRareEpic = 25f;
    public float CommonRareLegendary = 15f;
    public float CommonEpicRelic = 10f;


    #endregion

    #region Fight Rewards

    [Header("MACRO")]
    [Space(5f)]
    public int GemsPerFightNormal = 2;
    public int GemsPerFightHard = 5;
    public int GemsPerFightBoss = 25;
    public int XpPerFightNormal = 2;
    public int XpPerFightHard = 5;
    public int XpPerFightBoss = 25;

    #endregion

    #region Class imbricated

    /// <summary>
    /// Serializable so inspector lists of it are saved in the asset.
    /// </summary>
    [System.Serializable]
    public class ClassColor
    {
        public HeroClass HeroClass;
        public Color Color;
        public Sprite IconBlack;
        public Sprite IconWhite;
        public Sprite ClassBG;
    }

    [System.Serializable]
    public class EventSprite
    {
        public GameEventIcon IconType;
        public Sprite Image;
    }

    #endregion

    #region Macros

    /// <summary>
    /// The reduced hardcore reward only applies outside an adventure; during an adventure the
    /// normal amount is always used.
    /// </summary>
    public int GetGoldTavern()
    {
        // Both singletons must exist here; AdventureManager.Instance is not null-checked, unlike
        // IsAdventure.
        if (MainGameplay.Instance.EnemyHarder && AdventureManager.Instance.CurrentAdventure == null)
        {
            return GoldAdTavernHardcore;
        }
        else
        {
            return GoldAdTavern;
        }
    }

    /// <summary>
    /// Unlisted classes fall back to white; on duplicate entries the first match wins.
    /// </summary>
    internal Color GetClassColor(HeroClass heroClass)
    {
        foreach (ClassColor color in ClassesColor)
        {
            if (color.HeroClass == heroClass) return color.Color;
        }

        return Color.white;
    }

    /// <summary>
    /// Returns null when the class has no entry, so callers must handle a missing icon.
    /// </summary>
    internal Sprite GetClassIcon(HeroClass heroClass , bool white = true)
    {
        foreach (ClassColor color in ClassesColor)
        {
            if (color.HeroClass == heroClass)
            {
                if (white) return color.IconWhite;
                else return color.IconBlack;
            }
        }

        return null;
    }

    internal Sprite GetClassBackground(HeroClass heroClass)
    {
        foreach (ClassColor color in ClassesColor)
        {
            if (color.HeroClass == heroClass) return color.ClassBG;
        }

        return null;
    }

    internal Sprite GetEventSpriteByEnum(GameEventIcon eventIcon)
    {
        foreach (EventSprite sprite in EventsSprites)
        {
            if (sprite.IconType == eventIcon)
                return sprite.Image;
        }

        return null;
    }

    /// <summary>
    /// Falls back to zero when the current world has no configured offset. A negative world index
    /// is not guarded.
    /// </summary>
    public Vector3 GetTargetOffset()
    {
        if (TargetOffsetPerWorld.Length == 0 || MainGameplay.Instance.GameHistory.CurrentWorld >= TargetOffsetPerWorld.Length)
        {
            return Vector3.zero;
        }

        return TargetOffsetPerWorld[MainGameplay.Instance.GameHistory.CurrentWorld];
    }

    public int GetStatValue(AttackType type)
    {
        return GetStatValue(type, IsAdventure());
    }

    public int GetStatValue(HealthType type)
    {
        return GetStatValue(type, IsAdventure());
    }

    private bool IsAdventure()
    {
        return AdventureManager.Instance != null && AdventureManager.Instance.CurrentAdventure != null;
    }

    /// <summary>
    /// Only the upper bound is checked; a negative index would still throw on access.
    /// </summary>
    private bool ExistInList(bool adventure, int index)
    {
        if (adventure)
            return index < DifficultyStats.Count;
        else
            return index < WorldsStats.Count;
    }

    /// <summary>
    /// Adventures read DifficultyStats indexed by adventure difficulty, otherwise WorldsStats by
    /// the current world difficulty; an index past the list yields 0.
    /// </summary>
    private int GetStatValue(AttackType type, bool adventure)
    {
        int index = 0;

        if (adventure)
            index = AdventureManager.Instance.CurrentAdventure.WorldDifficulty;
        else
            index = MainGameplay.Instance.GameHistory.CurrentWorldDifficulty;

        if (ExistInList(adventure, index))
        {
            if (adventure)
                return DifficultyStats[index].GetStat(type);
            else
                return WorldsStats[index].GetStat(type);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Life is randomized by a whole percentage in [-LifeVariation, +LifeVariation], with the upper
    /// bound inclusive because the int Range excludes its maximum.
    /// </summary>
    private int GetStatValue(HealthType type, bool adventure)
    {
        int index = 0;

        if (adventure)
            index = AdventureManager.Instance.CurrentAdventure.WorldDifficulty;
        else
            index = MainGameplay.Instance.GameHistory.CurrentWorldDifficulty;

        if (ExistInList(adventure, index))
        {
            int varValue;

            if (adventure)
            {
                varValue = Random.Range(-DifficultyStats[index].LifeVariation, DifficultyStats[index].LifeVariation + 1);
                // Example: base 200, variation 10, roll -7 gives 200 * -7 / 100 + 200 = 186.
                // Integer division truncates toward zero.
                return DifficultyStats[index].GetStat(type) * varValue / 100 + DifficultyStats[index].GetStat(type);
            }
            else
            {
                int stat = Random.Range(-WorldsStats[index].LifeVariation, WorldsStats[index].LifeVariation + 1);
                return WorldsStats[index].GetStat(type) * stat / 100 + WorldsStats[index].GetStat(type);
            }
           
        }
        else
        {
            // An out of range difficulty gives 0 life, not an error.
            return 0;
        }
    }
    #endregion
}
