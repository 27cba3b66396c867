/*
 * Only holds an inspector-set HealStep value and has no behavior of its own.
 */
using UnityEngine;

public class HealSpell : MonoBehaviour
{
    public float HealStep;
}
