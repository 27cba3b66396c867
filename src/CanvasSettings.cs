/*
 * Runs the settings panel, with a language dropdown backed by a fixed list of language codes plus
 * music and sound volume sliders. Picking a dropdown entry applies that language at once as a
 * preview. Save commits it through SaveManager and leaves through BackbtnManager, while leaving
 * unsaved restores the language captured in Start. Dropdown positions and codes map one to one
 * through m_languages, with index 1 ("EN") as the fallback in both directions.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FMODUnity;

public class CanvasSettings : MonoBehaviour {

    #region Attributes

    public TextMeshProUGUI TextTitle;
    public TextMeshProUGUI TextSave;
    public TextMeshProUGUI TextUndo;
    public TextMeshProUGUI TextLanguage;

    public TMP_Dropdown DropdownLanguages;

    public Slider MusicVolumeSlider;
    public Slider SoundVolumeSlider;

    [EventRef]
    public List<string> listSFXRandom;

    // Events
    private string m_newLanguage;
    /// <summary>
    /// Language active when the panel opened; QuitCanvas restores it to undo previews when leaving
    /// without saving.
    /// </summary>
    private string m_currentLanguage;
    private bool m_saved;

    // Helpers
    private const float m_cooldownSound = 0.5f;
    private float m_lastSound;
    /// <summary>
    /// Order must match the dropdown options, since dropdown value N is read as m_languages[N].
    /// </summary>
    private List<string> m_languages = new List<string>( );

    #endregion

    #region METHODS

    #region Generics

    public void Start() {
        m_saved = false;
        m_currentLanguage = TranslationBase.Instance.current.Langage;
        m_languages.Add( "FR" );
        m_languages.Add( "EN" );
        m_languages.Add( "IT" );
        m_languages.Add( "SP" );
        m_languages.Add( "PT" );
        m_languages.Add( "GE" );
        m_languages.Add( "CH" );
        m_languages.Add( "TW" );
        m_languages.Add( "JP" );
        m_languages.Add( "RU" );
        m_languages.Add( "KO" );
        m_languages.Add( "AR" );
        m_languages.Add( "TR" );
        UpdateTextLanguage( true );
        // Registers QuitCanvas as this panel's back action, so leaving goes through the
        // saved/unsaved branch below.
        BackbtnManager.Instance.RegisterBackAction( QuitCanvas );
        MusicVolumeSlider.value = PlayerGameplay.Instance.MusicVolume;
        SoundVolumeSlider.value = PlayerGameplay.Instance.SoundVolume;
        m_lastSound = Time.realtimeSinceStartup;
    }

    public void UpdateTextLanguage( bool setLabel = false ) {
        TranslationBase.SetText( TextTitle, "SETTINGS_TITLE" );
        TranslationBase.SetText( TextSave, "SETTINGS_SAVE" );
        TranslationBase.SetText( TextUndo, "RETURN" );

        if ( setLabel ) {
            SetValueByString( TranslationBase.Instance.current.Langage );
        }
    }

    #endregion

    #region OnClick

    public void OnQuit() {
        BackbtnManager.Instance.OnBack();
    }

    /// <summary>
    /// After Save, the MainMenu scene reloads so every screen picks up the new language; otherwise
    /// the previewed language is reverted and only this panel is destroyed.
    /// </summary>
    public void QuitCanvas() {
        if ( m_saved ) {
            SceneManager.LoadScene( "MainMenu" );
        }
        else {
            TranslationBase.Instance.ChangeLangage( m_currentLanguage );
            Destroy( gameObject );
        }
    }

    /// <summary>
    /// The index argument is ignored; the language is read from the dropdown's current value
    /// instead.
    /// </summary>
    public void UpdateOnChange( int index ) {
        string newLangage = string.Empty;
        SetStringByValue( ref newLangage );
        TranslationBase.Instance.ChangeLangage( newLangage );
        UpdateTextLanguage( false );
    }

    public void Save() {
        // -1 means no entry is selected, so nothing is saved and the panel stays open.
        if ( DropdownLanguages.value == ( -1 ) )
            return;

        SetStringByValue( ref m_newLanguage );
        TranslationBase.Instance.ChangeLangage( m_newLanguage );
        SaveManager.Instance.SaveGlobal( );
        UpdateTextLanguage( false );
        m_saved = true;

        OnQuit( );
    }

    public void SetStringByValue( ref string language ) {
        // Out-of-range values fall back to "EN"; e.g. value 13 with 13 codes gives m_languages[1].
        if ( DropdownLanguages.value >= m_languages.Count )
            language = m_languages[1];
        else
            language = m_languages[DropdownLanguages.value];
    }

    public void SetValueByString( string language ) {
        if ( m_languages.Contains( language ) ) {
            DropdownLanguages.value = m_languages.IndexOf( language );
        }
        else
            DropdownLanguages.value = 1;
    }

    public void OnMusicSliderChange() {
        if ( MusicVolumeSlider != null )
            SoundsManager.ChangeVolumeMusique( MusicVolumeSlider.value );
    }

    public void OnSoundSliderChange() {
        if ( SoundVolumeSlider != null )
            SoundsManager.ChangeVolumeSounds( SoundVolumeSlider.value );

        // Limits the preview sound to one per 0.5 s of real time, unaffected by timeScale, while
        // dragging; e.g. a change 0.3 s after the last sound only sets the volume. listSFXRandom
        // must hold at least one event.
        if ( ( Time.realtimeSinceStartup - m_lastSound ) > m_cooldownSound ) {
            m_lastSound = Time.realtimeSinceStartup;
            SoundsManager.PlaySound( listSFXRandom[Random.Range( 0, listSFXRandom.Count )] );
        }
    }

    #endregion

    #endregion

}
