/*
 * Component that holds a reference to a world-space TextMeshPro text.
 */
using TMPro;
using UnityEngine;

public class           TextFeedback : MonoBehaviour
{
    public TextMeshPro Text;
}
