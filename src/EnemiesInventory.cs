/*
 * Builds the bestiary screen on Start. It keeps one enemy per EnemyType from those marked
 * InBestiary, sorts them by BestiaryIndex and instantiates a world-specific content prefab for
 * each, filled with that enemy's kill count. Enemies with kills count as encountered for the "n /
 * total" text. The view scrolls to the first enemy in the new-encounter list, and that list is
 * then cleared. Closing goes through BackbtnManager.OnBack. ApplyClose fades the screen,
 * re-enables the UI, refreshes the menu indicators and destroys the bestiary.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemiesInventory : MonoBehaviour
{
    public GameObject PrefabEnemyInventoryContent;

    public GameObject PrefabMeadow;
    public GameObject PrefabIce;
    public GameObject PrefabSand;
    public GameObject PrefabCemetery;
    public GameObject PrefabLava;

    public Transform ParentContent;

    public TextMeshProUGUI TextCount;

    private void Start()
    {
        //Sort 
        Dictionary<EnemyType, EnemyData> l_availableEnemies =
            new Dictionary<EnemyType, EnemyData>();

        foreach (System.Collections.Generic.KeyValuePair<EnemyType, EnemyData> enemy
            in EnemyInformations.Instance.EnemiesDic)
        {
            if (!enemy.Value.InBestiary)
            {
                continue;
            }

            EnemyType l_tempType = enemy.Value.EnemyType;

            // Only entries whose EnemyTypeBestiary is None are kept, and the first such entry per
            // EnemyType wins in dictionary enumeration order.
            if (enemy.Value.EnemyTypeBestiary == EnemyType.None &&
                !l_availableEnemies.ContainsKey(l_tempType))
            {
                l_availableEnemies.Add(l_tempType, enemy.Value);
            }
        }

        List<EnemyData> l_orderedEnemyData = new List<EnemyData>(l_availableEnemies.Values);
        // Sorts by BestiaryIndex ascending. List.Sort is not stable, so entries with equal indexes
        // have no fixed order.
        l_orderedEnemyData.Sort(new EnemyDataSorter());

        int l_total = 0, l_encounter = 0, l_firstNewEncounter = -1, l_index = 0;
        foreach (EnemyData data in l_orderedEnemyData)
        {
            // Records the sorted position of the first newly encountered enemy. FocusOnItem uses
            // it as a child index, which matches only while ParentContent holds no other children.
            if (PlayerGameplay.Instance.NewEnemyEncounter != null && PlayerGameplay.Instance.NewEnemyEncounter.Contains(data.EnemyType)
                && l_firstNewEncounter == -1)
                l_firstNewEncounter = l_index;

            string l_name = data.name;
            GameObject l_content = GetPrefab(data.WorldIndexBestiary);
            l_content.transform.SetParent(ParentContent, false);
            EnemyType l_type = data.EnemyType;
            if (data.EnemyTypeBestiary != EnemyType.None)
            {
                l_type = data.EnemyTypeBestiary;
            }

            // An entry counts as encountered when the kill count for l_type is above zero.
            int l_deathCount = PlayerGameplay.Instance.GetCollectionEnemyKillCount(l_type);
            if (l_deathCount > 0)
                l_encounter++;

            l_content.GetComponent<EnemyInventoryContent>().Initialize(data, l_deathCount);
            l_total++;
            l_index++;
        }

        if (l_firstNewEncounter >= 0)
            StartCoroutine(FocusOnItem(l_firstNewEncounter));

        // For example, 12 of 40 listed enemies with kills shows "12 / 40".
        TextCount.text = l_encounter + " / " + l_total;

        // Cleared after it is used, so the BESTIAIRE badge turns off when CloseRoutine refreshes
        // the indicators.
        if (PlayerGameplay.Instance.NewEnemyEncounter != null)
            PlayerGameplay.Instance.NewEnemyEncounter.Clear();

        CanvasLoading.Instance.UnFade(0.2f);
    }

    /// <summary>
    /// worldIndex values 0 to 4 select the matching biome prefab. Any other value, including the
    /// default -1, falls back to the generic content prefab.
    /// </summary>
    GameObject GetPrefab(int worldIndex = -1)
    {
        GameObject l_content = PrefabEnemyInventoryContent;
        if (worldIndex == 0)
        {
            l_content = PrefabMeadow;
        }
        else if (worldIndex == 1)
        {
            l_content = PrefabIce;
        }
        else if (worldIndex == 2)
        {
            l_content = PrefabSand;
        }
        else if (worldIndex == 3)
        {
            l_content = PrefabCemetery;
        }
        else if (worldIndex == 4)
        {
            l_content = PrefabLava;
        }

        return Instantiate(l_content);
    }

    IEnumerator FocusOnItem(int firstUnlockID)
    {
        // Waits until the end of the frame so the layout has placed the new children before their
        // positions are read.
        yield return new WaitForEndOfFrame();
        Vector3 l_newPosition = ParentContent.transform.localPosition;
        l_newPosition.y = -ParentContent.GetChild(firstUnlockID).position.y + 50;
        ParentContent.transform.localPosition = l_newPosition;
    }

    private class EnemyDataSorter : IComparer<EnemyData>
    {
        public int Compare(EnemyData x, EnemyData y)
        {
            return x.BestiaryIndex.CompareTo(y.BestiaryIndex);
        }
    }

    /// <summary>
    /// Makes repeated back clicks call OnBack only once. It is never reset, because the screen is
    /// destroyed on close.
    /// </summary>
    private bool m_closing = false;
    public void OnClickBack()
    {
        if (m_closing)
            return;

        m_closing = true;
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyClose()
    {
        StartCoroutine(CloseRoutine());
    }

    public IEnumerator CloseRoutine()
    {
        CanvasLoading.Instance.Fade(0.2f);

        // 0.25 s lets the 0.2 s fade finish before the menu changes behind it.
        yield return new WaitForSeconds(0.25f);

        UIManager.Instance.SetInteractable(true);

        MainMenuScene.Instance.RefreshPastille();

        CanvasLoading.Instance.UnFade(0.2f);

        Destroy(this.gameObject);
    }
}
