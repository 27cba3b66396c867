/*
 * Drives a LaserBeam with the left mouse button, starting it on press and stopping it on release.
 */
using UnityEngine;

public class LaserBeamTest : MonoBehaviour {
    [SerializeField] private Camera m_camera;
    [SerializeField] private LaserBeam m_laserBeam;

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            m_laserBeam.StartLaser();
        }
        if (Input.GetMouseButtonUp(0)) {
            m_laserBeam.StopLaser();
        }
        // Stays true during the shrink after release, so the beam follows the cursor until it
        // vanishes.
        if (m_laserBeam.IsShooting()) {
            Vector3 mousePoint = m_camera.ScreenToWorldPoint(Input.mousePosition);
            m_laserBeam.DrawLaser(new Vector3(0, 0, 0), new Vector3(mousePoint.x, mousePoint.y, 0));
        }
    }
}
