/*
 * Shows a leader's XP, level, attack and life on the game-over screen and plays its arrival and
 * level-up effects. Initialize must run first to set the labels, sprites and rarity base. FallAnim
 * and LevelUpVisual then animate those same elements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderXPUpgradeUI : MonoBehaviour {
    public Image ImageLeader;
    public SpriteAnimation LeaderAnim;
    public TextMeshProUGUI TextXP;
    public Image ImageXP;
    public TextMeshProUGUI TextLevel;
    public TextMeshProUGUI TextAttack;
    public TextMeshProUGUI TextLife;
    public GameObject LevelUpFxText;
    public GameObject LevelUpAura;
    public GameObject LevelUpBuff;
    public Image RaritySocle;
    public Sprite[] SocleSprites;

    internal void Initialize( LeaderInstance leaderInstance ) {

        TextXP.SetTextAlreadyTranslated( leaderInstance.XP.ToString() );
        TextLevel.SetTextAlreadyTranslated( leaderInstance.Level.ToString() );
        // The casts to int drop any fractional part, so a value such as 12.7 shows as 12.
        TextAttack.SetTextAlreadyTranslated( (( int ) leaderInstance.Attack).ToString() );
        TextLife.SetTextAlreadyTranslated( (( int ) leaderInstance.Life).ToString() );

        GameTools.SetLeaderImage( ImageLeader, leaderInstance );
        LeaderAnim.Sprites = HeroInformations.Instance.GetIdleSprite( leaderInstance.HeroClass ).ToArray();

        LeaderRarity rarity = LeaderInformations.Instance.GetRarity( leaderInstance );
        RaritySocle.sprite = SocleSprites[( int ) rarity];
        RaritySocle.CrossFadeAlpha( 1f, 0.2f, false );
    }

    public IEnumerator FallAnim() {
        Vector3 basePos = ImageLeader.transform.localPosition;
        // Places the image 50 units above its rest position and tweens it back down over 0.2 s
        // while the game-over root shakes. The 0.2 s wait lets a caller yielding on this coroutine
        // resume once the image has landed.
        ImageLeader.transform.SetLocalY( basePos.y + 50f );
        LeanTween.moveLocalY( ImageLeader.gameObject, basePos.y, 0.2f );

        BaseGameEvent.ShakeItemSmall( MainGameplayUI.Instance.CanvasGameOver.Root.transform, this, 0.2f );

        yield return new WaitForSeconds( 0.2f );
    }

    public void LevelUpVisual() {
        // Effects are parented without keeping their world position, so they take their parent's
        // local layout; the buff image then fades out over 0.5 s.
        Instantiate( LevelUpFxText, TextLevel.transform, false );
        Instantiate( LevelUpAura, RaritySocle.transform, false );
        GameObject go = Instantiate( LevelUpBuff, ImageLeader.transform, false );
        Image img = go.GetComponent<Image>();
        img.CrossFadeAlpha( 0f, 0.5f, false );
    }
}
