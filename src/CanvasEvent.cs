/*
 * Shows one game event as a dialog with an icon, a description and up to three choice buttons. It
 * animates the buttons in and cycles a pointer arrow over them until the player clicks one, then
 * resolves that choice and destroys the canvas. Initialize must run first: it stores the
 * SimpleGameEvent handler that ElementFromConsequence, ClickChoice and ButtonAnimation later
 * query. The m_clicked flag is shared by three flows: it ends the arrow loop in
 * InitializeAnimation, blocks further clicks, and is held true for the length of the tutorial.
 * Menu mode is switched on in Initialize and off just before the canvas is destroyed.
 */
using Assets.Scripts.GameEvent;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CanvasEvent : MonoBehaviour
{
	/// <summary>
	/// State starts as Waiting, the enum's zero value, unless the serialized value differs;
	/// ClickChoiceEnumerator switches it to Closed as soon as a choice is being resolved.
	/// </summary>
	public enum MessageState
	{
		Waiting,
		Closed
	}

	public GameObject CanvasParent;

	public CanvasGroup Context;

	public Image ImageIcon;

	public TextMeshProUGUI TextDescription;

	/// <summary>
	/// Button slots. Initialize fills at most three of them, and ShowHighlight and
	/// InitializeAnimation address slots 0 to 2, while ClickChoice loops over the whole array.
	/// </summary>
	public EventChoiceButton[] Buttons;

	public MessageState State;

	/// <summary>
	/// Assigned in ButtonAnimation to the clicked button's choice, so it holds the player's
	/// selection from then on.
	/// </summary>
	public SimpleQuestChoice Choice;

	/// <summary>
	/// Odds gauge sprites ordered from low to high odds. The bucket width is derived from this
	/// list's count and reused for SpritesLuckRight, whose index is clamped to its own count.
	/// </summary>
	public List<Sprite> SpritesLuckLeft;

	public List<Sprite> SpritesLuckRight;

	/// <summary>
	/// Flip animation frames given to a button's SpriteAnimationComponent: ButtonFlipBlue for
	/// class-conditioned choices, this grey set for the rest.
	/// </summary>
	public Sprite[] ButtonFlipGrey;

	public Sprite[] ButtonFlipBlue;

	public ShopButton ItemDisplay;

	/// <summary>
	/// Set in Initialize; hero, item and hero-info consequences ask it which hero or item to show,
	/// and percent choices ask it which outcome happened.
	/// </summary>
	private SimpleGameEvent m_simpleEventHandler;

	/// <summary>
	/// True once a choice is clicked or while the tutorial runs; InitializeAnimation's arrow loop
	/// runs only while it is false.
	/// </summary>
	private bool m_clicked;

	/// <summary>
	/// Slots are filled in order: buttonIndex is the next free slot and choiceIndex is the position
	/// in the event data. A choice whose class is absent hides the current slot without advancing
	/// it, so the next shown choice reuses that slot.
	/// </summary>
	public void Initialize(SimpleGameEventInformation eventInformation, SimpleGameEvent simpleGameEvent)
	{
		MainGameplayUI.Instance.SetIsMenu(true);
		m_simpleEventHandler = simpleGameEvent;
		ImageIcon.sprite = MainGameplay.Instance.Datas.GetEventSpriteByEnum(eventInformation.EventIcon);
		if (simpleGameEvent != null)
		{
			simpleGameEvent.InitializeEvent();
		}
		string text = string.Empty;
		// A non-negative ID selects localization keys built from the ID, e.g. ID 12 gives
		// EVENT_12_DESC; a negative ID uses the text stored on the event.
		if (eventInformation.ID >= 0)
		{
			text = $"EVENT_{eventInformation.ID}_DESC";
		}
		else
		{
			text = eventInformation.Text;
		}
		TranslationBase.SetText(TextDescription, text);
		// Counts choices not hidden by a class condition; only the gold-check skip below reads it.
		int availableChoiceCount = GetAvailableChoiceCount(eventInformation);
		// StartCoroutine runs InitializeAnimation up to its first wait right away, so the buttons
		// are already pushed off to the sides when this loop fills and activates them.
		StartCoroutine(InitializeAnimation(eventInformation));
		int buttonIndex = 0;
		int choiceIndex = 0;
		foreach (SimpleQuestChoice choice in eventInformation.Choices)
		{
			// A choice the player cannot pay for is still shown, but its button is disabled and
			// darkened. When four choices are visible and this is the third slot, it is skipped
			// entirely: with A, B, C (unaffordable), D, slots get A, B, D, and D keeps key
			// CHOICE_4 because choiceIndex still advances.
			if (!CheckConsequenceAvailable(choice))
			{
				if (buttonIndex == 2 && availableChoiceCount == 4)
				{
					choiceIndex++;
					continue;
				}
				Buttons[buttonIndex].GetComponent<Button>().enabled = false;
				GraphicsTool.DarkenUIAllChildTextBlack(Buttons[buttonIndex].transform);
			}
			// A class choice is shown only if the party has that class; choices with any other
			// condition besides NoCondition are hidden.
			bool classChoiceAvailable = choice.Condition == GameEventChoiceCondition.ClassCondition && GameplayTools.HasClass(choice.ClassCondition);
			if (choice.Condition == GameEventChoiceCondition.NoCondition || classChoiceAvailable)
			{
				Buttons[buttonIndex].gameObject.SetActive(true);
				if (eventInformation.ID >= 0)
				{
					// choiceIndex counts every choice examined, including hidden class choices, so
					// key numbering follows the position in the event data and not the button slot.
					text = $"EVENT_{eventInformation.ID}_CHOICE_{choiceIndex + 1}";
				}
				else
				{
					text = choice.Text;
				}
				// Negative-ID choices also pass their raw text through GetTranslationFor before
				// being wrapped in tildes.
				text = $"~ {TranslationBase.Instance.GetTranslationFor(text)} ~";
				// Class choices get the class color and class sprite next to the title, plus the
				// class pressed sprite, background and blue flip frames.
				if (classChoiceAvailable)
				{
					Buttons[buttonIndex].SetElementsColor(Buttons[buttonIndex].ColorClassCondition);
					Buttons[buttonIndex].ChoiceTitleElement.SetElement(text, HeroInformations.Instance.GetDefaultSprite(choice.ClassCondition));
					SpriteState spriteState = Buttons[buttonIndex].ButtonComponent.spriteState;
					spriteState.pressedSprite = Buttons[buttonIndex].SpriteClassConditionPressed;
					Buttons[buttonIndex].ButtonComponent.spriteState = spriteState;
					Buttons[buttonIndex].ImageBackground.sprite = Buttons[buttonIndex].SpriteClassCondition;
					Buttons[buttonIndex].SpriteAnimationComponent.Sprites = ButtonFlipBlue;
				}
				else
				{
					Buttons[buttonIndex].ChoiceTitleElement.SetElement(text);
					Buttons[buttonIndex].SpriteAnimationComponent.Sprites = ButtonFlipGrey;
				}
				// For a fixed choice with more than one consequence, the first two fill the paired
				// left/right elements and the single element is hidden; otherwise only
				// Consequences[0] is shown, which needs at least one consequence. Any beyond the
				// second are not displayed.
				if (!choice.IsPercentChoice)
				{
					if (choice.Consequences.Count > 1)
					{
						Buttons[buttonIndex].ParentAndConsequence.SetActive(true);
						Buttons[buttonIndex].ChoiceElementAndLeft.SetElement(ElementFromConsequence(choice.Consequences[0]));
						Buttons[buttonIndex].ChoiceElementAndRight.SetElement(ElementFromConsequence(choice.Consequences[1]));
						Buttons[buttonIndex].HideOnly();
					}
					else
					{
						Buttons[buttonIndex].ChoiceElementOnly.SetElement(ElementFromConsequence(choice.Consequences[0]));
					}
				}
				else if (choice.Consequences.Count < 2)
				{
					Debug.LogError("not enough consequences event " + simpleGameEvent.EventIndex + " " + choice.Text);
				}
				else
				{
					Buttons[buttonIndex].ChoiceElementOnly.gameObject.SetActive(false);
					Buttons[buttonIndex].ParentPercentConsequence.SetActive(true);
					Buttons[buttonIndex].ChoiceElementPercentLeft.SetElement(ElementFromConsequence(choice.Consequences[0]));
					Buttons[buttonIndex].ChoiceElementPercentRight.SetElement(ElementFromConsequence(choice.Consequences[1]));
					// Left odds include luck and are clamped to 0..100. Example: 40 percent,
					// LuckBonus 10, LuckModifier 1 gives 50, so leftOdds = rightOdds = 0.5. With 5
					// sprites the bucket width is 0.2 and both indices are (int)(0.5/0.2) = 2. At
					// 100 percent, 1/0.2 = 5 is clamped by Min to 4.
					float leftPercent = Mathf.Clamp((choice.Consequences[0].ConsequencePercent + MainGameplay.Instance.LuckBonus) * MainGameplay.Instance.LuckModifier, 0f, 100f);
					float leftOdds = leftPercent / 100f;
					float rightOdds = 1f - leftOdds;
					float bucketWidth = 1f / (float)SpritesLuckLeft.Count;
					int leftSpriteIndex = Mathf.Min((int)(leftOdds / bucketWidth), SpritesLuckLeft.Count - 1);
					int rightSpriteIndex = Mathf.Min((int)(rightOdds / bucketWidth), SpritesLuckRight.Count - 1);
					Buttons[buttonIndex].ImagePercentConsequence0.sprite = SpritesLuckLeft[leftSpriteIndex];
					Buttons[buttonIndex].ImagePercentConsequence1.sprite = SpritesLuckRight[rightSpriteIndex];
				}
				// ButtonAnimation reads the choice back from the button it was clicked on.
				Buttons[buttonIndex].Choice = choice;
				buttonIndex++;
				// At most three choices are displayed; later ones are ignored.
				if (buttonIndex == 3)
				{
					break;
				}
			}
			else
			{
				// Slots after the last filled one are not touched and keep whatever active state
				// they already had.
				Buttons[buttonIndex].gameObject.SetActive(false);
			}
			choiceIndex++;
		}
		// The event tutorial runs only for event 6002 during the adventure whose TutorialIndex is
		// 2.
		if (AdventureManager.Instance != null && AdventureManager.Instance.CurrentAdventure != null && AdventureManager.Instance.CurrentAdventure.TutorialIndex == 2)
		{
			int iD = eventInformation.ID;
			if (iD == 6002)
			{
				StartCoroutine(EventTutorial());
			}
		}
	}

	/// <summary>
	/// Holding m_clicked true ignores clicks for the whole tutorial and makes InitializeAnimation
	/// end without starting its arrow loop. Messages TUTO_EVENT_00 to 06 are shown in turn. The
	/// circle highlight from step 4 stays up through step 5, because step 4 skips the kill and
	/// ShowHighlight(5) is not stored; it is killed after message 5.
	/// </summary>
	public IEnumerator EventTutorial()
	{
		m_clicked = true;
		CanvasTutoMessage tutorialMessage = null;
		Highlight highlight = null;
		for (int i = 0; i < 7; i++)
		{
			tutorialMessage = TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("TUTO_EVENT_0" + i), GuardExpression.Happy);
			if (i >= 4)
			{
				tutorialMessage.HideGuard();
			}
			if (i == 5)
			{
				ShowHighlight(i);
			}
			else
			{
				highlight = ShowHighlight(i);
			}
			// Each message blocks the next until TutorialManager reports it dismissed, checked
			// once per frame.
			while (TutorialManager.IsWaitingMessage())
			{
				yield return new WaitForEndOfFrame();
			}
			if (i != 4 && highlight != null)
			{
				highlight.Kill();
				highlight = null;
			}
		}
		// Only the last message object is destroyed here.
		if (tutorialMessage != null)
		{
			Object.Destroy(tutorialMessage.gameObject);
		}
		m_clicked = false;
	}

	/// <summary>
	/// Indices 2, 3 and 6 put a fixed-size rectangle over buttons 0, 1 and 2, and index 4 puts a
	/// circle on button 2's class sprite. Any other index creates nothing and returns null.
	/// </summary>
	public Highlight ShowHighlight(int index)
	{
		Highlight result = null;
		Transform transform = null;
		if (index >= 2 && index != 5)
		{
			transform = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, (index != 4) ? ResourcesUI.HighlightRectangle : ResourcesUI.HighlightCircle).transform;
			// With worldPositionStays false the highlight keeps its prefab-local layout under this
			// canvas. SetAsFirstSibling draws it behind the other children.
			transform.transform.SetParent(base.gameObject.transform, worldPositionStays: false);
			transform.transform.SetAsFirstSibling();
			result = transform.GetComponent<Highlight>();
		}
		switch (index)
		{
		case 2:
			// The position is copied in world space, then nudged by a fixed local offset.
			transform.transform.position = Buttons[0].transform.position;
			transform.GetComponent<RectTransform>().sizeDelta = new Vector3(443f, 490f);
			transform.GetComponent<RectTransform>().transform.localPosition += new Vector3(-1f, -2.5f, 0f);
			break;
		case 3:
			transform.transform.position = Buttons[1].transform.position;
			transform.GetComponent<RectTransform>().sizeDelta = new Vector3(443f, 490f);
			transform.GetComponent<RectTransform>().transform.localPosition += new Vector3(-1f, -2.5f, 0f);
			break;
		case 4:
			transform.transform.position = Buttons[2].GetClassSprite().position;
			transform.GetComponent<RectTransform>().transform.localPosition += new Vector3(-4f, 14.28f, 0f);
			break;
		case 6:
			transform.transform.position = Buttons[2].transform.position;
			transform.GetComponent<RectTransform>().sizeDelta = new Vector3(443f, 490f);
			transform.GetComponent<RectTransform>().transform.localPosition += new Vector3(-1f, -2.5f, 0f);
			break;
		}
		return result;
	}

	/// <summary>
	/// Repeats the visible-choice count, capped at 3, and fades the canvas in over 0.5s. Buttons
	/// start alternately at x = -160, +160 and -160, then slide to 0 after 0.7s, one every 0.25s.
	/// For three buttons the code waits (3-1)*0.25+0.2 = 0.7s, then moves the arrow to the next
	/// button every 0.6s, wrapping to the first, until m_clicked is set.
	/// </summary>
	public IEnumerator InitializeAnimation(SimpleGameEventInformation eventInformation)
	{
		int num = 0;
		foreach (SimpleQuestChoice choice in eventInformation.Choices)
		{
			if (choice.Condition == GameEventChoiceCondition.ClassCondition)
			{
				if (GameplayTools.HasClass(choice.ClassCondition))
				{
					num++;
				}
			}
			else
			{
				num++;
			}
		}
		if (num > 3)
		{
			num = 3;
		}
		LeanTween.alphaCanvas(Context, 1f, 0.5f);
		for (int i = 0; i < num; i++)
		{
			int num2 = (i % 2 != 0) ? 1 : (-1);
			Buttons[i].transform.SetLocalX((float)num2 * 160f);
			Buttons[i].Arrow.gameObject.SetActive(false);
			Buttons[i].Arrow.rectTransform.sizeDelta = new Vector2(132f, Buttons[i].Arrow.rectTransform.sizeDelta.y);
		}
		yield return new WaitForSeconds(0.7f);
		for (int j = 0; j < num; j++)
		{
			StartCoroutine(ButtonMovement(Buttons[j].gameObject, (float)j * 0.25f));
		}
		yield return new WaitForSeconds((float)(num - 1) * 0.25f + 0.2f);
		int selectedChoice = 0;
		while (!m_clicked)
		{
			for (int k = 0; k < num; k++)
			{
				if (selectedChoice == k)
				{
					Buttons[k].Arrow.gameObject.SetActive(true);
					// The active arrow eases from 132 to 116 wide over 0.2s; inactive arrows are
					// reset to 132 so each pass restarts the motion.
					LeanTween.size(Buttons[k].Arrow.rectTransform, new Vector2(116f, Buttons[k].Arrow.rectTransform.sizeDelta.y), 0.2f).setEaseOutCubic();
				}
				else
				{
					Buttons[k].Arrow.gameObject.SetActive(false);
					Buttons[k].Arrow.rectTransform.sizeDelta = new Vector2(132f, Buttons[k].Arrow.rectTransform.sizeDelta.y);
				}
			}
			yield return new WaitForSeconds(0.6f);
			selectedChoice++;
			if (selectedChoice >= num)
			{
				selectedChoice = 0;
			}
		}
	}

	/// <summary>
	/// Waits for the stagger delay, plays the slide sound, then eases the button to local x 0 over
	/// 0.3s.
	/// </summary>
	private IEnumerator ButtonMovement(GameObject btn, float delay)
	{
		yield return new WaitForSeconds(delay);
		SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_TextBox_slide_01");
		LeanTween.moveLocalX(btn, 0f, 0.3f).setEaseOutCubic();
	}

	public void InitializeItem(HeroItem item)
	{
		ItemDisplay.Initialize(item, null);
	}

	/// <summary>
	/// Counts every choice except class-conditioned ones whose class the player lacks.
	/// </summary>
	private int GetAvailableChoiceCount(SimpleGameEventInformation eventInformation)
	{
		int num = 0;
		foreach (SimpleQuestChoice choice in eventInformation.Choices)
		{
			if (choice.Condition == GameEventChoiceCondition.ClassCondition && !GameplayTools.HasClass(choice.ClassCondition))
			{
				continue;
			}
			num++;
		}
		return num;
	}

	/// <summary>
	/// Returns false if any RemoveGold consequence exceeds the current gold, and true for an empty
	/// list. It compares the raw ConsequenceAmount, while ElementFromConsequence displays that
	/// amount scaled by GoldMultiplier.
	/// </summary>
	private bool CheckConsequenceAvailable(SimpleQuestChoice choice)
	{
		using (List<SimpleQuestConsequence>.Enumerator enumerator = choice.Consequences.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SimpleQuestConsequence current = enumerator.Current;
				if (current.ConsequenceType == GameEventConsequenceType.RemoveGold && PlayerGameplay.Instance.Gold < current.ConsequenceAmount)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Maps one consequence to display text plus up to two sprites, with scales defaulting to 1 and
	/// no vertical offset. Types not matched here give empty text and no sprites. Item consequences
	/// call RollItem on the handler, so building the button decides the item it will show. Gold
	/// example: amount 50 and multiplier 1.5 display "+ 75 ", with the cast truncating fractions.
	/// </summary>
	private ChoiceElementDescription ElementFromConsequence(SimpleQuestConsequence consequence)
	{
		string text = string.Empty;
		Sprite sprite0 = null;
		Sprite sprite1 = null;
		float num = 1f;
		float num2 = 1f;
		float yOffset = 0f;
		if (consequence.ConsequenceType == GameEventConsequenceType.AddGold)
		{
			text = $"+ {(int)((float)consequence.ConsequenceAmount * MainGameplay.Instance.GoldMultiplier)} ";
			sprite0 = MainGameplay.Instance.Datas.EventCoinSprite;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddLife)
		{
			// Life changes show the stat value looked up by ConsequenceGlobalValue, not
			// ConsequenceAmount.
			text = $"+ {GetGlobalValue(consequence.ConsequenceGlobalValue)} ";
			sprite0 = MainGameplay.Instance.Datas.EventHeartSprite;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLife)
		{
			text = $"- {GetGlobalValue(consequence.ConsequenceGlobalValue)} ";
			sprite0 = MainGameplay.Instance.Datas.EventHeartSprite;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.NoConsequence)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_CONTINUE");
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.Fight || consequence.ConsequenceType == GameEventConsequenceType.FightMultipleMob)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_FIGHT");
			sprite0 = MainGameplay.Instance.Datas.EventSwordSprite;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveGold)
		{
			text = $"- {(int)((float)consequence.ConsequenceAmount * MainGameplay.Instance.GoldMultiplier)} ";
			sprite0 = MainGameplay.Instance.Datas.EventCoinSprite;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveHero)
		{
			HeroView hero = m_simpleEventHandler.GetHero();
			sprite0 = ((hero != null) ? GetSpriteFromClass(hero.ClassType) : GetSpriteFromClass(HeroClass.Peasant));
			sprite1 = MainGameplay.Instance.Datas.EventDoorSprite;
			num = 0.8f;
			num2 = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemCommon)
		{
			text = "+ ";
			m_simpleEventHandler.RollItem(consequence);
			HeroItem item = m_simpleEventHandler.GetItem(consequence);
			sprite0 = GetSpriteFromItemPower(item.Power);
			num = 0.7f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemRare)
		{
			text = "+ ";
			m_simpleEventHandler.RollItem(consequence);
			HeroItem item2 = m_simpleEventHandler.GetItem(consequence);
			sprite0 = GetSpriteFromItemPower(item2.Power);
			num = 0.7f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemEpic)
		{
			text = "+ ";
			m_simpleEventHandler.RollItem(consequence);
			HeroItem item3 = m_simpleEventHandler.GetItem(consequence);
			sprite0 = GetSpriteFromItemPower(item3.Power);
			num = 0.7f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemLegendary)
		{
			text = "+ ";
			m_simpleEventHandler.RollItem(consequence);
			HeroItem item4 = m_simpleEventHandler.GetItem(consequence);
			sprite0 = GetSpriteFromItemPower(item4.Power);
			num = 0.7f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddRelic)
		{
			text = "+ ";
			HeroItem uniqueItem = m_simpleEventHandler.GetUniqueItem(consequence);
			sprite0 = GetSpriteFromItemPower(uniqueItem.Power);
			num = 0.7f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemByID)
		{
			text = "+ ";
			// ConsequenceAmount is read as an item ID here. The item is handed to the handler
			// first, then read back, and it uses the item's own description sprite raised by 4.
			m_simpleEventHandler.SetItem(ItemsManager.Instance.GetItem((int)consequence.ConsequenceAmount));
			HeroItem uniqueItem2 = m_simpleEventHandler.GetUniqueItem(consequence);
			sprite0 = uniqueItem2.GetDescription().Sprite;
			num = 0.7f;
			yOffset = 4f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddHeroClass)
		{
			text = $"+ {(int)consequence.ConsequenceAmount} ";
			sprite0 = GetSpriteFromClass(consequence.ConsequenceClass);
			num = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddHero)
		{
			HeroInformation heroInfo = m_simpleEventHandler.GetHeroInfo();
			text = $"+ {(int)consequence.ConsequenceAmount} ";
			sprite0 = ((heroInfo == null) ? GetSpriteFromClass(HeroClass.Peasant) : GetSpriteFromClass(heroInfo.ClassType));
			num = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.Benediction)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_BENEDICTION");
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.Malediction)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_MALEDICTION");
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.BigMalediction)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_MALEDICTION");
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddLevelClass)
		{
			text = $"+ {consequence.ConsequenceAmount} level: ";
			sprite0 = GetSpriteFromClass(consequence.ConsequenceClass);
			num = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLevelClass)
		{
			Debug.Log($"Remove level not implemented");
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.AddLifeClass)
		{
			text = $"+ {GetGlobalValue(consequence.ConsequenceGlobalValue)} ";
			sprite0 = MainGameplay.Instance.Datas.EventHeartSprite;
			sprite1 = GetSpriteFromClass(consequence.ConsequenceClass);
			num2 = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLifeClass)
		{
			text = $"- {GetGlobalValue(consequence.ConsequenceGlobalValue)} ";
			sprite0 = MainGameplay.Instance.Datas.EventHeartSprite;
			sprite1 = GetSpriteFromClass(consequence.ConsequenceClass);
			num2 = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemovePercentGold)
		{
			// Multiplies before dividing in integers: 250 gold at 10 gives 25, while 5 gold at 10
			// gives 0, which shows the continue text instead of "- 0".
			int num3 = PlayerGameplay.Instance.Gold * (int)consequence.ConsequenceAmount / 100;
			if (num3 > 0)
			{
				text = $"- {num3} ";
				sprite0 = MainGameplay.Instance.Datas.EventCoinSprite;
			}
			else
			{
				text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_CONTINUE");
			}
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLifeExHero)
		{
			text = $"- {GetGlobalValue(consequence.ConsequenceGlobalValue)} ";
			sprite0 = MainGameplay.Instance.Datas.EventHeartSprite;
			sprite1 = GetSpriteFromClass(m_simpleEventHandler.GetHero().ClassType);
			num2 = 0.8f;
		}
		else if (consequence.ConsequenceType == GameEventConsequenceType.Event)
		{
			text = TranslationBase.Instance.GetTranslationFor("EVENT_CONSEQ_EVENT");
		}
		ChoiceElementDescription choiceElementDescription = new ChoiceElementDescription(text, sprite0, sprite1);
		choiceElementDescription.Sprite0Scale = num;
		choiceElementDescription.Sprite1Scale = num2;
		choiceElementDescription.YOffset = yOffset;
		return choiceElementDescription;
	}

	/// <summary>
	/// Acts only on the first click: it hides every arrow, reports the choice to analytics, and
	/// starts the resolve animation. The index must be a slot that Initialize filled, since its
	/// Choice is read.
	/// </summary>
	public void ClickChoice(int index)
	{
		if (!m_clicked)
		{
			m_clicked = true;
			for (int i = 0; i < Buttons.Length; i++)
			{
				Buttons[i].Arrow.gameObject.SetActive(false);
			}
			AnalyticsTool.ChooseEvent(m_simpleEventHandler, index, Buttons[index].Choice.Text);
			StartCoroutine(ButtonAnimation(index));
		}
	}

	/// <summary>
	/// Fades out every other button over 0.25s. For a percent choice it plays the dice animation,
	/// waits 0.6s and asks the handler which consequence applies: 0 keeps the left element and
	/// anything else keeps the right. The result is copied into ChoiceElementResult and the canvas
	/// closes 1.5s later. A fixed choice shows ChoiceElementOnly's element and closes with no
	/// delay.
	/// </summary>
	private IEnumerator ButtonAnimation(int index)
	{
		Choice = Buttons[index].Choice;
		for (int i = 0; i < Buttons.Length; i++)
		{
			if (i != index)
			{
				LeanTween.alphaCanvas(Buttons[i].Canvas, 0f, 0.25f);
				continue;
			}
			if (Choice.IsPercentChoice)
			{
				Buttons[index].DiceAnim.PlayOnce();
				Buttons[index].HidePercentAlpha(0.2f);
				Buttons[index].OffsetResult(2.5f);
			}
		}
		if (Choice.IsPercentChoice)
		{
			yield return new WaitForSeconds(0.6f);
			int percentChoice = m_simpleEventHandler.ChooseConsequence(Choice);
			Buttons[index].ShowPercentResult(0.4f);
			Buttons[index].ShowResult(false);
			if (percentChoice == 0)
			{
				Buttons[index].ChoiceElementPercentRight.gameObject.SetActive(false);
				Buttons[index].ChoiceElementResult.SetElement(Buttons[index].ChoiceElementPercentLeft.GetElement());
			}
			else
			{
				Buttons[index].ChoiceElementPercentLeft.gameObject.SetActive(false);
				Buttons[index].ChoiceElementResult.SetElement(Buttons[index].ChoiceElementPercentRight.GetElement());
			}
			StartCoroutine(ClickChoiceEnumerator(1.5f));
		}
		else
		{
			Buttons[index].ChoiceElementResult.SetElement(Buttons[index].ChoiceElementOnly.GetElement());
			StartCoroutine(ClickChoiceEnumerator(0f));
		}
	}

	/// <summary>
	/// Resolves an AttackType to its stat value from the gameplay data.
	/// </summary>
	internal int GetGlobalValue(AttackType type)
	{
		return MainGameplay.Instance.Datas.GetStatValue(type);
	}

	/// <summary>
	/// Marks the dialog Closed at once, then after the timer leaves menu mode and destroys the
	/// parent canvas object.
	/// </summary>
	private IEnumerator ClickChoiceEnumerator(float timer)
	{
		State = MessageState.Closed;
		yield return new WaitForSeconds(timer);
		MainGameplayUI.Instance.SetIsMenu(false);
		Object.Destroy(CanvasParent);
	}

	/// <summary>
	/// Indexes EventClassSprite in a fixed class order from 0 to 12; any class not listed falls
	/// back to index 0, the same slot as Archer.
	/// </summary>
	private Sprite GetSpriteFromClass(HeroClass heroClass)
	{
		int num = 0;
		if (heroClass == HeroClass.Archer)
		{
			num = 0;
		}
		else if (heroClass == HeroClass.FireMagician)
		{
			num = 1;
		}
		else if (heroClass == HeroClass.Warrior)
		{
			num = 2;
		}
		else if (heroClass == HeroClass.Ninja)
		{
			num = 3;
		}
		else if (heroClass == HeroClass.ManaHealer)
		{
			num = 4;
		}
		else if (heroClass == HeroClass.Healer)
		{
			num = 5;
		}
		else if (heroClass == HeroClass.Bard)
		{
			num = 6;
		}
		else if (heroClass == HeroClass.Barbarian)
		{
			num = 7;
		}
		else if (heroClass == HeroClass.Merchant)
		{
			num = 8;
		}
		else if (heroClass == HeroClass.Necromancer)
		{
			num = 9;
		}
		else if (heroClass == HeroClass.Peasant)
		{
			num = 10;
		}
		else if (heroClass == HeroClass.Sheep)
		{
			num = 11;
		}
		else if (heroClass == HeroClass.Vampyr)
		{
			num = 12;
		}
		return MainGameplay.Instance.Datas.EventClassSprite[num];
	}

	/// <summary>
	/// Power1 to Power6 map to 22 to 27; any other power maps to 22.
	/// </summary>
	private int GetSpriteIDFromItemPower(ItemDescription.ItemPower power)
	{
		switch (power)
		{
		case ItemDescription.ItemPower.Power1:
			return 22;
		case ItemDescription.ItemPower.Power2:
			return 23;
		case ItemDescription.ItemPower.Power3:
			return 24;
		case ItemDescription.ItemPower.Power4:
			return 25;
		case ItemDescription.ItemPower.Power5:
			return 26;
		case ItemDescription.ItemPower.Power6:
			return 27;
		default:
			return 22;
		}
	}

	/// <summary>
	/// Uses the power's enum value as the index into EventItemSpritePower; a value past the end
	/// logs a message and falls back to entry 0.
	/// </summary>
	private Sprite GetSpriteFromItemPower(ItemDescription.ItemPower power)
	{
		if ((int)power >= MainGameplay.Instance.Datas.EventItemSpritePower.Length)
		{
			Debug.Log("No Event sprite for items of this power: " + power);
			return MainGameplay.Instance.Datas.EventItemSpritePower[0];
		}
		return MainGameplay.Instance.Datas.EventItemSpritePower[(int)power];
	}
}
