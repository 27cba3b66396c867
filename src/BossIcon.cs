/*
 * When enabled, colors the icon white if the adventure's first achievement has CompletionState 2
 * or more, and black otherwise. The loop stops after the first entry, and an empty list leaves the
 * color unchanged.
 */
using static com.pelnerix.dts.GlobalSave.Types;
using UnityEngine;
using UnityEngine.UI;

public class BossIcon : MonoBehaviour {

    public int AdventureIndex = 0;
    public Image Icon;

    public void OnEnable() {
        var ach = AchievementsManager.Instance.GetAdventureState(AdventureIndex, true);
        foreach (AchievementState achievementState in ach.Achievements) {
            if (achievementState.CompletionState >= 2) {
                Icon.color = Color.white;
            } else {
                Icon.color = Color.black;
            }
            break;
        }
    }
}
