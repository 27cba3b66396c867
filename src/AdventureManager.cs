/*
 * Scene singleton that holds every authored adventure, the daily challenge, per-chapter tables and
 * the adventure in play. In Awake it sets the static Instance and filters the adventures down to
 * those flagged as available in the build. Code that reads Instance needs this Awake to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdventureManager : MonoBehaviour {
    public static AdventureManager Instance;

    public List<AdventureInformation> Adventures;
    public AdventureInformation DailyChallengeAdventure = null;
    public int[] CrownsWanted;
    public int[] PriceMax;

    public string[] ChapterBackground;

    [NonSerialized]
    [HideInInspector]
    public AdventureInformation CurrentAdventure = null;

    private List<AdventureInformation> m_availableAdventures = new List<AdventureInformation>();

    public List<AdventureInformation> AdventuresAvailable {
        get { return m_availableAdventures; }
    }

    void Awake() {
        Instance = this;
        this.SetAvailableAdventures();
    }

    /// <summary>
    /// Clears the list before filling it, so calling this again doesn't create duplicates, and the
    /// order of Adventures is kept.
    /// </summary>
    protected void SetAvailableAdventures() {
        m_availableAdventures.Clear();
        foreach (AdventureInformation adventure in Adventures) {
            if (adventure.AvailableInBuild) {
                m_availableAdventures.Add(adventure);
            }
        }
    }
}
