/*
 * Gives the sheep class BaseClassBehavior's inherited behaviour, with no overrides.
 */
using UnityEngine;

class SheepBehavior : BaseClassBehavior
{
}
