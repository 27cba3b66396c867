/*
 * Drives a tutorial projectile. It moves along Direction until it first reaches a board case held
 * by a player group. There it freezes, pauses the game through TutorialManager and shows a hand
 * gesture suggesting a move out of its path. It resumes once that case is vacated or, in the
 * special layout, any player group changes case. The static s_tutorialHand is shared by all
 * tutorial bullets, so a new hand is made only while none is live. Each bullet's m_tutorialHand
 * records whether it owns that hand, and only the owner unpauses. A hit damages the hero and
 * destroys the bullet; OnDestroy repeats the unpause and cleanup.
 */
using UnityEngine;

public class BulletTutorial : BulletBase, IPooledObject
{
    /// <summary>
    /// World units per second; scaled by Time.deltaTime each frame.
    /// </summary>
    public float Speed = 3f;
    public float LifeTime = 3f;

    [HideInInspector]
    public Vector3 Direction;

    /// <summary>
    /// Destroy is deferred to the end of the frame, so further trigger callbacks can still arrive;
    /// this flag makes them no-ops.
    /// </summary>
    private bool m_destroyed;

    /// <summary>
    /// True while this bullet is frozen with the game paused on its behalf.
    /// </summary>
    private bool m_stopped;
    private GameObject m_tutorialHand;
    private static GameObject s_tutorialHand;

    /// <summary>
    /// Snapshot of the case each player group stood on; GroupMoved compares against it.
    /// </summary>
    private BoardCase[] m_caseGroups;

    /// <summary>
    /// Set when cases 0, 3 and 6 were all occupied at the stop, which switches the resume rule to
    /// "any group moved".
    /// </summary>
    private bool m_specialCase = false;

    private void Start()
    {
        // Sized for three groups, so PlayerGroups.Count must not exceed three.
        m_caseGroups = new BoardCase[3];
        for (int i = 0; i < MainGameplay.Instance.PlayerGroups.Count; ++i)
        {
            m_caseGroups[i] = MainGameplay.Instance.PlayerGroups[i].GetCase();
        }
        TutorialManager.Instance.SetTutorialBullet(gameObject);
    }

    private void Update()
    {
        // With no enemies left the bullet is removed; if it owns the live hand it first lifts the
        // pause.
        if (MainGameplay.Instance.Enemies.Count == 0)
        {
            if (s_tutorialHand == m_tutorialHand)
            {
                m_stopped = false;
                TutorialManager.Instance.UnPauseGame();
            }
            
            Destroy(gameObject);
            return;
        }
        BoardCase caseHit = MainGameplay.Instance.Board.GetNearestCase(transform.position);
        
        // A case that this bullet's Damage cannot hurt removes the bullet immediately.
        if(caseHit != null && !caseHit.CanDamage(Damage))
        {
            Destroy(gameObject);
            return;
        }

        // Stops only once, and only while nothing else has paused the game.
        if (m_stopped == false && !TutorialManager.IsGamePaused())
        {
            if (caseHit != null && caseHit.CurrentGroup != null && s_tutorialHand == null)
            {
                m_stopped = true;
                
                
                BoardCase caseDestination = null;
                BoardCase caseSource = caseHit;

                // When cases 0, 3 and 6 are all occupied, a fixed move is suggested. If the bullet
                // hit case 6 the hand goes from 0 to 1; otherwise it goes from 6 to 7.
                if (MainGameplay.Instance.Board.Cases[0].CurrentGroup != null &&
                    MainGameplay.Instance.Board.Cases[3].CurrentGroup != null &&
                    MainGameplay.Instance.Board.Cases[6].CurrentGroup != null)
                {
                    m_specialCase = true;
                    if (caseHit == MainGameplay.Instance.Board.Cases[6])
                    {
                        caseSource = MainGameplay.Instance.Board.Cases[0];
                        caseDestination = MainGameplay.Instance.Board.Cases[1];
                    }
                    else
                    {
                        caseSource = MainGameplay.Instance.Board.Cases[6];
                        caseDestination = MainGameplay.Instance.Board.Cases[7];
                    }
                }
                else
                {
                    caseDestination = GetFreeCaseAround(caseHit);
                }

                // The hand is stored both in the shared static and in this bullet, marking
                // ownership. It is registered with the current event and the game is paused.
                s_tutorialHand = Tutorial0GameEvent.TutorialHandMove(caseSource, caseDestination);
                m_tutorialHand = s_tutorialHand;

                MainGameplay.Instance.CurrentEvent.AddGameplayGameObject(m_tutorialHand);
                TutorialManager.Instance.PauseGame();
            }
        }
        else if(m_stopped)
        {
            if (caseHit != null)
            {
                // Resume when, in the special layout, some group changed case, or when the hit
                // case no longer holds a group.
                if ((m_specialCase && GroupMoved()) || caseHit.CurrentGroup == null)
                { 
                    m_stopped = false;
                    TutorialManager.Instance.UnPauseGame();
                    
                    Destroy(s_tutorialHand);
                }
            }else
                Debug.LogError("error");

        }
        if (m_stopped == false)
        {
            // With Speed 3 and deltaTime 0.02 the bullet advances 0.06 times Direction.
            float moveValue = Speed * Time.deltaTime;
            transform.position = transform.position + Direction * moveValue;
        }

        Vector3 position = transform.position;
        // Leaving below the screen's ScreenMin point removes the bullet.
        if (position.y < MainGameplay.Instance.GetPosition("ScreenMin").y)
        {
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Looks for an empty neighbour in this order: right, left, then Y-1. If none is empty it
    /// returns the right neighbour even when occupied, else the left one, which may be null off the
    /// board.
    /// </summary>
    private BoardCase GetFreeCaseAround(BoardCase boardCase)
    {
        var freeCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1 , boardCase.Y);
        if (freeCase != null && freeCase.CurrentGroup == null)
        {
            return freeCase;
        }
        freeCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
        if (freeCase != null && freeCase.CurrentGroup == null)
        {
            return freeCase;
        }
        freeCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X, boardCase.Y - 1);
        if (freeCase != null && freeCase.CurrentGroup == null)
        {
            return freeCase;
        }
        freeCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X + 1, boardCase.Y);
        if (freeCase != null)
        {
            return freeCase;
        }
        freeCase = MainGameplay.Instance.Board.GetCaseAt(boardCase.X - 1, boardCase.Y);
        return freeCase;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if(m_destroyed)
        {
            return;
        }

        var unit = collider.GetComponent<HeroView>();
        // Anything without a HeroView absorbs the bullet.
        if (unit == null)
        {
            Destroy(gameObject);
            m_destroyed = true;
            return;
        }

        // Dead units and groups that can avoid attacks let the bullet pass through untouched.
        if(unit.Life == 0f)
            return;

        if (unit.GetGroup() != null && unit.GetGroup().CanAvoidAttack)
            return;

        GameObject fightText = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.ExplosionBullet);

        // Offsets the explosion randomly by up to 0.05 units so repeated hits don't stack exactly.
        Vector2 randomPosition = Random.insideUnitCircle * 0.05f;

        fightText.transform.position = collider.transform.position + new Vector3(randomPosition.x, randomPosition.y);
        
        collider.GetComponent<UnitView>().DoDamage(Damage, HitType.FightNormal);

        
        Destroy(gameObject);

        m_destroyed = true;

        // If this bullet still holds the pause through its own hand, it lifts the pause before the
        // hand is destroyed.
        if (s_tutorialHand == m_tutorialHand && m_stopped)
        {
            m_stopped = false;
            TutorialManager.Instance.UnPauseGame();
        }

        if (m_tutorialHand != null)
        {
            Destroy(m_tutorialHand);
        }
    }

    public void ResetPooledObject()
    {
        Debug.LogError("TODO RESET on " + name);
    }

    /// <summary>
    /// On the first group whose case differs from the snapshot, it refreshes only that slot and
    /// returns true. Later slots are left for the next call.
    /// </summary>
    private bool GroupMoved()
    {
        for (int i = 0; i < m_caseGroups.Length; ++i)
        {
            if (m_caseGroups[i] != MainGameplay.Instance.PlayerGroups[i].GetCase())
            {
                m_caseGroups[i] = MainGameplay.Instance.PlayerGroups[i].GetCase();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs for every destruction path, including the Destroy calls in Update, so an owned pause
    /// and hand are never left behind.
    /// </summary>
    private void OnDestroy()
    {
        if (s_tutorialHand == m_tutorialHand && m_stopped)
        {
            m_stopped = false;
            TutorialManager.Instance.UnPauseGame();
        }
        
        if (m_tutorialHand != null)
        {
            Destroy(m_tutorialHand);
        }
    }
}
