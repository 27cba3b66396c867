using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that pauses play to point out a full-mana spell group or idle melee units; pauses are
/// counted so several requesters can overlap.
/// </summary>
public class TutorialManager : MonoBehaviour {
    public enum TutorialType {
        /// <summary>
        /// No tutorial
        /// </summary>
        None,
        /// <summary>
        /// Tutorial hand to hand
        /// </summary>
        HandToHand,
        /// <summary>
        /// Tutorial for all
        /// </summary>
        All,
    }

    private static TutorialManager s_instance;

    /// <summary>
    /// The game over state, used to stop the tutorial
    /// </summary>
    public static bool GameOver;

    /// <summary>
    /// The group of mage
    /// </summary>
    private HeroGroupView m_groupMana;

    /// <summary>
    /// If the game is paused by the spell tutorial
    /// </summary>
    private bool m_spellPause;

    /// <summary>
    /// If the game is set to pause by the hand to
    /// hand Tutorial
    /// </summary>
    private bool m_handToHandPause;

    /// <summary>
    /// Instance created when game is paused by the spell tutorial
    /// </summary>
    private GameObject m_tutoHand;

    /// <summary>
    /// Reference to the tutorial bullet
    /// </summary>
    private GameObject m_tutorialBullet;

    /// <summary>
    /// Reference to the canvas gameobject that display
    /// the tutorial informations
    /// </summary>
    private GameObject m_tutoCanvas;

    /// <summary>
    /// The number of objects that want to stop the game
    /// from the tutorial
    /// </summary>
    private int m_pauseCount;

    /// <summary>
    /// The time before the canvas is deleted by player click
    /// (player has to click after x seconds)
    /// </summary>
    private float m_timerCanvas;

    /// <summary>
    /// The timer to count time spent without using
    /// character able to attack without linewire
    /// </summary>
    private float m_timerOutOfRange;

    /// <summary>
    /// Can the tutorial be used for spell?
    /// </summary>
    public bool m_checkSpell = true;

    /// <summary>
    /// Timer for the tutorial spell to start
    /// </summary>
    private float m_timerSpellNotUsed = 2f;

    /// <summary>
    /// The Singleton instance, automatically gets created if
    /// it hasn't been yet
    /// </summary>
    public static TutorialManager Instance { get {
            // Lazily created on first access, so reading Instance from any scene spawns a new
            // manager object if none exists.
            if (s_instance == null) {
                GameObject tutoGo = new GameObject("TutorialManager");
                s_instance = tutoGo.AddComponent<TutorialManager>();
            }

            return s_instance;
        } }

    /// <summary>
    /// Is the game currently set to pause by the tutorial?
    /// </summary>
    /// <returns></returns>
    public static bool IsGamePaused() {
        // Static check that never creates the instance: with no manager, the game is reported
        // unpaused.
        if (s_instance == null) {
            return false;
        }

        return s_instance.m_pauseCount > 0;
    }

    /// <summary>
    /// The reference on the tutorial message, used to destroy it properly
    /// </summary>
    private static CanvasTutoMessage s_canvasTuto;

    /// <summary>
    /// Initialize the tutorial
    /// </summary>
    /// <param name="type">The tutorial type, the characters used are initialized</param>
    public void Initialize(TutorialType type) {
        // Resets the pause counter; any pause taken before this call is dropped without restoring
        // mana regen, timer or enemy AI.
        m_pauseCount = 0;

        if (type == TutorialType.HandToHand) {
            m_checkSpell = false;
        }
    }

    /// <summary>
    /// Update the tutorial
    /// </summary>
    private void Update() {

        // With no enemies the idle-melee timer restarts, so the hand-to-hand prompt can never
        // carry over between enemies.
        if (MainGameplay.Instance.Enemies.Count == 0) {
            m_timerOutOfRange = 0;
        }

        // New tutorials start only when nothing holds a pause; the second m_pauseCount test stops
        // the hand-to-hand check from pausing again in the same frame the spell check paused.
        if (m_pauseCount == 0 && !m_spellPause && MainGameplay.Instance.Enemies.Count > 0) {
            if (m_checkSpell) {
                CheckSpellNotUsed();
            }

            if (m_pauseCount == 0) {
                CheckHandToHand();
            }
        } else if (m_spellPause) {
            CheckSpellUsed();
        } else if (m_handToHandPause && InputsManager.Instance.InputScreen0.OnDown && Time.realtimeSinceStartup - m_timerCanvas > 0.6f) { // Destroy the canvas
            Time.timeScale = 1;
            UnPauseGame();

            m_handToHandPause = false;

            Destroy(m_tutoCanvas);

            // Shown after closing so the player sees which board cases count as the front line.
            StartCoroutine(FrontlineIconRoutine());
            m_timerOutOfRange = 0f;
        }
    }

    private IEnumerator FrontlineIconRoutine() {
        List<SpriteAnimation> spriteAnimations = new List<SpriteAnimation>();

        // Three markers at cases 2, 5 and 8: a stride of 3 walks one column of the board's case
        // list.
        for (int i = 0; i < 3; i++) {
            spriteAnimations.Add(ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.TutoFrontlineCase).GetComponent<SpriteAnimation>());
        }

        int index = 2;

        foreach (var item in spriteAnimations) {
            item.transform.position = MainGameplay.Instance.Board.Cases[index].transform.position;

            // Registered with the current event so the event owns them alongside other gameplay
            // objects.
            MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(item.gameObject);

            item.Loop = false;
            item.SetSprite(0);
            index += 3;
        }
        // Scaled time, so these 6 seconds stretch while the game is slowed or frozen.
        yield return new WaitForSeconds(6f);

        for (int i = spriteAnimations.Count - 1; i >= 0; i--) {
            Destroy(spriteAnimations[i].gameObject);
        }
    }

    /// <summary>
    /// Check if the hand to hand tutorial needs to start
    /// </summary>
    private void CheckHandToHand() {
        // Disabled in the fake fight
        if (MainGameplay.Instance.CurrentEvent != null &&
            MainGameplay.Instance.CurrentEvent is TutorialFakeFight) {
            return;
        }

        bool outOfRange = false;

        // Check if a group is able to fight (out of lignewire)
        // or not
        foreach (var item in MainGameplay.Instance.PlayerGroups) {
            var unit = item.GetUnitAlive();

            // A group counts as idle when its alive unit is melee (Range 0), deals damage and
            // stands off row Y == 2.
            if (unit != null &&
                item.GetCase() != null &&
                unit.UnitInformations.Range == 0 &&
                item.GetCase().Y != 2 &&
                unit.UnitInformations.Damage > 0) {
                outOfRange = true;
            }
        }

        if (outOfRange) {
            // Grows while any group is idle and drains at twice the rate otherwise, e.g. 10 s idle
            // then 5 s busy brings it back to 0.
            m_timerOutOfRange += Time.deltaTime;
        } else if (m_timerOutOfRange > 0f) {
            m_timerOutOfRange -= Time.deltaTime * 2f;
        }

        // After about 15 s of net idle time play is frozen both by timeScale and by the pause
        // counter; both are undone on the player's click.
        if (m_timerOutOfRange > 15f) {
            Time.timeScale = 0;
            PauseGame();

            m_handToHandPause = true;
            m_timerCanvas = Time.realtimeSinceStartup;

            m_tutoCanvas = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight,
                ResourcesFight.CanvasTuto);
        }
    }

    /// <summary>
    /// Check if the 'use mage spell' tutorial needs to start
    /// </summary>
    private void CheckSpellNotUsed() {
        bool activeMage = false;
        m_groupMana = null;

        // Check if the character able to use spells
        // has full mana
        for (int i = MainGameplay.Instance.PlayerGroups.Count - 1; i >= 0; i--) {
            if (MainGameplay.Instance.PlayerGroups[i] == null) {
                continue;
            }

            var checkGroup = MainGameplay.Instance.PlayerGroups[i];

            if (checkGroup.Mana >= 100f && checkGroup.IsBarVisible()) {
                if (checkGroup.ClassType == HeroClass.FireMagician ||
                    checkGroup.ClassType == HeroClass.Archer) {
                    m_groupMana = checkGroup;
                    activeMage = true;
                    break;
                }
            }
        }

        if (activeMage && m_groupMana.GetCase() != null) {
            // Accumulates only while a ready group stands on a case, and is never reset here; it
            // starts at 2 so the first prompt comes after 10 s of such time.
            m_timerSpellNotUsed += Time.deltaTime;

            // No prompt while a tutorial bullet is registered, since the spell is then already in
            // flight.
            if (m_tutorialBullet == null && m_timerSpellNotUsed > 12f) {
                PauseGame();
                m_spellPause = true;

                m_tutoHand = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight,
                    ResourcesFight.Tutorial_Hand_click);

                m_tutoHand.transform.position = m_groupMana.GetCase().transform.position;
            }
        }
    }

    /// <summary>
    /// Called when the game is set to pause for the spell tutorial
    /// Check if the spell has been used
    /// </summary>
    private void CheckSpellUsed() {
        // Only the first enemy is checked; an empty list or a dead first enemy ends the spell
        // pause.
        bool enemyExists = true;
        if (MainGameplay.Instance.Enemies.Count == 0) {
            enemyExists = false;
        } else if (MainGameplay.Instance.Enemies[0].Life <= 0) {
            enemyExists = false;
        }

        // Any of these means the spell was cast or became pointless, so the pause, the hand and
        // the wait timer are all released.
        if (m_groupMana == null ||
            m_groupMana.Mana < 100f ||
            m_tutorialBullet != null ||
            !enemyExists ||
            m_groupMana.GetCase() == null) { // Spell has been used
            UnPauseGame();
            m_spellPause = false;
            m_timerSpellNotUsed = 0f;

            // Clear the instance
            Destroy(m_tutoHand);
        } else {
            // Update the position of the hands
            // Because groups are moving
            m_tutoHand.transform.position = m_groupMana.GetCase().transform.position;
        }
    }

    /// <summary>
    /// Pause the game
    /// </summary>
    public void PauseGame() {
        // Only the first pause request freezes regen, the event timer and the first enemy; nested
        // requests just raise the count.
        if (m_pauseCount == 0) {
            foreach (var item in MainGameplay.Instance.PlayerGroups) {
                item.BlockRegenMana = true;
            }
            MainGameplay.Instance.BlockTimer = true;

            if (MainGameplay.Instance.Enemies.Count > 0) {
                // The enemy is unstunned before its AI is paused, so it is not left in a stun
                // state over the whole pause.
                MainGameplay.Instance.Enemies[0].UnStun();
                MainGameplay.Instance.Enemies[0].PauseAI();

                // Make sure that no unit will target
                // the enemy
                 MainGameplay.Instance.Enemies[0].Attackable = false;
            }
        }

        m_pauseCount += 1;
    }

    /// <summary>
    /// Unpause the game (ONLY if the last object asked to pause
    /// the game has unpaused it)
    /// </summary>
    public void UnPauseGame() {
        // Guards against unbalanced calls so the count never goes negative.
        if (m_pauseCount == 0) {
            return;
        }

        m_pauseCount -= 1;

        // Restores everything only when the last pause request is released.
        if (m_pauseCount == 0) {
            foreach (var item in MainGameplay.Instance.PlayerGroups) {
                item.BlockRegenMana = false;
            }
            MainGameplay.Instance.BlockTimer = false;

            if (MainGameplay.Instance.Enemies.Count > 0) {
                MainGameplay.Instance.Enemies[0].UnPauseAI();
                MainGameplay.Instance.Enemies[0].Attackable = true;
            }
        }
    }

    /// <summary>
    /// Function call by Spells with GameObject parameter
    /// </summary>
    /// <param name="tutorialBullet">The gameobject used for the tutorial spell</param>
    public void SetTutorialBullet(GameObject tutorialBullet) {
        m_tutorialBullet = tutorialBullet;
    }

    /// <summary>
    /// Show the tutorial message
    /// </summary>
    /// <param name="text">Text to display in the message</param>
    /// <param name="state">The expression of the face</param>
    /// <param name="handToSkip">Should the message hand for skipping</param>
    /// <returns>The created canvas (to destroy it after)</returns>
    public static CanvasTutoMessage ShowTutoMessage(string text, GuardExpression state = GuardExpression.Neutral,
        bool handToSkip = true) {
        // Only one message exists at a time; a new one destroys the previous canvas outright.
        if (s_canvasTuto != null) {
            Destroy(s_canvasTuto.gameObject);
        }

        s_canvasTuto = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI,
            ResourcesUI.CanvasTutoMessage).GetComponent<CanvasTutoMessage>();

        s_canvasTuto.ShowMessage(text, handToSkip);
        s_canvasTuto.SetExpression(state);

        return s_canvasTuto;
    }

    /// <summary>
    /// Wait until the message is completely displayed or
    /// the player is clicking (if the message is clickable)
    /// </summary>
    /// <param name="timer">Minimum time to wait</param>
    public static IEnumerator WaitEndOfMessage(float timer = 1f) {
        if (s_canvasTuto != null) {
            // Keeps the canvas being waited on; the loop ends early if another caller clears or
            // replaces the static reference.
            var tmp = s_canvasTuto;

            while (s_canvasTuto != null && !tmp.TextDisplayed()) {
                yield return new WaitForEndOfFrame();
            }

            if (s_canvasTuto != null &&
                s_canvasTuto.ClickToDestroy) {
                while (s_canvasTuto != null && !s_canvasTuto.Clicked) {
                    yield return new WaitForEndOfFrame();
                }
            } else {
                // Non-clickable messages stay for the given time after the text finishes typing.
                yield return new WaitForSeconds(timer);
            }


            // Clears the static reference, so a message shown meanwhile by another caller is
            // hidden too.
            HideTutoMessage();
        }
    }

    /// <summary>
    /// Check if the game is waiting for the message
    /// to be closed (must be displayed and clicked
    /// or still typing)
    /// </summary>
    /// <returns>True if they are still message and no clicking</returns>
    public static bool IsWaitingMessage() {
        if (s_canvasTuto == null) {
            return false;
        }

        var tmp = s_canvasTuto;

        // Still typing always counts as waiting; after that only an unclicked, click-to-close
        // message keeps waiting.
        if (!tmp.TextDisplayed()) {
            return true;
        }

        if (s_canvasTuto.ClickToDestroy) {
            if (s_canvasTuto.Clicked) {
                return false;
            }
        } else {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hide the tutorial canvas
    /// </summary>
    public static void HideTutoMessage() {
        if (s_canvasTuto != null) {
            s_canvasTuto.Hide();
        }

        // Cleared even when the canvas was already destroyed, so later checks see no message.
        s_canvasTuto = null;
    }
}
