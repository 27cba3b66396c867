/*
 * Static helpers for scene changes, leader sprites and the flying-coin gold feedback. GameTools is
 * not a MonoBehaviour, so its coroutines are started on SaveManager.Instance. Leader visuals are
 * looked up by leader type through LeaderInformations, and SetLeaderImage puts together a sprite,
 * a material copy and a ColorSwapImage with that leader's colors. Overlapping coin animations
 * share the static m_goldAnimRunning counter, so only the first one seeds the displayed gold.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameTools
{
	/// <summary>
	/// Number of PiecesAnimation coroutines still running; a new animation sets the faked gold
	/// amount only when this is zero.
	/// </summary>
	private static int m_goldAnimRunning;

	public static void LoadScene(string sceneName)
	{
		SaveManager.Instance.StartCoroutine(GameTools.LoadSceneRoutine(sceneName));
	}

	public static IEnumerator LoadSceneRoutine(string sceneName)
	{
		CanvasLoading.Instance.Fade(0.2f);
		// The wait matches the value passed to Fade, so the scene loads only after that delay.
		yield return new WaitForSeconds(0.2f);
		SceneManager.LoadScene(sceneName);
		yield break;
	}

	public static Sprite GetSpriteFromLeaderType(int leaderType)
	{
		LeaderData leaderFromType = LeaderInformations.Instance.GetLeaderFromType(leaderType);
		GameObject orLoadVisual = leaderFromType.GetOrLoadVisual();
		return orLoadVisual.GetComponent<ActorView>().GetFirstSprite();
	}

	public static Sprite[] GetSpriteAnimFromLeaderType(int leaderType, string animName)
	{
		LeaderData leaderFromType = LeaderInformations.Instance.GetLeaderFromType(leaderType);
		GameObject orLoadVisual = leaderFromType.GetOrLoadVisual();
		// Bards play their Ulti animation where others play Dance.
		if (animName == "Dance" && leaderFromType.Class == HeroClass.Bard)
		{
			animName = "Ulti";
		}
		return orLoadVisual.GetComponent<ActorView>().GetAnimSprites(animName);
	}

	public static Color[] GetColorsFromLeaderType(int leaderType)
	{
		LeaderData leaderFromType = LeaderInformations.Instance.GetLeaderFromType(leaderType);
		return leaderFromType.ColorsToReplace;
	}

	public static void SetLeaderImage(Image image, LeaderInstance leader)
	{
		GameTools.SetLeaderImage(image, leader.LeaderType);
	}

	public static void SetLeaderImage(Image image, int leaderType)
	{
		image.sprite = GameTools.GetSpriteFromLeaderType(leaderType);
		// Each image gets its own copy of the material rather than sharing the LeaderInformations
		// asset.
		image.material = UnityEngine.Object.Instantiate<Material>(LeaderInformations.Instance.MaterialUISwapColor);
		// AddComponent runs on every call, so calling this twice on the same image adds a second
		// ColorSwapImage.
		image.gameObject.AddComponent<ColorSwapImage>().ColorsToReplace = GameTools.GetColorsFromLeaderType(leaderType);
	}

	public static void ShowPiecesFeedback(Transform parent, Vector3 start, Vector3 end, Vector3 direction, int count, bool gain)
	{
		SaveManager.Instance.StartCoroutine(GameTools.PiecesAnimation(parent, start, end, direction, count, gain));
	}

	public static IEnumerator PiecesAnimation(Transform parent, Vector3 start, Vector3 end, Vector3 direction, int count, bool gain)
	{
		// Signed total still to hand out: positive on gain, negative on loss. The last coin takes
		// whatever is left.
		int remaining = (!gain) ? (-count) : count;
		float amountPerCoin = (float)count;
		// Only the first of overlapping animations seeds the display. On gain it shows the total
		// before the gain (Gold - count); on loss it shows the current Gold.
		if (GameTools.m_goldAnimRunning == 0)
		{
			if (gain)
			{
				MainGameplayUI.Instance.SetFakeGoldAmount(PlayerGameplay.Instance.Gold - count);
			}
			else
			{
				MainGameplayUI.Instance.SetFakeGoldAmount(PlayerGameplay.Instance.Gold);
			}
		}
		GameTools.m_goldAnimRunning++;
		// The number of coins is half the amount, capped at 40. For example, 30 gold gives 15
		// coins and 200 gold gives 40 coins of 5 each.
		count /= 2;
		if (count > 40)
		{
			count = 40;
		}
		amountPerCoin /= (float)count;
		amountPerCoin = ((!gain) ? (-amountPerCoin) : amountPerCoin);
		MainGameplayUI.Instance.AddFakedCount(count);
		for (int i = 0; i < count; i++)
		{
			// The last coin absorbs rounding. For a gain of 25 there are 12 coins of 2.083: eleven
			// take floor 2, which is 22, and the last takes the remaining 3.
			if (i == count - 1)
			{
				amountPerCoin = (float)remaining;
			}
			GameObject feedbackGO = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.FlyingCoin);
			FeedbackCollectible feedback = feedbackGO.GetComponent<FeedbackCollectible>();
			feedback.transform.SetParent(parent, false);
			feedback.Initialize(start, end, end);
			// Speed is jittered by up to 20% either way, so the coins don't travel in lockstep.
			feedback.Speed += UnityEngine.Random.Range(-feedback.Speed / 5f, feedback.Speed / 5f);
			feedback.ActionAmount = Mathf.FloorToInt(amountPerCoin);
			remaining -= Mathf.FloorToInt(amountPerCoin);
			// Each coin passes its amount to FakeUpdateGold when it arrives.
			feedback.ActionOnEnd = new Action<int>(MainGameplayUI.Instance.FakeUpdateGold);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.002f, 0.01f));
		}
		yield return new WaitForSeconds(0.2f);
		// The counter drops only after a short delay following the last spawn.
		GameTools.m_goldAnimRunning--;
		yield break;
	}
}
