/*
 * Fits panel's anchors to a screen area and reapplies them only when that area changes between
 * frames.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour {
    public RectTransform canvas, panel;
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Returns the whole screen in pixels, so the panel is anchored edge to edge.
    /// </summary>
    Rect GetSafeArea() {
        var x = 0f;
        var y = 0f;
        var w = Screen.width;
        var h = Screen.height;

        return new Rect(x, y, w, h);
    }


    void Start() {

    }
    void ApplySafeArea(Rect area) {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;

        // Dividing by the screen size turns pixels into anchors from 0 to 1; a full-screen rect
        // gives anchorMin (0,0) and anchorMax (1,1).
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    // Update is called once per frame
    void Update() {

        var safeArea = GetSafeArea();

        // lastSafeArea starts as a zero rect, so the first Update applies the area.
        if ( safeArea != lastSafeArea )
            ApplySafeArea(safeArea);
    }
}
