/*
 * Board item that adds nothing to the BaseBoardItem it extends.
 */
using UnityEngine;

public class WaterSafeBoardItem : BaseBoardItem
{
}
