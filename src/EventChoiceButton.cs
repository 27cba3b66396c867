/*
 * Drives one event choice button built from text/sprite element slots: a title, a single line, an
 * "and" pair, a percent pair and a result line. Callers fill the slots elsewhere. To switch from
 * the choice view to the outcome, they fade out the percent groups, fade in the result group and
 * call ShowResult, which activates the result slot and hides the choice rows. SetElementsColor
 * tints every slot at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventChoiceButton : MonoBehaviour
{
	public GameObject Content;
	public EventChoiceElement ChoiceTitleElement;
	public EventChoiceElement ChoiceElementOnly;
	public EventChoiceElement ChoiceElementAndLeft;
	public EventChoiceElement ChoiceElementAndRight;
	public EventChoiceElement ChoiceElementPercentLeft;
	public EventChoiceElement ChoiceElementPercentRight;
	public EventChoiceElement ChoiceElementResult;
	public Image ImageBackground;

	public GameObject ParentPercentConsequence;
	public GameObject ParentAndConsequence;
	public Image ImagePercentConsequence0;
	public Image ImagePercentConsequence1;
	public Sprite SpriteClassCondition;
	public Sprite SpriteClassConditionPressed;

	public SimpleQuestChoice Choice;
	public Button ButtonComponent;
	public SpriteAnimation SpriteAnimationComponent;
	public CanvasGroup Canvas;
	public Color ColorClassCondition;
	public Image Arrow;

	public SpriteAnimation DiceAnim;

	public List<CanvasGroup> PercentGroupsToHide;
	public CanvasGroup ResultGroup;

	#region Dice / Percent

	public void StartFlipAnim()
	{
		// The flip animation is optional; with no component assigned, the call does nothing.
		if (SpriteAnimationComponent != null)
		{
			SpriteAnimationComponent.PlayOnce();
		}
	}

	public void HidePercentAlpha(float time = 0.2f)
	{
		foreach (CanvasGroup group in PercentGroupsToHide)
		{
			LeanTween.alphaCanvas(group, 0.0f, time);
		}
	}

	public void ShowPercentResult(float time = 0.2f)
	{
		// Alpha is forced to zero first so the fade always starts from fully transparent, even if
		// the group was already visible.
		ResultGroup.alpha = 0.0f;
		LeanTween.alphaCanvas(ResultGroup, 1.0f, time);
	}

	#endregion

	public void ShowResult(bool hideDice = true)
	{
		ChoiceElementResult.gameObject.SetActive(true);
		HideChoices(hideDice);
	}

	public void OffsetResult(float offset)
	{
		// The new y is built from the current local y, so calls stack: two calls with offset 10
		// move the result by 20.
		ChoiceElementResult.transform.SetLocalY(ChoiceElementResult.transform.localPosition.y + offset);
	}

	public void HideOnly()
	{
		ChoiceElementOnly.gameObject.SetActive(false);
	}

	public void HideChoices(bool hideDice = true)
	{
		// With hideDice false, the percent/dice row stays visible beside the result.
		if (hideDice)
		{
			ParentPercentConsequence.SetActive(false);
		}
		ChoiceTitleElement.gameObject.SetActive(false);
		ChoiceElementOnly.gameObject.SetActive(false);
		ParentAndConsequence.SetActive(false);
		Hide(ImagePercentConsequence0);
	}

	public void SetElementsColor(Color color)
	{
		ChoiceTitleElement.SetTextColor(color);
		ChoiceElementOnly.SetTextColor(color);
		ChoiceElementAndLeft.SetTextColor(color);
		ChoiceElementAndRight.SetTextColor(color);
		ChoiceElementPercentLeft.SetTextColor(color);
		ChoiceElementPercentRight.SetTextColor(color);
		ChoiceElementResult.SetTextColor(color);
	}

	#region Class condition

	public Transform GetClassSprite()
	{
		return ChoiceTitleElement.GetSpriteNextToText();
	}

	#endregion

	#region Private

	void Hide(Graphic item)
	{
		item.gameObject.SetActive(false);
	}

	#endregion
}
