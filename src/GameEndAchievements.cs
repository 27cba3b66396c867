/*
 * Runs the end-of-adventure achievement screen. Initialize binds the three UI slots to the current
 * adventure's achievements, then totals and banks the gems of those just completed. It then starts
 * AchievementsAnim, which flashes completed slots, fades the rest and sends a gem particle from
 * each completed slot to the gem icon before deactivating the slots. AchievementHideAnim repeats
 * the flash and gem flight, fades the next button and then invokes a callback instead of hiding
 * the slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class GameEndAchievements : MonoBehaviour
{
	public List<AchievementDescriptionUI> Achievements;
	public Transform GemIconPosition;
	public TextMeshProUGUI TextGems;
	public CanvasGroup NextButtonAchievement;

	public GameObject FXSmoke;
	public GameObject GemParticle;

	public void Initialize(out int gemsWon)
	{
		gemsWon = 0;
		Achievements[0].Initialize(AdventureManager.Instance.CurrentAdventure.Achievement1, 0);
		Achievements[1].Initialize(AdventureManager.Instance.CurrentAdventure.Achievement2, 1);
		Achievements[2].Initialize(AdventureManager.Instance.CurrentAdventure.Achievement3, 2);
		// Slots are initialized above, before these checks close any achievement. Each JustDone
		// achievement adds its reward once and is then closed.
		if (AchievementsManager.Instance.GetAchievementCompletion(0) == AchievementCompletion.JustDone)
		{
			gemsWon += AdventureManager.Instance.CurrentAdventure.Achievement1.Reward;
			AchievementsManager.Instance.CloseAchievement(0);
		}
		if (AchievementsManager.Instance.GetAchievementCompletion(1) == AchievementCompletion.JustDone)
		{
			gemsWon += AdventureManager.Instance.CurrentAdventure.Achievement2.Reward;
			AchievementsManager.Instance.CloseAchievement(1);
		}
		if (AchievementsManager.Instance.GetAchievementCompletion(2) == AchievementCompletion.JustDone)
		{
			gemsWon += AdventureManager.Instance.CurrentAdventure.Achievement3.Reward;
			AchievementsManager.Instance.CloseAchievement(2);
		}
		TextGems.text = gemsWon.ToString();
		PlayerGameplay.Instance.AddGems(gemsWon, true);

		StartCoroutine(AchievementsAnim());
	}

	IEnumerator AchievementsAnim()
	{
		int index = 0;
		foreach(AchievementDescriptionUI achievement in Achievements)
		{
			SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Result_Challenges_disparition_01");
			if (achievement.JustComplete)
			{
				achievement.StartAnimWhite();
				index++;
			}
			else
			{
				achievement.FadeOut(0.3f);
			}
		}

		if (index != 0)
		{
			yield return new WaitForSeconds(0.55f);

			index = 0;
			foreach (AchievementDescriptionUI achievement in Achievements)
			{
				if (achievement.JustComplete)
				{
					Instantiate(FXSmoke, transform, false).transform.position = achievement.transform.position;
					var go = Instantiate(GemParticle, transform, false);
					go.GetComponent<Canvas>().sortingOrder = 11;
					go.transform.position = achievement.transform.position;
					// Flight time grows with slot position: slots 0, 1 and 2 take 0.2, 0.3 and 0.4
					// seconds.
					LeanTween.moveLocal(go, GemIconPosition.transform.localPosition, 0.2f + 0.1f * index);
				}
				// Counted for every slot, not just completed ones, so index ends equal to the slot
				// count.
				index++;
			}
			yield return new WaitForSeconds(0.2f);

			// Hides slots from last to first with shrinking delays. With three slots it waits 0.2s
			// and hides slot 2, waits 0.1s and hides slot 1, then hides slot 0 at once.
			index--;
			while (index >= 0)
			{
				yield return new WaitForSeconds(0.1f * index);
				Achievements[index--].gameObject.SetActive(false);
			}
		}
	}

	public IEnumerator AchievementHideAnim(System.Action OnEnd)
	{
		LeanTween.alphaCanvas(NextButtonAchievement, 0.0f, 0.2f);
		
		int index = 0;
		foreach (AchievementDescriptionUI achievement in Achievements)
		{
			SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Result_Challenges_disparition_01", null, null);
			if (achievement.JustComplete)
			{
				achievement.StartAnimWhite();
				index++;
			}
			else
			{
				achievement.FadeOut(0.3f);
			}
		}

		if (index != 0)
		{
			yield return new WaitForSeconds(0.55f);

			index = 0;
			foreach (AchievementDescriptionUI achievement in Achievements)
			{
				if (achievement.JustComplete)
				{
					Instantiate(FXSmoke, transform, false).transform.position = achievement.transform.position;
					var go = Instantiate(GemParticle, transform, false);
					go.GetComponent<Canvas>().sortingOrder = 11;
					go.transform.position = achievement.transform.position;
					LeanTween.moveLocal(go, GemIconPosition.transform.localPosition, 0.2f + 0.1f * index);
				}
				index++;
			}
		}

		// With any completion and three slots, this waits 0.2s before OnEnd. With none, index
		// becomes -1 and the delay is not positive.
		index--;
		yield return new WaitForSeconds(0.1f * index);

		if (OnEnd != null)
			OnEnd();

		yield return new WaitForSeconds(0.2f);
	}

	private void Awake()
	{
	}
}
