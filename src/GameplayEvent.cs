/*
 * Empty event types delivered through OnGameplayEvent; receivers tell them apart by type.
 */
using TMPro;
using UnityEngine;

public class BaseGameplayEvent
{
}

public class GroupDestroyedGameplayEvent : BaseGameplayEvent
{
}
