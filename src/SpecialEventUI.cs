/*
 * Shows a special-event banner with translated title, effect and fights-left texts, then hides it.
 * Show is a coroutine that ends only once Hide clears m_waiting. That takes about 3.0 seconds (0.3
 * fade in, 2.4 hold, 0.3 fade out), unless a screen tap during the hold triggers Skip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SpecialEventUI : MonoBehaviour
{
	public CanvasGroup CanvasGroup;
	public UnityEngine.UI.Image ImageBackground;
	public TextMeshProUGUI Title;
	public TextMeshProUGUI SpecialEffectText;
	public TextMeshProUGUI FightCount;

	public string Type;

	bool m_waiting = false;

	Coroutine m_showRoutine = null;
	bool m_canSkip = false;

	public IEnumerator Show(int fightLeft, int effectIndex)
	{
		m_waiting = true;
		// Keys are built from Type and effectIndex; for example, effectIndex 2 reads
		// EVENT_SPECIALEFFECT_2.
		TranslationBase.SetText(Title, string.Format("EVENT_SPECIALEFFECT_{0}", Type), string.Empty);
		TranslationBase.SetText(FightCount, "EVENT_SPECIALEFFECT_FIGHTCOUNT", " " + fightLeft);
		TranslationBase.SetText(SpecialEffectText, string.Format("EVENT_SPECIALEFFECT_{0}", effectIndex), string.Empty);

		gameObject.SetActive(true);
		m_showRoutine = StartCoroutine(ShowEnumerator());

		while (m_waiting == true)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	IEnumerator ShowEnumerator()
	{
		LeanTween.alphaCanvas(CanvasGroup, 1.0f, 0.3f).setEaseOutSine();
		yield return new WaitForSeconds(0.3f);
		m_canSkip = true;
		yield return new WaitForSeconds(2.4f);
		m_canSkip = false;
		StartCoroutine(Hide());
	}

	IEnumerator Hide()
	{
		LeanTween.alphaCanvas(CanvasGroup, 0.0f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive(false);
		m_waiting = false;
	}

	private void Update()
	{
		if (m_canSkip)
		{
			if (InputsManager.Instance.InputScreen0.OnDown)
			{
				Skip();
			}
		}
	}

	void Skip()
	{
		if (m_showRoutine != null)
			StopCoroutine(m_showRoutine);
		StartCoroutine(Hide());
		// Cleared so that a second tap during the fade out cannot start another Hide.
		m_canSkip = false;
	}
}
