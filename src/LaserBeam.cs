using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class LaserBeam : MonoBehaviour {
    [SerializeField] private Space m_space;
    [SerializeField] private Material m_material;
    [SerializeField] private float m_width;
    [SerializeField] private Vector3 m_normal;
    [SerializeField] private float m_animDuration;
    [SerializeField] private string m_sortingLayerName;
    [SerializeField] private int m_orderInLayer;

    private MeshFilter m_meshFilter;
    private Mesh m_mesh;
    private Transform m_transform;

    //animation
    private float m_currentWidth;
    private Coroutine m_animateCoroutine;
    private bool m_shooting;
    private Renderer m_rdr;

    void Awake() {
        m_transform = transform;
        m_meshFilter = gameObject.AddComponent<MeshFilter>();
        m_rdr = gameObject.AddComponent<MeshRenderer>();
        m_rdr.material = m_material;
        m_rdr.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        m_rdr.receiveShadows = false;
        m_rdr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        m_rdr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
        m_rdr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        if (m_sortingLayerName != null) {
            m_rdr.sortingLayerName = m_sortingLayerName;
        }
        m_rdr.sortingOrder = m_orderInLayer;
        m_mesh = new Mesh();
        m_meshFilter.mesh = m_mesh;
        m_shooting = false;
    }

    public Material GetMaterial() {
        return m_material;
    }

    public void SetWidth(float value) {
        m_width = value;
    }

    internal void SetMaterial(Material material) {
        m_material = material;
        m_rdr.material = m_material;
    }

    /// <summary>
    /// Draw the laser from point A to point B in world space
    /// </summary>
    /// <param name="pointA"></param>
    /// <param name="pointB"></param>
    public void DrawLaser(Vector3 pointA, Vector3 pointB) {
        // Eight vertices: the beam body plus a square cap of half the width beyond each end point,
        // so the ends extend past A and B.
        int NUM_VERTICES = 8;
        Vector3[] vertices = new Vector3[NUM_VERTICES];
        Vector4[] tangents = new Vector4[NUM_VERTICES];
        int[] tris = new int[6 * 3];
        //width is unit of local space
        //change position from world to local
        Vector3 pA = pointA;
        Vector3 pB = pointB;
        // With any other space setting the points are taken as already local. Because the mesh is
        // local, the transform's scale also scales the width.
        if (m_space == Space.World) {
            pA = m_transform.InverseTransformPoint(pA);
            pB = m_transform.InverseTransformPoint(pB);
        }
        //direction from A to B
        Vector3 dir = (pB - pA);
        Vector3 dirNorm = dir.normalized;
        //normal outward of A to B
        Vector3 normOut = Vector3.Cross(dir, m_normal).normalized;
        //length
        float length = dir.magnitude;
        //half width
        float halfWidth = m_currentWidth / 2f;

        Vector3 halfWidthDir = dirNorm * halfWidth;//total width in direction
        Vector3 halfWidthOut = normOut * halfWidth;//total width in normal

        //vertices
        vertices[0] = pA + halfWidthOut;//0
        // Tangents carry across-beam x and z, along-cap y and distance w from the start cap. E.g.
        // length 4, width 1 gives w = 0, 0.5, 4.5, 5 along the beam.
        tangents[0] = new Vector4(0, 0.5f, 0, halfWidth);
        vertices[1] = pA + halfWidthOut - halfWidthDir;//1
        tangents[1] = new Vector4(0, 0f, 0, 0f);
        vertices[2] = pA - halfWidthOut - halfWidthDir;//2
        tangents[2] = new Vector4(1, 0f, 1, 0f);
        vertices[3] = pA - halfWidthOut;//3
        tangents[3] = new Vector4(1, 0.5f, 1, halfWidth);

        vertices[4] = pB + halfWidthOut + halfWidthDir;//4
        tangents[4] = new Vector4(0, 1, 0, length + 2f * halfWidth);
        vertices[5] = pB + halfWidthOut;//5
        tangents[5] = new Vector4(0, 0.5f, 0, length + halfWidth);
        vertices[6] = pB - halfWidthOut;//6
        tangents[6] = new Vector4(1, 0.5f, 1, length + halfWidth);
        vertices[7] = pB - halfWidthOut + halfWidthDir;//7
        tangents[7] = new Vector4(1, 1, 1, length + 2f * halfWidth);

        //triangles
        tris[0] = 0; tris[1] = 2; tris[2] = 1;
        tris[3] = 0; tris[4] = 3; tris[5] = 2;
        tris[6] = 5; tris[7] = 3; tris[8] = 0;
        tris[9] = 5; tris[10] = 6; tris[11] = 3;
        tris[12] = 4; tris[13] = 6; tris[14] = 5;
        tris[15] = 4; tris[16] = 7; tris[17] = 6;

        // Clear first, so the new vertex array is not checked against the previous triangles.
        m_mesh.Clear();
        m_mesh.vertices = vertices;
        m_mesh.tangents = tangents;
        m_mesh.triangles = tris;
        m_meshFilter.mesh = m_mesh;
    }

    /// <summary>
    /// This function animates the width and turns on the laser.
    /// use coroutine to kill
    /// </summary>
    public void StartLaser() {
        // Activate before StartCoroutine; a coroutine cannot start on an inactive object.
        gameObject.SetActive(true);
        m_shooting = true;
        if (m_animateCoroutine != null) {//we safe to stop it first before starting any new coroutine
            StopCoroutine(m_animateCoroutine);
            m_animateCoroutine = null;
        }
        // The animation begins from the current width, so restarting mid-fade continues smoothly.
        m_animateCoroutine = StartCoroutine(AnimateWidthCoroutine(m_width, m_animDuration, false));
    }

    /// <summary>
    /// Use to stop the laser
    /// This must be used within the beam logic. Set the laser in pooler as the coroutine
    /// is attached to the beam.
    /// </summary>
    public void StopLaser() {
        if (m_animateCoroutine != null) {//we safe to stop it first before starting any new coroutine
            StopCoroutine(m_animateCoroutine);
            m_animateCoroutine = null;
        }
        // m_shooting stays true until the fade ends, so callers keep drawing while the beam
        // narrows. The GameObject must be active.
        m_animateCoroutine = StartCoroutine(AnimateWidthCoroutine(0f, m_animDuration, true));
    }

    IEnumerator AnimateWidthCoroutine(float target, float duration, bool stopLaser) {
        WaitForEndOfFrame eof = new WaitForEndOfFrame();
        float beginWidth = m_currentWidth;
        float ratio = 0f;
        while (ratio < 1) {
            // Smoothstep: ratio 0.25 gives t 0.15625, and 0.5 gives 0.5.
            float t = ratio * ratio * (3 - 2 * ratio);
            m_currentWidth = Mathf.Lerp(beginWidth, target, t);
            yield return eof;
            // Advanced after the yield, so the first frame uses the begin width. A zero duration
            // ends after one frame.
            ratio += Time.deltaTime / duration;
        }
        // Snap to the target, since ratio overshoots 1.
        m_currentWidth = target;
        if (stopLaser) {
            m_shooting = false;
            m_mesh.Clear();
            gameObject.SetActive(false);
        }
        m_animateCoroutine = null;
    }

    public bool IsShooting() {
        return m_shooting;
    }
}
