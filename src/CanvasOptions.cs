/*
 * Drives the options menu. Each time it is enabled, it sets the translated labels, hides the cheat
 * and restore buttons and rewires the GPG connect button. Its public methods serve as UI button
 * handlers. Settings and how-to-play are spawned through ResourcesManager and credits from a
 * prefab. Closing goes through BackbtnManager or by deactivating this object. EraseSave wipes the
 * save slot and PlayerPrefs, but owned leaders and purchases are carried over before the main menu
 * reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class CanvasOptions : MonoBehaviour {

    #region Attributes

    public TextMeshProUGUI TextTitle;
    public TextMeshProUGUI TextSettings;
    public TextMeshProUGUI TextCredits;
    public TextMeshProUGUI TextQuitGame;
    public TextMeshProUGUI TextReturn;
    public TextMeshProUGUI TextConnectGpg;

    public GameObject ConnectGpgButton;

    public List<GameObject> CheatButtons;
    public GameObject RestoreSaveButton;

    public GameObject CreditsPrefab;

    #endregion

    #region Methods

    #region GENERICS

    public void OnEnable() {
        TranslationBase.SetText( TextTitle, "OPTIONS_TITLE" );
        TranslationBase.SetText( TextSettings, "SETTINGS_TITLE" );
        TranslationBase.SetText( TextCredits, "CREDITS_TITLE" );
        TranslationBase.SetText( TextReturn, "RETURN" );

        foreach ( GameObject cheat in CheatButtons ) {
            cheat.SetActive( false );
        }

        RestoreSaveButton.SetActive( false );

        ConnectGpgButton.SetActive( true );
        var button = ConnectGpgButton.GetComponent<Button>();
        // The button stays clickable only while Social.localUser is not authenticated.
        button.interactable = !Social.localUser.authenticated;
        // OnEnable runs every time the menu opens, so listeners are cleared first; otherwise each
        // reopen would add another handler and one click would authenticate several times.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener( delegate {
            SocialManager.Instance.Authenticate();
            StartCoroutine( RefreshGpgButton( button ) );
        } );
        TranslationBase.SetText( TextConnectGpg, "CONNECT_GPG" );
    }

    /// <summary>
    /// Checks once per frame until sign-in succeeds, then greys the button out; it runs on this
    /// component, so deactivating the menu stops it early.
    /// </summary>
    IEnumerator RefreshGpgButton( Button button ) {
        yield return new WaitUntil( () => Social.localUser.authenticated );
        button.interactable = false;
    }

    #endregion

    public void ShowSettings() {
        GameObject go = ResourcesManager.Instance.Instantiate( ResourcesCollection.UI, ResourcesUI.CanvasSettings );
        go.transform.SetAsLastSibling( );
    }

    public void ShowHowToPlay() {
        GameObject go = ResourcesManager.Instance.Instantiate( ResourcesCollection.UI, ResourcesUI.CanvasHowToPlayMenu );
    }

    public void QuitGame() {
        gmTerminator.gm.gmst_sendMsgToAndroid( "u3dToJava_exit", null );
        Application.Quit();
    }

    public void BackToGame() {
        gameObject.SetActive( false );
    }

    public void OnClickEraseSave() {
        MainMenuScene.ShowConfirmationPanel( "This action will delete your save, do you want to continue ?", true, EraseSave, null );

    }

    public void EraseSave() {
        // These flags and leaders are copied before DeleteSlot and PlayerPrefs.DeleteAll wipe the
        // save; afterwards the leaders are re-added to both PlayerGameplay.Instance lists and each
        // owned pack is restored by its product ID.
        bool backupNoAds = PlayerGameplay.Instance.NoAds;
        bool backupStarterPack = PlayerGameplay.Instance.StarterpackBought;
        bool backupMercenaryPack = PlayerGameplay.Instance.MercenaryPackBought;
        List<LeaderInstance> backupLeaders = new List<LeaderInstance>( PlayerGameplay.Instance.PersistentLeader );
        SaveManager.Instance.DeleteSlot( 0 );
        PlayerPrefs.DeleteAll();
        PlayerGameplay.Instance = null;
        DailyRewardManager.Instance.ResetCooldown();

        foreach ( var item in backupLeaders ) {
            PlayerGameplay.Instance.PersistentLeader.Add( item );
            PlayerGameplay.Instance.LeadersUnlocked.Add( item );
        }
        if ( backupNoAds ) 
            PurchaseManager.Instance.RestoreByID( PurchaseManager.ProductNoAds );
        if ( backupStarterPack )
            PurchaseManager.Instance.RestoreByID( PurchaseManager.ProductStarterPack );
        if ( backupMercenaryPack )
            PurchaseManager.Instance.RestoreByID( PurchaseManager.ProductMercenaryPack );

        SceneManager.LoadScene( "MainMenu" );
    }

    public void SkipTutorial() {
        // int.MaxValue is the highest possible step value, so the tutorial step is set beyond any
        // smaller step before the main menu reloads.
        PlayerGameplay.Instance.SetTutorialStep( int.MaxValue );
        SceneManager.LoadScene( "MainMenu" );
    }

    public void OnBack() {
        BackbtnManager.Instance.OnBack();
    }

    public void OnClickTest() {
    }

    public void OnClickRestore() {
    }

    public void OnClickCredits() {
        Instantiate( CreditsPrefab );
    }

    #endregion
}
