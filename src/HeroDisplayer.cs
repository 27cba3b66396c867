/*
 * Fills the menu with heroes for the unlocked leaders at random spawn points. UpdateHeroes
 * destroys the heroes from the previous call, shuffles Positions and the list taken from
 * LeadersUnlocked in place, then creates one MenuHero per leader under the next position. It stops
 * when either list runs out, so extra leaders are not shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroDisplayer : MonoBehaviour
{
    public List<Transform> Positions;
    public MenuHero MenuHeroPrefab;

    private MenuHero m_menuHero;
    private List<MenuHero> m_menuHeroList = new List<MenuHero>();
    private List<LeaderInstance> m_leaderList;

    public void UpdateHeroes()
    {
        m_leaderList = PlayerGameplay.Instance.LeadersUnlocked;

        for (int i = m_menuHeroList.Count - 1; i >= 0; i--)
        {
            Destroy(m_menuHeroList[i].gameObject);
            m_menuHeroList.RemoveAt(i);
        }

        Shuffle(Positions);
        Shuffle(m_leaderList);

        int count = 0;

        foreach (LeaderInstance leader in m_leaderList)
        {
            if (count >= Positions.Count)
                break;

            m_menuHero = Instantiate(MenuHeroPrefab, Positions[count], false);
            m_menuHero.Initialize(leader, leader.HeroClass, LeaderInformations.Instance.GetRarity(leader));
            m_menuHeroList.Add(m_menuHero);
            count++;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle: slot i swaps with a random index in [i, Count). A new System.Random is
    /// created on each call.
    /// </summary>
    void Shuffle<T>(List<T> list)
    {
        System.Random random = new System.Random();
        for (int i = 0; i < list.Count; i++)
        {
            Swap(list, i, random.Next(i, list.Count));
        }
    }

    void Swap<T>(List<T> list, int index, int newIndex)
    {
        var item = list[index];
        list[index] = list[newIndex];
        list[newIndex] = item;
    }
}
