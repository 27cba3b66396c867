/*
 * Per-prefab settings read by EnemyView: stun anchor, sorting offset, shadow visibility and FMOD
 * sound events.
 */
using UnityEngine;

public class EnemyVisual : MonoBehaviour
{
    public Transform StunPosition;
    public int SortOffset;
    public bool ShowShadow = true;

    [FMODUnity.EventRef]
    public string SoundSpawn;
    [FMODUnity.EventRef]
    public string SoundDeath;
    [FMODUnity.EventRef]
    public string SoundJump;
}
