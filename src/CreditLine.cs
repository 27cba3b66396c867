/*
 * One scrolling credits entry. Its Initialize overloads set the label with no icon, with a leader
 * icon playing its dance animation, or with a given sprite animation. Update moves the line along
 * local y by LineSpeed units per second.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreditLine : MonoBehaviour
{
    public Image Icon;
    public SpriteAnimation IconAnimation;
    public TextMeshProUGUI TextComponent;
    public float LineSpeed;

    private Material m_leaderMaterial;

    private void Update()
    {
        transform.localPosition += new Vector3(0, LineSpeed * Time.deltaTime, 0);
    }

    internal void Initialize(string label)
    {
        Icon.gameObject.SetActive(false);
        TranslationBase.SetText(TextComponent, label, string.Empty);

        InitializeInternal();
    }

    internal void Initialize(string label, int leaderID)
    {
        Icon.gameObject.SetActive(true);

		// An id of -1 picks a random leader id from 0 to 71, because the integer Random.Range
		// excludes its upper bound.
		if(leaderID == -1)
		{
			leaderID = Random.Range(0, 72);
		}

        GameTools.SetLeaderImage(Icon, leaderID);
        IconAnimation.Sprites = GameTools.GetSpriteAnimFromLeaderType(leaderID, "Dance");
        IconAnimation.IsPlaying = true;
        TranslationBase.SetText(TextComponent, label, string.Empty);

        InitializeInternal(true);
    }

    internal void Initialize(string label, Sprite[] sprites)
    {
        Icon.gameObject.SetActive(true);

        // The array must hold at least one sprite; the first one is the starting image.
        Icon.sprite = sprites[0];
        IconAnimation.Sprites = sprites;
        IconAnimation.IsPlaying = true;

        TranslationBase.SetText(TextComponent, label, string.Empty);

        InitializeInternal();
    }

    /// <summary>
    /// Stores the icon's material whenever one is set. For leader lines whose icon has no material,
    /// it restores the stored one. SetNativeSize then sizes the icon to its current sprite.
    /// </summary>
    private void InitializeInternal(bool leader = false)
    {
        if (Icon.material != null)
        {
            m_leaderMaterial = Icon.material;
        }
        else if(leader)
        {
            Icon.material = m_leaderMaterial;
        }

        Icon.SetNativeSize();
    }
}
