/*
 * Moveable board item that adds only a list of sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlidingPuzzleBoardItem : MoveableBoardItem
{
    public List<Sprite> Sprites;
}
