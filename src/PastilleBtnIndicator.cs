/*
 * Shows or hides the notification badge of one menu button, chosen by PastilleType, from
 * PlayerGameplay's new-unlock lists. Refresh reads the new-leader, new-item and new-enemy lists,
 * treating null as empty, plus the tutorial step, then applies the rule for this badge's type.
 * Nothing updates the badge on its own, so Refresh must be called again after those lists change.
 * When the badge ends up visible and nativeSize is true, its Image is resized to the sprite's
 * native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class PastilleBtnIndicator : MonoBehaviour
{
    public GameObject Visual;
    public PastilleType PastilleType;

    public void Refresh(bool nativeSize = false)
    {
        bool l_notifHeroes = PlayerGameplay.Instance.NewLeader != null && PlayerGameplay.Instance.NewLeader.Count > 0;
        bool l_notifItems = PlayerGameplay.Instance.NewItemsUNlocked != null && PlayerGameplay.Instance.NewItemsUNlocked.Count > 0;
        bool l_notifEnemies = PlayerGameplay.Instance.NewEnemyEncounter != null && PlayerGameplay.Instance.NewEnemyEncounter.Count > 0;
        // The general hero badge stays hidden before tutorial step 2, even when there are new
        // leaders.
        bool l_showHeroFirstTuto = PlayerGameplay.Instance.TutorialStep < 2;
        switch (PastilleType)
        {
            case PastilleType.HEROES:
                Visual.SetActive(l_notifHeroes && !l_showHeroFirstTuto);
                break;
            case PastilleType.ITEMS:
                Visual.SetActive(l_notifItems);
                break;
            case PastilleType.BESTIAIRE:
                Visual.SetActive(l_notifEnemies);
                break;
            // A per-class badge needs a non-empty list that contains that class. l_notifHeroes is
            // tested first, so Contains never runs on a null list. Badge names and HeroClass names
            // differ; for example, HERO_ARCANIST checks ManaHealer.
            case PastilleType.HERO_ARCANIST:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.ManaHealer));
                break;
            case PastilleType.HERO_BARBARIAN:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Barbarian));
                break;
            case PastilleType.HERO_BARDE:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Bard));
                break;
            case PastilleType.HERO_HEALER:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Healer));
                break;
            case PastilleType.HERO_MAGICIAN:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.FireMagician));
                break;
            case PastilleType.HERO_MERCHANT:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Merchant));
                break;
            case PastilleType.HERO_NECRO:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Necromancer));
                break;
            case PastilleType.HERO_NINJA:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Ninja));
                break;
            case PastilleType.HERO_PEASANT:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Peasant));
                break;
            case PastilleType.HERO_RANGER:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Archer));
                break;
            case PastilleType.HERO_VAMPIRE:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Vampyr));
                break;
            case PastilleType.HERO_WARRIOR:
                Visual.SetActive(l_notifHeroes && PlayerGameplay.Instance.NewLeader.Contains(HeroClass.Warrior));
                break;
            // The collection badge lights for new enemies or new items.
            case PastilleType.COLLECTION:
                Visual.SetActive(l_notifEnemies || l_notifItems);
                break;
            // The daily challenge badge ignores the new-unlock lists and depends only on
            // ClassicModeUnlocked and IsNewDay.
            case PastilleType.DAILY_CHALLENGE:
                Visual.SetActive(PlayerGameplay.Instance.ClassicModeUnlocked && PlayerGameplay.Instance.IsNewDay);
                break;
        }

        // A PastilleType with no case leaves Visual as it was. The resize needs an Image component
        // on Visual and happens only while it is visible.
        if (Visual.activeSelf)
        {
            if (nativeSize)
                Visual.GetComponent<Image>().SetNativeSize();
        }
    }
}
