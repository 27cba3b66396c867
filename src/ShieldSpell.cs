/*
 * Timed shield on a board case that counts down absorbed damage and plays spawn, hit and destroy
 * animations.
 */
using System.Collections;
using UnityEngine;

public class ShieldSpell : MonoBehaviour
{
    public ActorViewStandAlone View;
    public float DamageCount = 10f;
    public float Duration = 10f;
    public float AnimTimeBlink = 0.48f;

    public void SetCase (BoardCase boardCase)
    {
        transform.SetParent (boardCase.transform, true);
    }

    public void Hit (float damage)
    {
        DamageCount -= damage;

        if (DamageCount > 0)
        {
            View.PlayAction ("Hit");
        }
    }

    public IEnumerator Start ()
    {
        View.PlayAction ("Spawn");

        // By default it waits 10 − 0.48 = 9.52 s, so the destroy animation and the delayed Destroy
        // together end at Duration.
        yield return new WaitForSeconds (Duration - AnimTimeBlink);
        View.PlayAction ("Destroy");

        Destroy (gameObject, AnimTimeBlink);
    }
}
