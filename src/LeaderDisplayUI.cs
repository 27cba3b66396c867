/*
 * Shows one leader card in the class inventory, in one of two modes. An owned LeaderInstance is
 * shown with its real stats; a locked LeaderData is shown as a dark silhouette with generated base
 * stats. Each initializer stores its own source and sets the other to null, so OnClick can tell
 * which ShowLeader overload of the owning LeaderInventoryCanvas to call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderDisplayUI : MonoBehaviour {

    #region Attributes

    public Image ClassSprite;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI HealthText;
    public TextMeshProUGUI AttackText;
    public TextMeshProUGUI LevelText;
    public Image Rarity;

    /// <summary>
    /// Set by LeaderInventoryCanvas.Initialize before either initializer runs; the locked view uses
    /// them to choose its rarity sprite and which class leader to look up.
    /// </summary>
    public LeaderRarity RaritySlot;
    public int LeaderIndex;

    public List<GameObject> Lighten;

    private LeaderData m_leaderData;
    private LeaderInstance m_leaderInstance;
    private LeaderInventoryCanvas m_leaderInventory;

    #endregion

    #region METHODS

    public void InitializeUnlocked( LeaderInstance leader, LeaderInventoryCanvas leaderInventory ) {
        GetComponent<Button>().interactable = true;

        GraphicsTool.LightenUI( gameObject );

        // Label rarity
        LeaderRarity leaderRarity = LeaderInformations.Instance.GetRarity( leader );
        // RaritySprites is indexed by the rarity enum's integer value, so it needs one sprite per
        // rarity, in enum order.
        Rarity.sprite = leaderInventory.RaritySprites[( int ) leaderRarity];

        // Labels info
        HealthText.SetText( leader.LifeMax.ToString() );
        AttackText.SetText( leader.Attack.ToString() );
        NameText.SetText( leader.Name );
        LevelText.SetTextAlreadyTranslated( leader.Level.ToString() );

        // Image
        ClassSprite.color = Color.white;
        GameTools.SetLeaderImage( ClassSprite, leader );

        // Infos about instance
        m_leaderInstance = leader;
        m_leaderData = null;
        m_leaderInventory = leaderInventory;
    }

    public void InitializeLocked( HeroClass heroClass, LeaderInventoryCanvas leaderInventory ) {
        // Darkens the whole card, then relightens the Lighten children so those parts stay
        // readable on locked slots.
        GraphicsTool.DarkenUI( gameObject );
        foreach ( GameObject go in Lighten )
            GraphicsTool.LightenUI( go );

        LeaderData data = LeaderInformations.Instance.GetLeaderFromClass( heroClass, LeaderIndex );
        ClassSprite.sprite = HeroInformations.Instance.GetDefaultSprite( heroClass );
        ClassSprite.color = Color.black;
        Rarity.sprite = leaderInventory.RaritySprites[( int ) RaritySlot];
        HealthText.SetText( LeadersGenerator.GetLeaderLife( data ).ToString() );
        AttackText.SetText( LeadersGenerator.GetLeaderAttack( data ).ToString() );
        NameText.SetText( data.Name );
        LevelText.SetTextAlreadyTranslated( "-" );

        // Infos about instance
        m_leaderData = data;
        m_leaderInstance = null;
        m_leaderInventory = leaderInventory;
    }

    public void OnClick() {
        // A card that was never initialized ignores clicks.
        if ( m_leaderInventory != null ) {
            SoundsManager.PlaySound( "event:/SFX/UI/SFX_UI_Button_clickOn_01" );

            if ( m_leaderInstance != null )
                m_leaderInventory.ShowLeader( m_leaderInstance );
            else
                m_leaderInventory.ShowLeader( m_leaderData );
        }
    }

    #endregion


}
