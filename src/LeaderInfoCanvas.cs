/*
 * Fills the detailed leader card shown over the inventory: class, name, health, attack, rare
 * spell, level and XP bar, plus rarity and class artwork. Owned leaders (LeaderInstance) get their
 * own stats, an XP-based fill and the idle animation. Locked leaders (LeaderData) get generated
 * base stats, a "-" level, an empty bar and a still black silhouette. Both paths finish in
 * SetCommonInformation, which picks the rarity sprites by enum index and the class art from
 * ClassDescription. Close destroys the whole card object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderInfoCanvas : MonoBehaviour {

    #region ATTRIBUTES

    [Header( "Card" )]
    [Space( 5f )]
    public TextMeshProUGUI TextClass;
    public Image ClassSprite;
    public TextMeshProUGUI TextName;
    public TextMeshProUGUI TextHealth;
    public TextMeshProUGUI TextAttack;
    public Image RarityFlag;
    public Image RaritySocle;
    public Image RaritySpellFrame;
    public Image HeroIcon;
    public GameObject ImageLightRotate;
    public SpriteAnimation LeaderAnim;

    [Space( 10f )]
    [Header( "Level" )]
    [Space( 5f )]
    public TextMeshProUGUI TextLevel;
    public Image LevelFillBar;

    [Space( 10f )]
    [Header( "Spells" )]
    [Space( 5f )]
    public TextMeshProUGUI RareSpellName;
    public TextMeshProUGUI RareSpellDescription;

    [Header( "Sprites" )]
    [Space( 5f )]
    public Sprite[] SpriteFlag;
    public Sprite[] SpriteSocle;
    public Sprite[] SpriteSpellFrame;
    public GameplayDatas.ClassColor[] ClassDescription;
    public Image Background;

    #endregion

    #region METHODS

    public void Initialize( LeaderInstance leader, LeaderInventoryCanvas leaderInventory ) {
        // Infos
        SetInformatiosUnlocked( leader );
    }

    public void Initialize( LeaderData leader ) {
        // Infos
        SetInformationsLocked( leader );
    }

    public void Initialize( LeaderInstance leader, TeamBuildingLeaderScene leaderScene ) {
        SetInformatiosUnlocked( leader );
    }

    /// <summary>
    /// SpriteFlag, SpriteSocle and SpriteSpellFrame are indexed by the rarity's integer value and
    /// each needs one entry per rarity. The icon and background come back null when
    /// ClassDescription has no entry for the class.
    /// </summary>
    internal void SetCommonInformation( HeroClass heroClass, LeaderRarity rarity ) {
        RarityFlag.sprite = SpriteFlag[( int ) rarity];
        RaritySocle.sprite = SpriteSocle[( int ) rarity];
        RaritySpellFrame.sprite = SpriteSpellFrame[( int ) rarity];
        HeroIcon.sprite = GetClassIcon( heroClass, true );
        Background.sprite = GetClassBackground( heroClass );
    }

    internal void SetInformatiosUnlocked( LeaderInstance leader ) {
        // Anim
        LeaderAnim.enabled = true;
        ImageLightRotate.SetActive( true );

        // Labels
        TextHealth.SetTextAlreadyTranslated( leader.LifeMax.ToString() );
        TextAttack.SetTextAlreadyTranslated( leader.Attack.ToString() );
        TextClass.SetTextAlreadyTranslated( HeroesTranslation.GetClassName( leader.HeroClass ) );
        TextName.SetTextAlreadyTranslated( leader.Name );
        RareSpellDescription.SetTextAlreadyTranslated( HeroesTranslation.GetLeaderSpellDesc( leader.HeroClass, leader.LeaderCapacity ) );
        RareSpellName.SetTextAlreadyTranslated( HeroesTranslation.GetLeaderSpellName( leader.HeroClass, leader.LeaderCapacity ) );

        // Progress bar and level
        TextLevel.SetTextAlreadyTranslated( leader.Level.ToString() );
        LevelFillBar.fillAmount = GetXPFillAmount( leader );

        // Images
        GameTools.SetLeaderImage( ClassSprite, leader );
        // Idle frames are looked up per class and copied into an array for SpriteAnimation.
        LeaderAnim.Sprites = HeroInformations.Instance.GetIdleSprite( leader.HeroClass ).ToArray();

        SetCommonInformation( leader.HeroClass, LeaderInformations.Instance.GetRarity( leader ) );
    }

    internal void SetInformationsLocked( LeaderData leader ) {
        // Anim
        ImageLightRotate.SetActive( false );

        // Labels
        TextHealth.SetTextAlreadyTranslated( LeadersGenerator.GetLeaderLife( leader ).ToString() );
        TextAttack.SetTextAlreadyTranslated( LeadersGenerator.GetLeaderAttack( leader ).ToString() );
        TextClass.SetTextAlreadyTranslated( HeroesTranslation.GetClassName( leader.Class ) );
        TextName.SetTextAlreadyTranslated( leader.Name );
        RareSpellDescription.SetTextAlreadyTranslated( HeroesTranslation.GetLeaderSpellDesc( leader.Class, leader.LeaderCapacity ) );
        RareSpellName.SetTextAlreadyTranslated( HeroesTranslation.GetLeaderSpellName( leader.Class, leader.LeaderCapacity ) );

        // Progress bar and level
        TextLevel.SetTextAlreadyTranslated( "-" );
        LevelFillBar.fillAmount = 0f;

        // Image
        ClassSprite.sprite = HeroInformations.Instance.GetDefaultSprite( leader.Class );
        // The black tint turns the default class sprite into a silhouette; the animation is
        // disabled for locked leaders, which show only this still sprite.
        ClassSprite.color = Color.black;

        LeaderAnim.enabled = false;

        SetCommonInformation( leader.Class, leader.Rarity );
    }

    #region Utils

    private Sprite GetClassIcon( HeroClass heroClass, bool black = true ) {
        foreach ( var item in ClassDescription ) {
            if ( item.HeroClass == heroClass )
                return ( black ) ? item.IconBlack : item.IconWhite;
        }
        return null;
    }

    public void Close() {
        Destroy( this.gameObject );
    }

    internal Sprite GetClassBackground( HeroClass heroClass ) {
        foreach ( var item in ClassDescription ) {
            if ( item.HeroClass == heroClass ) {
                return item.ClassBG;
            }
        }
        return null;
    }

    /// <summary>
    /// Level 5 is treated as the cap and shows a full bar. Otherwise XpLeaderPerLevel[Level-1] is
    /// the XP where the current level starts and XpLeaderPerLevel[Level] is where the next begins;
    /// Level must be at least 1. E.g. thresholds 0, 100, 250 at level 2 with 160 XP give
    /// (160-100)/(250-100) = 0.4. The float cast keeps the division from truncating to 0.
    /// </summary>
    private float GetXPFillAmount( LeaderInstance leader ) {
        if ( leader.Level == 5 )
            return 1f;

        int nextLevelLvl = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level];
        int currentLevelLvl = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level - 1];
        int diff = nextLevelLvl - currentLevelLvl;
        return ( leader.XP - currentLevelLvl ) / ( float ) diff;
    }

    #endregion

    #endregion

}
