/*
 * Fills one run-effect entry with translated name and description texts and a colored gem
 * modifier. A click toggles the effect in the linked CanvasRunEffectSelection, so SetLinkedScene
 * must run before any click.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunEffectDescriptionUI : MonoBehaviour {
	public GameObject Selected;
	public TextMeshProUGUI TextName;
	public TextMeshProUGUI[] TextDesc;
	public TextMeshProUGUI TextGems;
	public Button Button;
	public GameObject Selection;
	public GameObject NoSelectionVisual;

	private bool m_selected;
	
	private CanvasRunEffectSelection m_runEffectSelectionCanvas;
	
	private RunEffectDescription m_runEffectDescription;
	public RunEffectDescription Description { get { return m_runEffectDescription; } }

	public void Initialize(RunEffectDescription description) {
		if (TextName != null) {
			TranslationBase.SetText(TextName, description.NameKey, string.Empty);
		}
		
		for (int i = 0; i < TextDesc.Length; i++) {
			TranslationBase.SetText(TextDesc[i], description.DescKey, string.Empty);
		}

		// A modifier of 1.25 shows "+25%" in the good color, 0.8 shows "x80%" in the bad color,
		// and exactly 1 shows "+0%".
		if (description.GemModifier >= 1) {
			TranslationBase.SetTextAlreadyTranslated(TextGems, "+" + ((description.GemModifier - 1) * 100) + "%");
			TextGems.color = CanvasGameOver.ColorGoodModifier;
		} else {
			TranslationBase.SetTextAlreadyTranslated(TextGems,  "x" + (description.GemModifier * 100) + "%");
			TextGems.color = CanvasGameOver.ColorBadModifier;
		}

		m_runEffectDescription = description;
	}

	public void SetInteractable(bool state) {
		Button.interactable = state;
		// Disabling hides the selection and shows the no-selection visual, and enabling does not
		// restore them.
		if (!state) {
			Selection.SetActive(false);
			NoSelectionVisual.SetActive(true);
		}
	}

	public void SetLinkedScene(CanvasRunEffectSelection scene) {
		m_runEffectSelectionCanvas = scene;
	}
	
	public void OnClick() {
		if (m_selected) {
			Deselect();
		} else {
			Select();
		}
		
		// m_selected flips only here, so calling Select or Deselect directly leaves it out of step
		// with the canvas.
		m_selected = !m_selected;
	}

	public void Select() {
		// The canvas identifies the effect by its Type cast to int.
		m_runEffectSelectionCanvas.AddRunEffect((int)m_runEffectDescription.Type);
		Selected.SetActive(true);
	}

	public void Deselect() {
		m_runEffectSelectionCanvas.RemoveRunEffect((int)m_runEffectDescription.Type);
		Selected.SetActive(false);
	}
}
