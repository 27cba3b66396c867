/*
 * Flip-book animation that steps through a sprite array at a fixed interval. It writes to a
 * SpriteRenderer when present, else to a UI Image. Update derives the frame from accumulated time,
 * scaled or real. One-shot playback ends through OnEnd, and ReverseAnim plays back from the
 * current frame, restoring the original array at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour {
  public bool IgnoreTimeScale;
  public Sprite [] Sprites;
  public float Timer = 0.1f;
  public bool Loop;
  public bool IsPlaying = true;
  public GameObject ObjectToDestroyAtEnd;

  Sprite [] m_spritesSaved;
  SpriteRenderer m_renderer;
  Image m_image;
  int m_previousIndex;
  float m_timer;
  float m_previousUpdateTimer;

  public Image ImageComponent {
    get { return m_image; }
  }

  void Awake () {
    m_renderer = GetComponent<SpriteRenderer>();
    m_image = GetComponent<Image>();
  }

  void Start () {
    if (IgnoreTimeScale)
      m_previousUpdateTimer = Time.realtimeSinceStartup;
  }

  void Update () {
    if (IsPlaying == false)
      return;

    // The frame is elapsed time divided by the interval, truncated: Timer 0.1 and m_timer 0.35
    // give 3. Because m_previousIndex starts at 0, a fresh run never assigns frame 0 here.
    var i = (int)(m_timer / Timer);
    if (i != m_previousIndex) {
      // Play only once
      if (Loop == false && i >= Sprites.Length) {
        OnEnd ();
        return;
      }
      // Loop
      if (Loop)
        i = i % Sprites.Length;

      m_previousIndex = i;
      if (m_renderer != null)
        m_renderer.sprite = Sprites [i];
      else if (m_image != null)
        m_image.sprite = Sprites [i];
    }

    // Time is added after the frame check, so a new frame shows on the following Update.
    if (IgnoreTimeScale) {
      var dt = Time.realtimeSinceStartup - m_previousUpdateTimer;
      m_previousUpdateTimer = Time.realtimeSinceStartup;
      m_timer += dt;
    } else {
      m_timer += Time.deltaTime;
    }
  }

  /// <summary>
  /// Rejoue l'animation à l'envers
  /// </summary>
  public void ReverseAnim () {
    // Builds a reversed array from the current frame back to 0 and restarts on it: frame 2 gives
    // sprites 2, 1, 0. The original array is kept for OnEnd to restore.
    if (m_previousIndex >= Sprites.Length)
      return;

    m_spritesSaved = Sprites;

    List<Sprite> spriteList = new List<Sprite> ();
    for(var i = (m_previousIndex); i >= 0; i--) {
      spriteList.Add (Sprites [i]);
    }

    Sprites = spriteList.ToArray ();
    m_previousIndex = 0;
    IsPlaying = true;
    m_timer = 0f;
    Debug.Log ("Reverse");
  }

  public void OnEnd () {
    if (ObjectToDestroyAtEnd != null)
      Destroy (ObjectToDestroyAtEnd);
    IsPlaying = false;

    if (m_spritesSaved != null)
      Sprites = m_spritesSaved;
  }

  /// <summary>
  /// Restarts at frame 0 and shows it at once, resetting the real-time baseline when time scale is
  /// ignored.
  /// </summary>
  public void PlayOnce () {
    if (IgnoreTimeScale)
      m_previousUpdateTimer = Time.realtimeSinceStartup;
    m_previousIndex = 0;
    m_timer = 0f;
    IsPlaying = true;
    if (m_renderer != null)
      m_renderer.sprite = Sprites [0];
    else if (m_image != null)
      m_image.sprite = Sprites [0];
  }

  public void ResetAnim () {
    m_timer = 0;
    SetSprite (0);
  }

  /// <summary>
  /// Unlike Update and PlayOnce, this writes to both the renderer and the Image when both exist.
  /// </summary>
  public void SetSprite (int index) {
    if (index >= Sprites.Length)
      return;

    if (m_renderer != null)
      m_renderer.sprite = Sprites [index];

    if (m_image != null)
      m_image.sprite = Sprites [index];
  }
    
  public void ResetPooledObject () {
    Debug.LogError ("TODO RESET on " + name);
  }
}
