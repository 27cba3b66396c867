/*
 * Shows the how-to-play menu: it sets a title and one label per category, and clicking a category
 * opens a popup with that category's pages. The categories and their page prefabs are serialized
 * data set in the inspector.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HowToPlay
{
    public class HowToPlayMenuCanvas : MonoBehaviour
    {
        public TextMeshProUGUI CanvasTitle;

        public GameObject CategoryPopup;

        public List<TextMeshProUGUI> TextCategories;

        public List<CategoryDescription> Categories;

        public void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Labels are keyed by list position, not by category ID; TextCategories needs at least as
        /// many entries as Categories.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("测测1");
            TranslationBase.SetText(CanvasTitle, "HTP_CANVAS_TITLE");

            for (int i = 0; i < Categories.Count; i++)
            {
                TranslationBase.SetText(TextCategories[i], string.Format("HTP_CATEGORY_TITLE_{0}", i));
            }
        }

        /// <summary>
        /// The id is matched against CategoryDescription.ID, not the list position.
        /// </summary>
        public void OnClickCategory(int id)
        {
            Debug.Log("测测2");
            SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");

            Instantiate(CategoryPopup)
                .GetComponent<HowToPlayPopupCanvas>()
                .Initialize(GetCategoryByID(id));
        }

        /// <summary>
        /// Linear search that returns the first category with the ID, or null if none matches.
        /// </summary>
        protected CategoryDescription GetCategoryByID(int id)
        {
            foreach (CategoryDescription category in Categories)
            {
                if (category.ID == id)
                {
                    return category;
                }
            }

            return null;
        }

        /// <summary>
        /// Closes the menu by destroying it; any popups it opened are separate objects.
        /// </summary>
        public void OnClickBack()
        {
            Destroy(gameObject);
        }
    }

    [System.Serializable]
    public class CategoryDescription
    {
        public string CategoryTitle;

        public int ID;

        public List<CategoryPanelInformation> Infos;
    }

    [System.Serializable]
    public class CategoryPanelInformation
    {
        public string Title;
        public GameObject Prefab;
    }
}
