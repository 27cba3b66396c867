/*
 * Chooses an environment prefab at random and instantiates it under MainGameplay's
 * EnvironmentParent. It keeps the instance so it can be hidden, shown or destroyed later.
 * Exclusive mode draws only from entries not marked Excluded.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldEnvironement : MonoBehaviour
{
    [System.Serializable]
    public class EnvironmentDefinition
    {
        public GameObject Prefab;

        [Tooltip("Excluded Environment in special cases")]
        public bool Excluded = false;
    }

    public Sprite OverflowBackground;

    public List<EnvironmentDefinition> Environments;

    private GameObject m_currentEnvironment;

    private List<EnvironmentDefinition> m_exclusiveList = new List<EnvironmentDefinition>();

    public GameObject CurrentEnvironment
    {
        get { return m_currentEnvironment; }
    }

    public void SetEnvironment(bool exclusive = false)
    {
        if (exclusive == true)
        {
            SetExclusiveList();
        }

        // The chosen list needs at least one entry. The previous instance is not destroyed here;
        // only ClearEnvironment removes it.
        GameObject prefab;

        if (exclusive == true)
        {
            int rnd_exclu = Random.Range(0, m_exclusiveList.Count);
            prefab = m_exclusiveList[rnd_exclu].Prefab;
        }
        else
        {
            int rnd = Random.Range(0, Environments.Count);
            prefab = Environments[rnd].Prefab;
        }

        m_currentEnvironment = Instantiate(prefab, MainGameplay.Instance.EnvironmentParent);
    }

    public void SetEnvironmentByIndex(int index)
    {
        m_currentEnvironment = Instantiate(Environments[index].Prefab, MainGameplay.Instance.EnvironmentParent);
    }

    public void SetExclusiveList()
    {
        // Appends to m_exclusiveList, which is not cleared here, so each exclusive SetEnvironment
        // call adds the non-excluded entries again.
        foreach (EnvironmentDefinition ed in Environments)
        {
            if (ed.Excluded == false)
            {
                m_exclusiveList.Add(ed);
            }
        }
    }

    public void ClearEnvironment()
    {
        if (m_currentEnvironment != null)
        {
            // Unity destroys the object at the end of the frame. The field keeps the reference,
            // which then compares equal to null.
            Destroy(m_currentEnvironment);
        }
    }

    public void HideEnvironment()
    {
        if (m_currentEnvironment != null)
        {
            m_currentEnvironment.SetActive(false);
        }
    }

    public void ShowEnvironment()
    {
        if (m_currentEnvironment != null)
        {
            m_currentEnvironment.SetActive(true);
        }
    }
}
