/*
 * Removes its object after a fixed ten seconds; Quit lets other code end it sooner.
 */
using UnityEngine;

public class SpecialAreaShield : MonoBehaviour
{
    private float m_globalTimer = 10f;

    private void Update ()
    {
        m_globalTimer -= Time.deltaTime;
        if (m_globalTimer <= 0)
        {
            Quit ();
        }
    }

    internal void Quit ()
    {
        Destroy (gameObject);
    }
}
