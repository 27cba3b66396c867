/*
 * Builds a scrollable inventory of item types when the panel starts. It copies the manager's item
 * list, sorts it, drops items flagged NotInArmory, and creates one entry per remaining item,
 * wiring each entry to open a description popup. It scrolls to the first newly unlocked item, then
 * clears that list and shows how many items have been collected out of the total. A back click is
 * handled only once, and the close routine fades the screen, restores interaction and destroys the
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ItemsInventory : MonoBehaviour {
	public GameObject PrefabItemInventoryContent;
	public GameObject PrefabItemInventoryDescription;

	public Transform ParentContent;
	public TextMeshProUGUI TextCount;

	private bool m_closing;

	private void Start() {
		var counter = 0;
		var getCounter = 0;

		var itemTypes = new List<ItemDescription>(ItemsManager.Instance.ItemTypes);
		itemTypes.Sort(new ItemDataSorter());
		itemTypes.RemoveAll(RemoveSpecialItem);

		var unlockID = -1;
		var index = 0;
		foreach (var itemType in itemTypes) {
			// Only the first match in sorted order is kept, and index counts entries in the order
			// they are added under ParentContent, so it serves as a child index.
			if (PlayerGameplay.Instance.NewItemsUNlocked?.Contains(itemType) == true &&
			    unlockID == -1) {
				unlockID = index;
			}

			var getCount = PlayerGameplay.Instance.GetCollectionItemGetCount(itemType);
			// With 3 of 10 listed items collected at least once, the counter text reads "3 / 10".
			if (getCount > 0) {
				getCounter++;
			}

			var itemContent = Instantiate(PrefabItemInventoryContent)
				.GetComponent<ItemInventoryContent>();
			itemContent.transform.SetParent(ParentContent, false);
			itemContent.Initialize(itemType, getCount);
			itemContent.ShowDescription = ShowItemDescription;
			counter++;
			index++;
		}

		if (unlockID >= 0) {
			StartCoroutine(FocusOnItem(unlockID));
		}

		// The list is cleared after the loop, so a later opening will not focus these items again.
		PlayerGameplay.Instance.NewItemsUNlocked?.Clear();

		TranslationBase.SetTextAlreadyTranslated(TextCount, getCounter + " / " + counter);

		CanvasLoading.Instance.UnFade(0.2f);
	}

	private IEnumerator FocusOnItem(int firstUnlockID) {
		// The coroutine waits for the end of the frame, after the new entries exist, before it
		// reads the target child's position.
		yield return new WaitForEndOfFrame();
		Vector3 localOffset = ParentContent.transform.localPosition;
		// The content's y is set to the negated world y of the target entry plus 50.
		localOffset.y = -ParentContent.GetChild(firstUnlockID)
			.position.y + 50f;
		ParentContent.transform.localPosition = localOffset;
	}

	public void ShowItemDescription(ItemDescription data, int getCount) {
		SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");
		
		var itemDescriptionContent = Instantiate(PrefabItemInventoryDescription)
			.GetComponent<ItemInventoryContent>();
		itemDescriptionContent.Initialize(data, getCount);
	}

	public void OnClickBack() {
		// This guard ignores repeated back clicks, and nothing in this class resets it.
		if (m_closing) {
			return;
		}

		m_closing = true;

		BackbtnManager.Instance.OnBack();
	}

	public void ApplyClose() {
		StartCoroutine(CloseRoutine());
	}

	public IEnumerator CloseRoutine() {
		CanvasLoading.Instance.Fade(0.2f);
		// The 0.25 s wait outlasts the 0.2 s fade, so the refresh happens while the screen is
		// covered.
		yield return new WaitForSeconds(0.25f);
		UIManager.Instance.SetInteractable(true);

		MainMenuScene.Instance.RefreshPastille();

		CanvasLoading.Instance.UnFade(0.2f);

		Destroy(gameObject);
	}

	public bool RemoveSpecialItem(ItemDescription item) {
		bool forbitItemPanel = true;
		// The method returns true for NotInArmory items, which makes RemoveAll drop them.
		return (item.NotInArmory == forbitItemPanel);
	}

	private class ItemDataSorter : IComparer<ItemDescription> {
		public int Compare(ItemDescription x, ItemDescription y) {
			// false sorts before true, so non-relics come first and ties are ordered by ID.
			var value = x.IsRelic.CompareTo(y.IsRelic);

			if (value == 0) {
				value = x.ID.CompareTo(y.ID);
			}

			return value;
		}
	}
}
