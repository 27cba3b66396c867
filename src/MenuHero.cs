/*
 * Sets up one hero figure for the menu from a leader, its class and its rarity: it resets the
 * scale, takes the class's default and idle sprites, sets up the flag, and recolors the sprite by
 * the leader's type.
 */
using UnityEngine;

    public class MenuHero : MonoBehaviour
    {
        public SpriteAnimation SpriteAnimation;
        public SpriteRenderer SpriteRenderer;
        public LeaderFlagView FlagView;
        public ColorSwapSprite ColoSwap;

        public void Initialize(LeaderInstance leader, HeroClass heroClass, LeaderRarity rarity)
        {
            transform.localScale = Vector3.one;
            SpriteRenderer.sprite = HeroInformations.Instance.GetDefaultSprite(heroClass);
            // The idle sprite list is copied into an array for the animation.
            SpriteAnimation.Sprites = HeroInformations.Instance.GetIdleSprite(heroClass).ToArray();
            FlagView.Initialize(heroClass,rarity);
            ColoSwap.ColorsToReplace = GameTools.GetColorsFromLeaderType(leader.LeaderType);
        }
    }
