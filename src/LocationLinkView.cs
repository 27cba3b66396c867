/*
 * A scene component whose only state is a public Visited flag.
 */
using UnityEngine;

public class LocationLinkView : MonoBehaviour {
    public bool Visited;
}
