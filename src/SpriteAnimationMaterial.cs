/*
 * Uses the same timed frame stepping as the flip-book animation, on a material. Each frame's
 * sprite texture is assigned to Material.mainTexture, and Update skips the write when no material
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimationMaterial : MonoBehaviour {
  public Material Material;
  public bool IgnoreTimeScale;
  public Sprite [] Sprites;
  public float Timer = 0.1f;
  public bool Loop;
  public bool IsPlaying = true;
  public GameObject ObjectToDestroyAtEnd;

  int m_previousIndex;
  float m_timer;
  float m_previousUpdateTimer;

  void Awake () {
  }

  void Start () {
    if (IgnoreTimeScale)
      m_previousUpdateTimer = Time.realtimeSinceStartup;
  }

  void Update () {
    if (IsPlaying == false)
      return;

    var i = (int)(m_timer / Timer);
    if (i != m_previousIndex) {
      // Play only once
      if (Loop == false && i >= Sprites.Length) {
        if (ObjectToDestroyAtEnd != null)
          Destroy (ObjectToDestroyAtEnd);
        IsPlaying = false;
        return;
      }
      // Loop
      if (Loop)
        i = i % Sprites.Length;

      m_previousIndex = i;
      if(Material != null)
        Material.mainTexture = Sprites [i].texture;
    }

    if (IgnoreTimeScale) {
      var dt = Time.realtimeSinceStartup - m_previousUpdateTimer;
      m_previousUpdateTimer = Time.realtimeSinceStartup;
      m_timer += dt;
    } else {
      m_timer += Time.deltaTime;
    }
  }

  /// <summary>
  /// Writes frame 0's texture directly, so Material and at least one sprite must be assigned.
  /// </summary>
  public void PlayOnce () {
    if (IgnoreTimeScale)
      m_previousUpdateTimer = Time.realtimeSinceStartup;
    m_previousIndex = 0;
    m_timer = 0f;
    IsPlaying = true;
    Material.mainTexture = Sprites[0].texture;
  }

  public void ResetPooledObject () {
    Debug.LogError ("TODO RESET on " + name);
  }
}
