/*
 * Runs a tutorial step that hides two of the three hero groups, leaves the warriors alone on the
 * board, and places one ground button with a highlight and a closed door. Start is a coroutine
 * that shows messages and, whenever the player lingers, spawns an animated hand pointing one case
 * toward a free button. GroupMoved, GetGroupNotOnCase, GetFreeButton and GetCaseFromGroupToButton
 * feed that hint. OnGameplayEvent runs separately; when a button event reports enabled, it opens
 * the door, removes the button and highlight, and sets m_tutorialCompleted, which ends the
 * coroutine's loops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class Tutorial0GameEvent : BaseGameEvent
{
	protected ActorView m_shieldDoor;
    /// <summary>
    /// Buttons placed by Start. OnGameplayEvent destroys and clears them once one is pressed, after
    /// which GetFreeButton finds none.
    /// </summary>
    private List<BaseBoardItem> m_gameplayButtons;
    private Transform m_buttonHighlight;
    /// <summary>
    /// Last case seen for each player group, indexed like PlayerGroups, which GroupMoved compares
    /// against. Only entry 0 is seeded, so null entries match any group whose case is null.
    /// </summary>
    private BoardCase[] m_caseGroups;
    /// <summary>
    /// Set only by OnGameplayEvent; Start polls it to leave its waits and its hint loop.
    /// </summary>
    private bool m_tutorialCompleted;

    public override EventTypeIcon Icon
    {
        get
        {
            return EventTypeIcon.None;
        }
    }

	public override IEnumerator Start(GameHistoryManager manager)
	{
        // Reset here so the check after the greeting only sees a game over raised during this
        // event.
        TutorialManager.GameOver = false;

        MainGameplayUI.Instance.PanelNormal.SetActive(false);
        HeroGroupView fireMagicians = MainGameplay.Instance.GetGroup(HeroClass.FireMagician);
        HeroGroupView archers = MainGameplay.Instance.GetGroup(HeroClass.Archer);
        HeroGroupView warriors = MainGameplay.Instance.GetGroup(HeroClass.Warrior);
        fireMagicians.SetCase(null);
        fireMagicians.HideRenderer();
        fireMagicians.HideBars();
        archers.SetCase(null);
        archers.HideRenderer();
        archers.HideBars();
        warriors.HideBars();
        // Stops any tween still running on the first warrior unit so it cannot keep moving the
        // unit after the teleport below; Units must not be empty.
        LeanTween.cancel(warriors.Units.ToArray()[0].gameObject);
        warriors.Teleport(MainGameplay.Instance.Board.GetCaseAt(1, 0));

        m_gameplayButtons = new List<BaseBoardItem>();
        // SetItemOnCase returns the placed item; index 0 of this list is the button the highlight
        // is positioned on.
        m_gameplayButtons.Add(MainGameplay.Instance.Board.Cases[7].SetItemOnCase(ResourcesFight.Button_ground));
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_gameplayButtons[0].gameObject);

        m_buttonHighlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ButtonGroundHighlight).transform;
        m_buttonHighlight.position = m_gameplayButtons[0].transform.position;
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_buttonHighlight.gameObject);


        m_shieldDoor = ResourcesManager.Instance.Instantiate<ActorView>(ResourcesCollection.Fight, ResourcesFight.BombableDoor);
        m_shieldDoor.transform.position = MainGameplay.Instance.GetPosition("EnemyPosition");
        MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_shieldDoor.gameObject);


        m_caseGroups = new BoardCase[3];
        m_caseGroups[0] = MainGameplay.Instance.Board.Cases[0];

        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_HELLO"), GuardExpression.Happy, true);

        // Waits once per frame for the greeting to be dismissed; a button already pressed ends the
        // coroutine early.
        while (TutorialManager.IsWaitingMessage())
        {
            yield return new WaitForEndOfFrame();
            if (m_tutorialCompleted)
                yield break;
        }

        // Notre effet "tresor" est une porte blindee qui bloque le passage.
        // Il faut un bouton pour l'ouvrir. Le voici.
        if (TutorialManager.GameOver)
            yield break;

		TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_MOVE"), GuardExpression.Pointing, false);

        // Starting at 25 makes the first pass skip the idle wait and show the hand hint at once.
        int i = 25;
        while (!m_tutorialCompleted)
        {
            // Polls every 0.1 s. The counter is not reset when the player moves, so after a hint
            // the next one comes once 25 polls (about 2.5 s) have passed in total, not after 2.5 s
            // of idleness.
            while (!GroupMoved())
            {
                yield return new WaitForSeconds(0.1f);
                i++;
                if (i >= 25 || m_tutorialCompleted)
                    break;
            }
            // Reached with a count under 25 only when the player moved or the tutorial completed,
            // so the loop re-checks instead of hinting.
            if (i < 25)
                continue;

            HeroGroupView group = GetGroupNotOnCase();
            BaseBoardItem button = GetFreeButton();
            BoardCase bcase = GetCaseFromGroupToButton(group, button);
            // No hint is possible when no group or no free button qualifies; retry after 0.1 s.
            if (bcase == null)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            // Points from the group's case to the next case toward the button. The hand stays
            // until the player moves, then the counter restarts from 0.
            GameObject hand = Tutorial0GameEvent.TutorialHandMove(group.GetCase(), bcase);
            while (!GroupMoved())
                yield return new WaitForSeconds(0.1f);
            i = 0;
            if (hand)
            {
                UnityEngine.Object.Destroy(hand);
            }
        }

        TutorialManager.HideTutoMessage();
    }

    /// <summary>
    /// Ignores events once the tutorial is done or while the door is null. A
    /// ButtonStateGameplayEvent with Enabled opens the door for good and tears down the button and
    /// highlight; Enabled false closes the door again.
    /// </summary>
    internal override void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
        if (m_tutorialCompleted)
            return;

        ButtonStateGameplayEvent evt = gameplayEvent as ButtonStateGameplayEvent;
        if (evt != null && m_shieldDoor != null)
        {
            if (evt.Enabled)
            {
                // Set first so Start's loops stop and any later event is ignored.
                m_tutorialCompleted = true;
                m_shieldDoor.SetState("Open");
                m_shieldDoor.PlayAction("Open");
                TutorialManager.HideTutoMessage();
                MainGameplay.Instance.GameHistory.ShowNextLocation();
                foreach (BaseBoardItem button in m_gameplayButtons)
                {
                    UnityEngine.Object.Destroy(button.gameObject);
                }
                if (m_buttonHighlight != null)
                    UnityEngine.Object.Destroy(m_buttonHighlight.gameObject);
                // Clearing makes GetFreeButton return null, so a hint pass still running in Start
                // finds nothing to point at and exits.
                m_gameplayButtons.Clear();
            }
            else
            {
                m_shieldDoor.SetState("Close");
                m_shieldDoor.PlayAction("Close");
            }
        }
    }

    /// <summary>
    /// Returns null without spawning anything when there is no target case; callers test the result
    /// before destroying it. caseStart must not be null.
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
    /// Loops a 1.4 s cycle until the hand is destroyed: shown at caseStart, eased to caseEnd over
    /// 0.5 s, held until 0.8 s, then hidden for 0.6 s. Unity's null check on a destroyed object
    /// ends the loop.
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
    /// Returns the first player group that stands on a case holding no item, skipping groups with
    /// no case; null if none.
    /// </summary>
    private HeroGroupView GetGroupNotOnCase()
    {
        foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
        {
            if (group.GetCase() == null)
            {
                continue;
            }

            if (@group.GetCase().CurrentItemOnTile == null)
            {
                return group;
            }
        }

		return null;
    }

    /// <summary>
    /// Returns the first button whose case holds no group; null when all are occupied or the list
    /// is empty.
    /// </summary>
    private BaseBoardItem GetFreeButton()
    {
        foreach (BaseBoardItem gameplayButton in m_gameplayButtons)
        {
			if (gameplayButton.CurrentCase.CurrentGroup == null)
            {
                return gameplayButton;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the neighbouring case one step from the group toward the button, closing the
    /// vertical gap before the horizontal one. Example: group at (0,0), button at (2,1) gives
    /// deltaY = 1, so (0,1). Returns null on missing input or when both cases coincide.
    /// </summary>
    private BoardCase GetCaseFromGroupToButton(HeroGroupView group, BaseBoardItem button)
    {
        if (group == null || group.GetCase() == null || button == null)
        {
            return null;
        }

        int deltaX = button.CurrentCase.X - group.GetCase().X;
        int deltaY = button.CurrentCase.Y - group.GetCase().Y;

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

        Debug.LogError("wtf");
        return null;
    }

    /// <summary>
    /// Compares each tracked group's current case with its stored one; on the first difference it
    /// stores the new case and returns true, so several groups moving at once are reported over
    /// several calls. Indexes beyond PlayerGroups.Count are skipped.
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
}
