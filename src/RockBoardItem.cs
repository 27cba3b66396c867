/*
 * Board rock that is placed on its case and starts hidden with its collider off. Show plays a rise
 * animation and enables the collider halfway through. DestroyRock plays a vanish animation,
 * disables the collider and clears the case halfway, and destroys the object when the animation
 * ends. WasHit is a flag that DamageRock sets and nothing here clears.
 */
using System.Collections;
using UnityEngine;

public class RockBoardItem : MoveableBoardItem
{
    public Collider2D Collider;

    private bool m_wasHit;

    public bool WasHit { get => m_wasHit; }

    public void SetIdle()
    {
        ActorView.SetState("Idle");
        Collider.enabled = true;
    }

    protected override void OnInitializeInternal()
    {
        if (CurrentCase != null)
        {
            transform.position = m_currentCase.transform.position;
        }

        Hide();
    }

    public void Hide()
    {
        Collider.enabled = false;
        ActorView.SetState("Hided");
    }

    public void Show()
    {
        StartCoroutine(ShowRoutine());
    }


    private IEnumerator ShowRoutine()
    {
        float duration = ActorView.GetActionDuration("Show");
        ActorView.PlayAction("Show", false);
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_block_rise_01");

        // Halving the animation length makes the collider appear at the midpoint of the rise.
        yield return new WaitForSeconds(duration / 2);

        Collider.enabled = true;

        yield return new WaitForSeconds(duration / 2);

        ActorView.SetState("Idle");
    }

    public void DestroyRock()
    {
        StartCoroutine(DestroyRoutine());
    }

    private IEnumerator DestroyRoutine()
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_gen_Enemy_block_vanish_01");
        float duration = ActorView.GetActionDuration("Destroy");

        ActorView.PlayAction("Destroy", false);

        // Scheduled first, so the object goes away at the full duration while the coroutine
        // handles the midpoint.
        Destroy(gameObject, duration);

        yield return new WaitForSeconds(duration / 2);

        Collider.enabled = false;

        RemoveFromCase();
    }

    public void RemoveFromCase()
    {
        if (CurrentCase != null)
        {
            // Clearing the case's item lets other code treat the case as empty again.
            CurrentCase.SetItem(null);
        }
    }

    public void DamageRock()
    {
        m_wasHit = true;
    }
}
