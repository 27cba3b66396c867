/*
 * Builds the per-class leader inventory, a fixed row of LeaderDisplayUI slots that each show
 * either an owned leader or a locked preview. Initialize first gives each slot its rarity and
 * class leader index. It then collects the player's leaders of that class, sorts them and matches
 * them to slots by LeaderCapacity. Cards open detail views through ShowLeader. Leaving goes
 * through BackbtnManager, and ApplyClose refreshes the hero display, reactivates the class canvas
 * and destroys this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderInventoryCanvas : MonoBehaviour {

    #region Attributes

    public GameObject PrefabLootLeaderInfo;

    public TextMeshProUGUI TextTile;
    public TextMeshProUGUI TextReturn;

    public List<LeaderDisplayUI> LeadersUI;

    public List<Sprite> RaritySprites;

    public Image Background;

    private ClassInventoryCanvas m_classCanvas;
    private List<LeaderInstance> m_orderedLeaders = new List<LeaderInstance>();

    #endregion

    #region METHODS

    public void Initialize( HeroClass heroClass, ClassInventoryCanvas classCanvas ) {
        m_classCanvas = classCanvas;

        TextTile.SetTextAlreadyTranslated( HeroesTranslation.GetClassName( heroClass ) );
        TranslationBase.SetText( TextReturn, "RETURN" );

        // Starts at 3 and drops by one every second slot. With six slots, slots 0-1 get rarity 2,
        // slots 2-3 get 1 and slots 4-5 get 0, while LeaderIndex runs from 5 down to 0.
        int rarityClass = 3;
        for ( int i = 0; i < LeadersUI.Count; i++ ) {
            if ( i % 2 == 0 )
                rarityClass--;

            LeadersUI[i].RaritySlot = ( LeaderRarity ) rarityClass;
            LeadersUI[i].LeaderIndex = 5 - i;
        }

        m_orderedLeaders.Clear();
        foreach ( LeaderInstance leaderInst in PlayerGameplay.Instance.LeadersUnlocked ) {
            if ( leaderInst.HeroClass == heroClass )
                m_orderedLeaders.Add( leaderInst );
        }
        if ( m_orderedLeaders.Count != 0 ) {
            LeaderDataSorter sorter = new LeaderDataSorter();
            m_orderedLeaders.Sort( sorter );
        }

        int leaderIndex = 0;
        // Walks the slots from last to first while leaderIndex counts up, so slot i gets class
        // leader Count-1-i; with six slots this equals the 5-i assigned above.
        for ( int i = LeadersUI.Count - 1; i >= 0; i-- ) {
            bool owned = false;
            LeaderData leader = LeaderInformations.Instance.GetLeaderFromClass( heroClass, leaderIndex );
            foreach ( LeaderInstance leaderData in m_orderedLeaders ) {
                // Ownership is matched by LeaderCapacity; if several owned leaders match, the last
                // one wins.
                if ( leader.LeaderCapacity == leaderData.LeaderCapacity ) {
                    LeadersUI[i].InitializeUnlocked( leaderData, this );
                    owned = true;
                }
            }
            if ( !owned )
                LeadersUI[i].InitializeLocked( heroClass, this );

            leaderIndex++;
        }
        Background.sprite = MainMenuScene.Instance.Datas.GetClassBackground( heroClass );
    }

    public void ShowLeader( LeaderInstance leader ) {
        GameObject go = Instantiate( PrefabLootLeaderInfo );
        LeaderInfoCanvas info = go.GetComponent<LeaderInfoCanvas>();
        info.Initialize( leader, this );
    }

    public void ShowLeader( LeaderData leader ) {
        GameObject go = Instantiate( PrefabLootLeaderInfo );
        LeaderInfoCanvas info = go.GetComponent<LeaderInfoCanvas>();
        info.Initialize( leader );
    }

    public void GoToShop() {
        Debug.Log( "进没进" );
        if ( MainMenuScene.Instance != null ) {
            MainMenuScene.Instance.OnClickShowShop();
        }
        Close();
    }

    public void NextClass() {
        if ( m_classCanvas != null )
            m_classCanvas.NextClass();
    }

    public void PreviousClass() {
        if ( m_classCanvas != null )
            m_classCanvas.PreviousClass();
    }

    public void Close() {
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyClose() {
        if ( MainMenuScene.Instance != null ) {
            MainMenuScene.Instance.HeroDisplay.UpdateHeroes();
        }

        // m_classCanvas is set only by Initialize, so ApplyClose needs Initialize to have run.
        m_classCanvas.gameObject.SetActive( true );
        Destroy( this.gameObject );
    }

    /// <summary>
    /// Orders by rarity descending, then by LeaderType descending, by comparing y to x; this order
    /// decides which duplicate match Initialize applies last.
    /// </summary>
    private class LeaderDataSorter : IComparer<LeaderInstance> {
        public int Compare( LeaderInstance x, LeaderInstance y ) {
            var rarityDiff = LeaderInformations.Instance.GetRarity( y ).CompareTo( LeaderInformations.Instance.GetRarity( x ) );
            if ( rarityDiff == 0 ) {
                return y.LeaderType.CompareTo( x.LeaderType );
            }
            return rarityDiff;
        }
    }

    #endregion
}
