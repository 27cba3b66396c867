/*
 * Shows one choice line in one of four layouts: text only, text with one sprite, text with two
 * sprites, or two sprites alone. Each SetElement overload that picks a layout deactivates the
 * other three layout roots, fills the active one and records a ChoiceElementDescription.
 * GetElement hands that description back so the same content can be replayed through
 * SetElement(ChoiceElementDescription). Sprites go through SetImage, which sizes, re-pivots and
 * scales each image using the scale and y-offset fields stored by the last description passed in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public enum ElementType
{
	Text,
	Mix,
	MixDoubleSprite,
	Sprite
}

public class ChoiceElementDescription
{
	public ElementType Type;
	public string Text;
	public Sprite Sprite0;
	public Sprite Sprite1;
	public float YOffset;
	public float Sprite0Scale = 1;
	public float Sprite1Scale = 1;

	/// <summary>
	/// The layout is picked from which arguments are present. No sprites gives Text, and only
	/// sprite0 gives Mix. Sprite1 with empty or null text gives Sprite, and sprite1 with text gives
	/// MixDoubleSprite. Example: ("Fight", null, icon) is MixDoubleSprite even though sprite0 is
	/// null.
	/// </summary>
	public ChoiceElementDescription(string text, Sprite sprite0 = null, Sprite sprite1 = null)
	{
		if (sprite1 == null)
		{
			if (sprite0 == null)
			{
				Type = ElementType.Text;
			}
			else
			{
				Type = ElementType.Mix;
			}
		}
		else
		{
			if (string.IsNullOrEmpty(text))
			{
				Type = ElementType.Sprite;
			}
			else
			{
				Type = ElementType.MixDoubleSprite;
			}
		}
		Text = text;
		Sprite0 = sprite0;
		Sprite1 = sprite1;
	}
}

public class EventChoiceElement : MonoBehaviour
{
	[Header("Choice: text")]
	[Space(5)]
	public TextMeshProUGUI TextOnly;

	[Header("Choice: text + sprite")]
	[Space(5)]
	public GameObject TextSpriteContent;
	public TextMeshProUGUI TextWithSprite;
	public Image SpriteWithText;

	[Header("Choice: sprite + sprite")]
	[Space(5)]
	public GameObject DoubleSpriteContent;
	public Image SpriteLeft;
	public Image SpriteRight;

	[Header("Choice: text + sprite + sprite")]
	[Space(5)]
	public GameObject TextWithDoubleSpriteContent;
	public TextMeshProUGUI TextWithDoubleSprite;
	public Image SpriteFirst;
	public Image SpriteSecond;

	ChoiceElementDescription m_elementDescription = null;
	float m_yOffset = 0.0f;
	/// <summary>
	/// Keyed by Image component; an entry is written once, the first time that image receives a
	/// sprite, and is never updated afterwards.
	/// </summary>
	Dictionary<Image, Vector2> m_baseAnchoredPos = new Dictionary<Image, Vector2>();

	/// <summary>
	/// Scales used by SetImage for the first and second sprite. They change only through
	/// SetElement(ChoiceElementDescription) and stay in effect for every later call.
	/// </summary>
	float m_scaleSprite0 = 1.0f;
	float m_scaleSprite1 = 1.0f;

	public void SetElement(string text)
	{
		DoubleSpriteContent.SetActive(false);
		TextSpriteContent.SetActive(false);
		TextWithDoubleSpriteContent.SetActive(false);

		TextOnly.gameObject.SetActive(true);
		TranslationBase.SetTextAlreadyTranslated(TextOnly, text);

		m_elementDescription = new ChoiceElementDescription(text);
	}

	public void SetElement(string text, Sprite sprite)
	{
		// A null sprite falls back to the text-only layout.
		if (sprite == null)
		{
			SetElement(text);
		}
		else
		{
			DoubleSpriteContent.SetActive(false);
			TextOnly.gameObject.SetActive(false);
			TextWithDoubleSpriteContent.SetActive(false);

			TextSpriteContent.SetActive(true);
			TranslationBase.SetTextAlreadyTranslated(TextWithSprite, text);
			SetImage(SpriteWithText, sprite, m_scaleSprite0);

			m_elementDescription = new ChoiceElementDescription(text, sprite);
		}
	}

	public void SetElement(string text, Sprite spriteFirst, Sprite spriteSecond)
	{
		// Missing sprites downgrade the layout: with no second sprite, the one-sprite or text-only
		// path is used.
		if (spriteSecond == null)
		{
			if (spriteFirst == null)
			{
				SetElement(text);
			}
			else
			{
				SetElement(text, spriteFirst);
			}
		}
		else
		{
			DoubleSpriteContent.SetActive(false);
			TextOnly.gameObject.SetActive(false);

			TextSpriteContent.SetActive(false);
			TextWithDoubleSpriteContent.SetActive(true);
			TranslationBase.SetTextAlreadyTranslated(TextWithDoubleSprite, text);
			SetImage(SpriteFirst, spriteFirst, m_scaleSprite0);
			SetImage(SpriteSecond, spriteSecond, m_scaleSprite1);

			m_elementDescription = new ChoiceElementDescription(text, spriteFirst, spriteSecond);
		}
	}

	public void SetElement(Sprite spriteLeft, Sprite spriteRight)
	{
		TextSpriteContent.SetActive(false);
		TextOnly.gameObject.SetActive(false);
		TextWithDoubleSpriteContent.SetActive(false);

		DoubleSpriteContent.SetActive(true);
		SetImage(SpriteLeft, spriteLeft, m_scaleSprite0);
		SetImage(SpriteRight, spriteRight, m_scaleSprite1);

		m_elementDescription = new ChoiceElementDescription(string.Empty, spriteLeft, spriteRight);
	}

	public void SetElement(ChoiceElementDescription element)
	{
		// Scales and offset are stored before dispatching because SetImage and SetPivotBySprite
		// read them while filling the layout.
		m_scaleSprite0 = element.Sprite0Scale;
		m_scaleSprite1 = element.Sprite1Scale;
		m_yOffset = element.YOffset;
		if (element.Type == ElementType.Text)
		{
			SetElement(element.Text);
		}
		else if (element.Type == ElementType.Mix)
		{
			SetElement(element.Text, element.Sprite0);
		}
		else if (element.Type == ElementType.MixDoubleSprite)
		{
			SetElement(element.Text, element.Sprite0, element.Sprite1);
		}
		else if (element.Type == ElementType.Sprite)
		{
			SetElement(element.Sprite0, element.Sprite1);
		}
	}

	public ChoiceElementDescription GetElement()
	{
		// With nothing set yet, an empty text-only description is created and kept.
		if (m_elementDescription == null)
		{
			m_elementDescription = new ChoiceElementDescription(string.Empty);
		}
		// The stored instance is returned, not a copy, after its scales are refreshed from the
		// current fields. Descriptions built by the other overloads start at scale 1.
		m_elementDescription.Sprite0Scale = m_scaleSprite0;
		m_elementDescription.Sprite1Scale = m_scaleSprite1;
		return m_elementDescription;
	}

	public void SetTextColor(Color color)
	{
		// All three texts are tinted whichever layout is active, so the colour survives a later
		// layout switch.
		TextOnly.color = color;
		TextWithSprite.color = color;
		TextWithDoubleSprite.color = color;
	}

	void SetImage(Image image, Sprite sprite, float scale)
	{
		image.sprite = sprite;
		// Native size is applied first because SetPivotBySprite reads sizeDelta to turn the sprite
		// pivot into a fraction.
		image.SetNativeSize();
		SetPivotBySprite(image);
		image.rectTransform.localScale = new Vector3(scale, scale, scale);
	}

	/// <summary>
	/// Moves the rect pivot onto the sprite's own pivot, as a fraction of its size. Example: pivot
	/// (32,16) on a 64x32 image gives (0.5,0.5). The offset is applied to the image's first
	/// anchored position, so repeated sets give the same result.
	/// </summary>
	void SetPivotBySprite(Image image)
	{
		Vector2 myAnchoredPos;
		if (!m_baseAnchoredPos.TryGetValue(image, out myAnchoredPos))
		{
			myAnchoredPos = image.rectTransform.anchoredPosition;
			m_baseAnchoredPos[image] = myAnchoredPos;
		}
		myAnchoredPos.y += m_yOffset;
		Vector2 actualSizeNoUnity = image.rectTransform.sizeDelta;
		actualSizeNoUnity = actualSizeNoUnity * image.pixelsPerUnit;
		Vector2 actualSpritePivot = image.sprite.pivot;
		Vector2 newFinalPivot = new Vector2(actualSpritePivot.x / actualSizeNoUnity.x, actualSpritePivot.y / actualSizeNoUnity.y);
		image.rectTransform.pivot = newFinalPivot;
		image.rectTransform.anchoredPosition = myAnchoredPos;
	}

	public Transform GetSpriteNextToText()
	{
		return SpriteWithText.transform;
	}
}
