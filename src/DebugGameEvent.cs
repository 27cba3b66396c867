/*
 * Provides a looping debug menu that runs any fight or event on demand. FightDefinition holds the
 * list of enemies for one fight. Setup fills m_allFights by walking every available world: each
 * normal fight becomes one enemy, each hard fight its full enemy list, and each boss one entry.
 * Start then repeats until game over: it resets the selection, shows a canvas loaded from
 * Resources, and waits while the canvas reports Waiting. The canvas calls SetIsFight, SetFight,
 * SetEvent or Return to record the choice. A fight spawns up to three enemies, runs them with the
 * hard-fight timer, then heals and idles all groups; an event runs through
 * SimpleGameEvent.DebugWorkingStart.
 */
using Assets.Scripts.GameEvent;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightDefinition
{
    public List<EnemyType> Enemies;

    /// <summary>
    /// Copies the enemies into a new list in the given order; index 0 is spawned as the main enemy.
    /// </summary>
    public FightDefinition(params EnemyType[] enemies)
    {
        Enemies = new List<EnemyType>();

        foreach (EnemyType currentEnemy in enemies)
        {
            Enemies.Add(currentEnemy);
        }
    }
}

public class DebugGameEvent : BaseFightGameEvent
{
    public EnemyType EnemyType2, EnemyType3;

    /// <summary>
    /// Null means nothing was chosen yet; Start runs something only once this is set and Return was
    /// not pressed.
    /// </summary>
    private bool? m_isFight = null;
    private bool m_returnToChoice;

    private EnemyView m_enemy1, m_enemy2;

    private FightDefinition m_selectedFight;
    private SimpleGameEventInformation m_selectedEvent;

    private List<FightDefinition> m_allFights = new List<FightDefinition>();

    private DebugGameEventCanvas m_eventCanvas;

    public DebugGameEvent(EnemyType enemyType) : base(enemyType)
    {
        this.EnemyType = enemyType;
    }

    public override EventTypeIcon Icon { get { return EventTypeIcon.None; } }

    /// <summary>
    /// Maps index 0 to m_enemy, 1 to m_enemy1 and 2 to m_enemy2; an unset enemy or any other index
    /// gives -1, and life is truncated to int.
    /// </summary>
    public override int GetEnemyLife(int index = 0)
    {
        if (m_enemy != null && index == 0)
        {
            return (int)m_enemy.Life;
        }

        if (m_enemy1 != null && index == 1)
        {
            return (int)m_enemy1.Life;
        }

        if (m_enemy2 != null && index == 2)
        {
            return (int)m_enemy2.Life;
        }

        return -1;
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        Setup();

        while (!MainGameplay.Instance.IsGameOver)
        {
            // Invincibility and all selection state are cleared at the start of every round.
            MainGameplay.Instance.GlobalInvincibility = false;
            m_returnToChoice = false;
            m_isFight = null;
            m_selectedFight = null;
            m_selectedEvent = null;

            // The canvas is loaded only once and reused; if loading fails, the else branch ends
            // the loop.
            if (m_eventCanvas == null)
            {
                m_eventCanvas = GameObject.Instantiate(Resources.Load<DebugGameEventCanvas>("Debug/DebugGameEventCanvas"));
            }

            if (m_eventCanvas != null)
            {
                m_eventCanvas.gameObject.SetActive(true);
                m_eventCanvas.Initialize(this);

                while (m_eventCanvas.Waiting)
                    yield return new WaitForEndOfFrame();

                if (!m_returnToChoice && m_isFight != null)
                {
                    m_eventCanvas.gameObject.SetActive(false);

                    if (m_isFight.Value)
                    {
                        // With no fight picked, the first entry built by Setup is used.
                        if (m_selectedFight == null)
                            m_selectedFight = m_allFights[0];

                        // Enemies[2] goes to position 0 and Enemies[1] to position 2, while the
                        // first enemy always takes position 1 as in the boss fight.
                        if (m_selectedFight.Enemies.Count == 3)
                        {
                            m_enemy2 = CreateEnemy(0, m_selectedFight.Enemies[2]);
                            m_enemy2.InitializeScene();
                        }

                        if (m_selectedFight.Enemies.Count >= 2)
                        {
                            m_enemy1 = CreateEnemy(2, m_selectedFight.Enemies[1]);
                            m_enemy1.InitializeScene();
                        }

                        m_enemy = CreateEnemy(1, m_selectedFight.Enemies[0]);
                        m_enemy.InitializeScene();

                        SoundsManager.PlayMusic(MusicListManager.Instance.MusicBattle);

						yield return GenericStartFight(MainGameplay.Instance.Datas.TimerHardFight);

                        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());
                        StopFight();
                        CleanFight();

                        foreach (var group in MainGameplay.Instance.PlayerGroups)
                        {
                            // Groups are healed by 999 and set to Idle so the next debug round
                            // starts from a usable party.
                            group.Heal(999f);
                            group.SetState("Idle");
                        }

                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        // With no event picked, the first game event is used.
                        if (m_selectedEvent == null)
                            m_selectedEvent = MainGameplay.Instance.EventDatas.GameEvent[0];

                        var eventInstance = new SimpleGameEvent(-1);
                        yield return eventInstance.DebugWorkingStart(m_selectedEvent);
                    }
                }

                yield return new WaitForEndOfFrame();
            }
            else
            {
                break;
            }
        }
    }

    private void Setup()
    {
        foreach (var world in WorldsDefinitions.Instance.WorldsAvailable)
        {
            foreach (var fight in world.Fights)
            {
                m_allFights.Add(new FightDefinition(fight.Enemy));
            }

            foreach (var fight in world.HardFight)
            {
                m_allFights.Add(new FightDefinition(fight.Enemies.ToArray()));
            }

            m_allFights.Add(new FightDefinition(world.Boss));
        }
    }

    /// <summary>
    /// Makes the current round do nothing once the canvas stops waiting, so the loop shows the menu
    /// again.
    /// </summary>
    public void Return()
    {
        m_returnToChoice = true;
    }

    /// <summary>
    /// The index follows the order Setup built: per world, normal fights, then hard fights, then
    /// the boss.
    /// </summary>
    public void SetFight(int index)
    {
        m_selectedFight = m_allFights[index];
    }

    public void SetEvent(int index)
    {
        m_selectedEvent = MainGameplay.Instance.EventDatas.GameEvent[index];
    }

    /// <summary>
    /// Must be called after Initialize has created the canvas; it fills the canvas list with either
    /// the fights or the game events.
    /// </summary>
    public void SetIsFight(bool state)
    {
        m_isFight = state;

        if (m_isFight == true)
        {
            m_eventCanvas.InitialiseFight(m_allFights);
        }
        else
        {
            m_eventCanvas.InitializeEvent(MainGameplay.Instance.EventDatas.GameEvent);
        }
    }
}
