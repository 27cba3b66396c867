/*
 * Stages a scripted tutorial fight against a single enemy. Start is one long coroutine: it hides
 * the fire magicians and archers, spawns the enemy with 1200 life, places three animated markers
 * and starts the fight through GenericStartFight. It then waits until the warriors reach row Y =
 * 2, nudging them with an animated hand when idle. Next it brings in the other two groups, pauses
 * the game around messages, tops up the fire magicians' mana, drops the enemy to 350 life, and
 * waits for the spell and for WaitEnemyAlive before recording the encounter and giving rewards.
 * GroupMoved and GetCaseFromGroupToCase drive the hand hint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

class TutorialFakeFight : BaseFightGameEvent
{
    /// <summary>
    /// Last case seen per player group, indexed like PlayerGroups; Start seeds index 0 with
    /// Cases[6] and leaves the rest null.
    /// </summary>
    private BoardCase[] m_caseGroups;

    public TutorialFakeFight() : base(EnemyType.TargetTuto)
    {
    }

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.None;
        }
    }

    public override IEnumerator Start(GameHistoryManager manager)
    {
        //Hud cachee
        MainGameplayUI.Instance.TextTimer.gameObject.SetActive(false);
        // (0,0) stays blocked through most of the event; it is released only while the player
        // builds mana and at the end.
        MainGameplay.Instance.Board.GetCaseAt(0, 0).Blocked = true;

        int i = 0;

        HeroGroupView fireMagicians = MainGameplay.Instance.GetGroup(HeroClass.FireMagician);
        HeroGroupView archers = MainGameplay.Instance.GetGroup(HeroClass.Archer);
        HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);


        fireMagicians.SetCase(null);
        fireMagicians.HideRenderer();
        fireMagicians.HideBars();

        archers.SetCase(null);
        archers.HideRenderer();
        archers.HideBars();
        archers.HideBars();
        LeanTween.cancel(warriors.Units.ToArray()[0].gameObject);
        // Cancels the first warrior unit's tweens so none keeps moving it after the teleport;
        // Units must not be empty.
        warriors.TeleportToCase(MainGameplay.Instance.Board.GetCaseAt(2, 0));

        //Apparition du tuto monster
        m_enemy = CreateEnemy(1, EnemyType);
        m_enemy.LifeMax = 1200;
        m_enemy.Life = 1200;
        m_enemy.InitializeScene();
        ShakeCameraBig(0.2f);

        ShowLifeBars();
        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_FIRSTLINE"), GuardExpression.Pointing, false);

        yield return new WaitForSeconds(2);



        //Caszones Rouge
        i = 2;
        List<SpriteAnimation> anims = new List<SpriteAnimation>();
        for (int j = 0; j < 3; j++)
        {
            anims.Add(ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TutoFrontlineCase).GetComponent<SpriteAnimation>());
            anims[j].IsPlaying = true;
            anims[j].transform.position = MainGameplay.Instance.Board.Cases[i].transform.position;
            i += 3;
        }



        // Passes float.MaxValue to GenericStartFight and resumes once that coroutine ends.
        yield return GenericStartFight(float.MaxValue);

        MainGameplay.Instance.InGameBonus.ForceDisable();

        warriors.HideBars();
        warriors.HideManaBar();

        m_caseGroups = new BoardCase[3];
        m_caseGroups[0] = MainGameplay.Instance.Board.Cases[6];
        m_caseGroups[1] = null;
        m_caseGroups[2] = null;
        // Holds the timer while the player is walked through moving.
        MainGameplay.Instance.BlockTimer = true;
        bool retry = false;
        // The loop ends only through the break once the warriors stand on a case with Y = 2.
        while (!retry)
        {
            // The counter restarts each pass, so a hint appears after 15 polls (about 1.5 s) with
            // no move detected.
            i = 0;
            while (!GroupMoved())
            {
                yield return new WaitForSeconds(0.1f);
                i++;
                if (i >= 15)
                    break;
            }
            if (warriors.GetCase().Y == 2)
                break;

            // A move within the window restarts the wait without a hint.
            if (i < 15)
                continue;

            if (warriors.GetCase().Y != 2)
            {
                // One step toward (2,2); from the starting case (2,0) this gives (2,1). The hand
                // stays until any tracked group moves.
                BoardCase boardCase = GetCaseFromGroupToCase(warriors, MainGameplay.Instance.Board.GetCaseAt(2, 2));
                GameObject hand = TutorialFakeFight.TutorialHandMove(warriors.GetCase(), boardCase);
                while (!GroupMoved())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                if (hand)
                {
                    UnityEngine.Object.Destroy(hand);
                }
            }
        }
        // Stops the markers' loop and resets them to frame 0 once the warriors have reached the
        // row.
        foreach (SpriteAnimation item in anims)
        {
            item.Loop = false;
            item.SetSprite(0);
        }



        yield return new WaitForSeconds(1);
        MainGameplay.Instance.BlockTimer = false;
        // Keeps (0,1) and (2,1) free during the next wait, since the archers and fire magicians
        // teleport onto them; both are released right after.
        MainGameplay.Instance.Board.GetCaseAt(0, 1).Blocked = true;
        MainGameplay.Instance.Board.GetCaseAt(2, 1).Blocked = true;


        yield return new WaitForSeconds(1.5f);
        fireMagicians.TeleportToCase(MainGameplay.Instance.Board.GetCaseAt(2, 1));
        fireMagicians.ShowRenderer();
        fireMagicians.SpawnAnimation();
        archers.TeleportToCase(MainGameplay.Instance.Board.GetCaseAt(0, 1));
        archers.ShowRenderer();
        archers.SpawnAnimation();
        fireMagicians.ShowBars();
        fireMagicians.ResetMana();
        archers.HideManaBar();
        warriors.HideManaBar();

        SoundsManager.PlaySound("event:/SFX/UI/SFX_Player_Teamates_apparition_01");

        MainGameplay.Instance.Board.GetCaseAt(0, 1).Blocked = false;
        MainGameplay.Instance.Board.GetCaseAt(2, 1).Blocked = false;
        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_ALLTEAM"), GuardExpression.Neutral, true);
        // The game stays paused while the message is read, and UnPauseGame follows a second after
        // it ends.
        TutorialManager.Instance.PauseGame();
        yield return TutorialManager.WaitEndOfMessage();

        yield return new WaitForSeconds(1);
        TutorialManager.Instance.UnPauseGame();
        MainGameplay.Instance.Board.GetCaseAt(0, 0).Blocked = false;
        // Waits per frame, with the game running and (0,0) open, for the fire magicians to reach
        // 100 mana.
        while (fireMagicians.Mana < 100)
            yield return new WaitForEndOfFrame();

        // AddMana(100) runs once that threshold is met, and UpdateMana then refreshes the group's
        // mana.
        fireMagicians.AddMana(100);
        fireMagicians.UpdateMana();

        TutorialManager.Instance.PauseGame();
        // With the game paused, (0,0) is blocked again and any group on it is flown to a free case
        // over 0.3 s.
        MainGameplay.Instance.Board.GetCaseAt(0, 0).Blocked = true;
        
        if (MainGameplay.Instance.Board.GetCaseAt(0, 0).CurrentGroup != null)
        {
            MainGameplay.Instance.Board.GetCaseAt(0, 0).CurrentGroup.MoveFly(MainGameplay.Instance.Board.GetFreeCase(), 0.3f);
        }

        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_SPELL_RDY"), GuardExpression.Happy, false);

        // Life is cut from 1200 to 350 before the spell is cast, then refreshed through
        // ForceLifeUpdate.
        m_enemy.Life = 350;
        m_enemy.ForceLifeUpdate();

        // Mana dropping below 100 is taken as the spell having been cast; play resumes a second
        // later.
        while (fireMagicians.Mana >= 100)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1);

        TutorialManager.Instance.UnPauseGame();

        // Runs WaitEnemyAlive on MainGameplay and resumes when it finishes.
        yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive());

        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_SPELL_DONE"), GuardExpression.Happy, false);
        yield return new WaitForSeconds(2);

        // Records a normal-fight encounter with this event's enemy type before the fight is
        // stopped and cleaned.
        PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.NormalFight, new EnemyType[] { EnemyType });
        MainGameplay.Instance.Board.GetCaseAt(0, 0).Blocked = false;

        StopFight();
        CleanFight();

        // Waits for the rewards coroutine, then for the small victory panel to close, before
        // hiding the message.
        yield return Rewards(manager, RewardType.Normal);

        while(MainGameplayUI.Instance.PanelLittleVictory.activeSelf)
            yield return new WaitForEndOfFrame();

        TutorialManager.HideTutoMessage();
    }

    /// <summary>
    /// Returns null with no hand when there is no target case; caseStart must not be null.
    /// </summary>
    public static GameObject TutorialHandMove(BoardCase caseStart, BoardCase caseEnd)
    {
        if (caseEnd == null)
        {
            return null;
        }

        GameObject hand = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.Tutorial_Hand_move);
        hand.transform.position = caseStart.transform.position;

        MainGameplay.Instance.StartCoroutine(MoveHandEnumerator(hand, caseStart, caseEnd));
        return hand;
    }

    /// <summary>
    /// Repeats a 1.4 s cycle until the hand is destroyed: shown at caseStart, eased to caseEnd over
    /// 0.5 s, visible until 0.8 s, then hidden for 0.6 s.
    /// </summary>
    private static IEnumerator MoveHandEnumerator(GameObject hand, BoardCase caseStart, BoardCase caseEnd)
    {
        while (hand != null)
        {
            hand.GetComponent<SpriteRenderer>().enabled = true;
            hand.transform.position = caseStart.transform.position;
            LeanTween.move(hand, caseEnd.transform.position, 0.5f).setEaseInCubic();
            yield return new WaitForSeconds(0.8f);

            if (hand != null)
            {
                hand.GetComponent<SpriteRenderer>().enabled = false;
                yield return new WaitForSeconds(0.6f);
            }
        }
    }

    /// <summary>
    /// On the first tracked group whose case differs from the stored one, stores the new case and
    /// returns true, so simultaneous moves are reported over successive calls. Indexes past
    /// PlayerGroups.Count are skipped.
    /// </summary>
    private bool GroupMoved()
    {
        for (int i = 0; i < m_caseGroups.Length; i++)
        {
            if (i >= MainGameplay.Instance.PlayerGroups.Count)
            {
                continue;
            }
            if (m_caseGroups[i] != MainGameplay.Instance.PlayerGroups[i].GetCase())
            {
                m_caseGroups[i] = MainGameplay.Instance.PlayerGroups[i].GetCase();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gives the neighbouring case one step toward boardCase, closing the Y gap before the X gap;
    /// null when the group has no case or is already there. Example: group at (2,0), target (2,2)
    /// gives deltaY = 2, so (2,1). boardCase must not be null.
    /// </summary>
    private BoardCase GetCaseFromGroupToCase(HeroGroupView group, BoardCase boardCase)
    {
        if (group.GetCase() == null)
        {
            return null;
        }

        int deltaX = boardCase.X - group.GetCase().X;
        int deltaY = boardCase.Y - group.GetCase().Y;

        if (deltaY > 0)
        {
            return MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X, group.GetCase().Y + 1);
        }

        if (deltaY < 0)
        {
            return MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X, group.GetCase().Y - 1);
        }

        if (deltaX > 0)
        {
            return MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X + 1, group.GetCase().Y);
        }

        if (deltaX < 0)
        {
            return MainGameplay.Instance.Board.GetCaseAt(group.GetCase().X - 1, group.GetCase().Y);
        }

        return null;
    }

}
