/*
 * Colors a leader flag by hero class, picks a frame sprite by rarity, and hides or shows its three
 * renderers together. The class color comes from MainGameplay if it exists, else from
 * MainMenuScene, and is white when neither exists.
 */
using UnityEngine;

public class LeaderFlagView : MonoBehaviour
{
	public SpriteRenderer Frame;

	public SpriteRenderer BackgroundDark;

	public SpriteRenderer BackgroundLight;

	public Sprite[] FrameRarity;

	public void Initialize(HeroClass heroClass, LeaderRarity rarity)
	{
		Color color = Color.white;
		if (MainGameplay.Instance != null)
		{
			color = MainGameplay.Instance.Datas.GetClassColor(heroClass);
		}
		else if (MainMenuScene.Instance != null)
		{
			color = MainMenuScene.Instance.Datas.GetClassColor(heroClass);
		}
		this.BackgroundLight.color = color;
		this.BackgroundDark.color = color;
		// A rarity past the end of FrameRarity keeps the current frame sprite.
		if ((int)rarity < this.FrameRarity.Length)
		{
			this.Frame.sprite = this.FrameRarity[(int)rarity];
		}
	}

	public void Hide()
	{
		this.Frame.enabled = false;
		this.BackgroundDark.enabled = false;
		this.BackgroundLight.enabled = false;
	}

	public void Show()
	{
		this.Frame.enabled = true;
		this.BackgroundDark.enabled = true;
		this.BackgroundLight.enabled = true;
	}
}
