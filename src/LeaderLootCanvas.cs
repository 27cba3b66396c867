/*
 * Shows a newly obtained leader. Initialize fills the static info and starts a timed reveal
 * coroutine that first shows the rarity text, then fades in the leader, its stats and the continue
 * prompt while sparkle particles fade out. A tap during the reveal calls Skip, which stops the
 * coroutine and jumps to the final state. Both paths play the new-leader music once, guarded by
 * m_TrumpetWerePlayed. For a duplicate leader, both also show a confirmation with the XP granted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderLootCanvas : MonoBehaviour 
{
	public GameObject LeaderInfoPanel;
	public GameObject Root;

	public GameObject RareSpell;
	public GameObject LootEffect;
	/// <summary>
	/// Holds one trumpet group per rarity. SetLeaderInfo enables only the one whose index equals
	/// the rarity.
	/// </summary>
	public GameObject[] TrumpetsParents;
	public TextMeshProUGUI TextLife;
	public TextMeshProUGUI TextAttack;
	public TextMeshProUGUI TextClass;
	public TextMeshProUGUI TextName;
	public TextMeshProUGUI RareSpellName;
	public TextMeshProUGUI RareSpellDescription;
	public TextMeshProUGUI TextRarity;
	public CanvasGroup TextRarityAlpha;
	public Image ImageFlag;
	public Image ImageFlagClass;
	public Image ImageLeaderLoot;
	public Image ImageLeader;
	public Image BackgroundFrame;
	public Image Socle;
	public SpriteAnimation ImageLeaderAnim;
	public SpriteAnimation LeaderAnim;
	/// <summary>
	/// These arrays and RarityColors are indexed by the integer value of the leader's rarity, so
	/// each needs an entry for every rarity in use.
	/// </summary>
	public Sprite[] RaritySpritesFlag;
	public Sprite[] RaritySpritesFrame;
	public Sprite[] RaritySpritesTrumpet;
	public Sprite[] RaritySpritesSocle;
	public Color[] RarityColors;



	[Header ("Anim")]

	[Space (5)]
	public CanvasGroup GroupLeader;
	public CanvasGroup GroupLeaderInfo;
	public CanvasGroup GroupeContinue;
	public Transform ParticlesShine;

	private bool	m_isDuplicate;
	/// <summary>
	/// This is true only from the start of the reveal until the continue prompt begins fading in.
	/// Update reads it to allow skipping.
	/// </summary>
	private bool    m_canSkip;
	/// <summary>
	/// This stops Skip from restarting the music once the coroutine has already played it.
	/// </summary>
	private bool 	m_TrumpetWerePlayed;
	private LeaderRarity m_rarity;
	private LeaderInstance m_leader;
	/// <summary>
	/// The reveal coroutine is kept so Skip can stop it partway.
	/// </summary>
	private Coroutine m_leaderRoutine;

	public void Initialize(LeaderInstance leader, bool duplicate)
	{
		m_isDuplicate = duplicate;
		m_leader = leader;
		// This rarity drives every sprite, color and trumpet choice made below.
		m_rarity = LeaderInformations.Instance.GetRarity (leader);

		GameTools.SetLeaderImage (ImageLeaderLoot, leader);
		LeaderAnim.Sprites = HeroInformations.Instance.GetIdleSprite (leader.HeroClass).ToArray ();
		LeaderAnim.enabled = true;

		SetLeaderInfo (leader);

		m_leaderRoutine = StartCoroutine (LootBoxAnimation (leader));
	}

	private void SetLeaderInfo(LeaderInstance leader)
	{
		// Set flag sprite
		ImageFlag.sprite = RaritySpritesFlag [(int)m_rarity];

		// Set leader info text
		TranslationBase.SetTextAlreadyTranslated (TextLife, leader.LifeMax.ToString ());
		TranslationBase.SetTextAlreadyTranslated (TextAttack, leader.Attack.ToString ());
		TranslationBase.SetTextAlreadyTranslated (TextClass, HeroesTranslation.GetClassName(leader.HeroClass));
		TranslationBase.SetTextAlreadyTranslated (TextName, leader.Name);

		// Set Rare spell description
		TranslationBase.SetTextAlreadyTranslated (RareSpellDescription, HeroesTranslation.GetLeaderSpellDesc(leader.HeroClass, leader.LeaderCapacity));
		TranslationBase.SetTextAlreadyTranslated (RareSpellName, HeroesTranslation.GetLeaderSpellName(leader.HeroClass, leader.LeaderCapacity));

		// Set Background Frame
		Socle.sprite = RaritySpritesSocle[(int)m_rarity];
		BackgroundFrame.sprite = RaritySpritesFrame[(int)m_rarity];

		// Set leader class flag
		ImageFlagClass.sprite = MainMenuScene.Instance.Datas.GetClassIcon(leader.HeroClass, false);

		// For example, a rarity of 2 leaves only TrumpetsParents[2] active.
		for (int i = 0; i < TrumpetsParents.Length; ++i) {
			TrumpetsParents [i].SetActive (i == (int)m_rarity);
		}


		// Image animation
		GameTools.SetLeaderImage (ImageLeader, leader);
		ImageLeaderAnim.Sprites = HeroInformations.Instance.GetIdleSprite(leader.HeroClass).ToArray ();
	}

	private IEnumerator LootBoxAnimation (LeaderInstance leader)
	{
		m_canSkip = true;
		m_TrumpetWerePlayed = false;
		// Set rarity text color
		TextRarity.color = RarityColors [(int)m_rarity];
		// The translation key is built from the rarity number, for example CLASS_RARITY_2.
		TranslationBase.SetText (TextRarity, "CLASS_RARITY_" + (int)m_rarity);
	
		LeaderInfoPanel.SetActive (false);

		// The rarity text runs for about 0.7 + 1.5 + 0.3 = 2.5 s before the leader appears. The
		// continue prompt follows 0.8 s after that.
		yield return new WaitForSeconds (0.7f);

		LeanTween.scale (TextRarity.gameObject, Vector3.one, 0.3f).setEaseInCirc ();

		yield return new WaitForSeconds (1.5f);

		LeanTween.alphaCanvas (TextRarityAlpha, 0, 0.2f);
		yield return new WaitForSeconds (0.3f);

		LeaderInfoPanel.SetActive (true);
		m_TrumpetWerePlayed = true;

		SoundsManager.PlayMusic(MusicListManager.Instance.MusicNewLeader, false, false, true);

		Root.SetActive (true);
		GroupLeader.alpha 		= 0;
		GroupLeaderInfo.alpha 	= 0;
		GroupeContinue.alpha 	= 0;

		StartCoroutine (SparkleAnim ());
			
		ImageLeaderLoot.CrossFadeAlpha (0, 0.2f, false);

		LeanTween.alphaCanvas (GroupLeader, 1, 0.2f).setEaseOutSine ();
		// The group starts at double scale and shrinks to 1 while it fades in, giving a zoom-in
		// effect.
		GroupLeader.transform.localScale = new Vector3 (2f, 2f, 2f);
		LeanTween.scale (GroupLeader.gameObject, Vector3.one, 0.2f).setEaseInSine ();

		yield return new WaitForSeconds (0.4f);

		LeanTween.alphaCanvas (GroupLeaderInfo, 1, 0.3f);

		float posY = GroupLeaderInfo.transform.localPosition.y;
		// This zero-duration move jumps the panel 10 units up, so the next tween slides it back
		// down to its resting position.
		LeanTween.moveLocalY (GroupLeaderInfo.gameObject, posY + 10f, 0);
		LeanTween.moveLocalY (GroupLeaderInfo.gameObject, posY, 0.4f).setEaseOutSine ();

		yield return new WaitForSeconds (0.4f);

		LeanTween.alphaCanvas (GroupeContinue, 1, 0.25f).setEaseOutSine ();
		// From here on, taps no longer skip, since the reveal has fully played.
		m_canSkip = false;
		if (m_isDuplicate)
			MainMenuScene.ShowConfirmationPanel (string.Format (TranslationBase.Instance.GetTranslationFor ("LEADER_DELETE", (string[])null), GetLeaderDuplicateXP (m_leader)));
	}

	private IEnumerator SparkleAnim()
	{
		// The particle container drifts slowly, 200 units down over 20 seconds.
		LeanTween.moveLocalY (ParticlesShine.gameObject, ParticlesShine.localPosition.y - 200, 20);

		List <Image> allParticleImages = new List<Image> ();
		// Particle images are collected one child per frame.
		for (int i = 0; i < ParticlesShine.childCount; ++i) 
		{
			allParticleImages.Add (ParticlesShine.GetChild (i).GetComponent <Image> ());
			yield return new WaitForEndOfFrame ();
		}

		// Particles fade out in random order, one every 0.1 s. For example, 10 particles are all
		// fading within about 1 s.
		while (allParticleImages.Count > 0) 
		{
			int randomChild = UnityEngine.Random.Range (0, allParticleImages.Count);
			allParticleImages [randomChild].CrossFadeAlpha (0, 0.5f, false);
			allParticleImages.RemoveAt (randomChild);
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Returns 0 for any rarity other than the three listed.
	/// </summary>
	private int GetLeaderDuplicateXP(LeaderInstance leader)
	{
		int xp = 0;

		LeaderData leaderData = LeaderInformations.Instance.GetLeaderFromType (leader.LeaderType);
		// Uses the rarity of the leader's type data, with the same amounts as
		// ShopCanvas.DuplicateBehavior.
		if (leaderData.Rarity == LeaderRarity.Rarity1)
			xp += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenBronze;
		else if (leaderData.Rarity == LeaderRarity.Rarity2)
			xp += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenSilver;
		else if (leaderData.Rarity == LeaderRarity.Rarity3)
			xp += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenGold;
		return xp;
	}

	void Update()
	{
		if (m_canSkip && InputsManager.Instance.InputScreen0.OnDown)
			Skip ();
	}

	void Skip()
	{
		// This check covers Skip being reached before Initialize has stored the coroutine.
		if (m_leaderRoutine != null)
			StopCoroutine (m_leaderRoutine);

		LeaderAnim.enabled = true;
		LeaderInfoPanel.SetActive(true);
		// These loot-box visuals are hidden outright rather than faded, as they would be in the
		// coroutine.
		LootEffect.SetActive (false);
		ImageLeaderLoot.gameObject.SetActive (false);
		TextRarity.gameObject.SetActive (false);

		Root.SetActive (true);
		
		GroupLeader.alpha = 1;
		GroupLeaderInfo.alpha = 1;
		GroupeContinue.alpha = 1;

		if (!m_TrumpetWerePlayed) {
			m_TrumpetWerePlayed = true;
			SoundsManager.PlayMusic(MusicListManager.Instance.MusicNewLeader, false, false, true);
		}

		StartCoroutine (SparkleAnim ());

		if (m_isDuplicate)
			MainMenuScene.ShowConfirmationPanel (string.Format (TranslationBase.Instance.GetTranslationFor ("LEADER_DELETE", (string[])null), GetLeaderDuplicateXP (m_leader)));
		// Clearing this makes further taps ignored.
		m_canSkip = false;
	}

	public void Close()
	{
		Destroy (this.gameObject);
	}
}
