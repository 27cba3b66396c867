/*
 * Pages through one category's tutorial pages. Each call to Initialize replaces the current page
 * prefab, sets translated title and description keys built from the category ID and page index,
 * and passes both to the prefab's Animator. A category with exactly four pages is shown as two
 * pages, using indexes 0 and 2, so index 1 and 3 are skipped and the counter reads 1/2 or 2/2.
 */
using TMPro;
using System.Linq;
using UnityEngine;

namespace HowToPlay
{
    public class HowToPlayPopupCanvas : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public Transform Display;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI PageCount;

        private GameObject m_currentAnim;

        private CategoryDescription m_category;
        private int m_currentIndex;
        private int num;

        /// <summary>
        /// Keys are built from the category ID and page index; for example, category 2, index 1
        /// gives HTP_CATEGORY_2_NAME_1. The prefab must have an Animator.
        /// </summary>
        public void Initialize(CategoryDescription category, int index = 0)
        {
            // Removes the previous page before creating the next, so only one page prefab is ever
            // under Display.
            if (m_currentAnim != null)
            {
                Destroy(m_currentAnim);
            }
            m_category = category;
            m_currentIndex = index;

            TranslationBase.SetText(Title, string.Format("HTP_CATEGORY_{0}_NAME_{1}", m_category.ID, index));
            TranslationBase.SetText(Description, string.Format("HTP_CATEGORY_{0}_DESC_{1}", m_category.ID, index));

            m_currentAnim = Instantiate(m_category.Infos[index].Prefab, Display);
            m_currentAnim.GetComponent<Animator>().SetInteger("Anim", index);
            m_currentAnim.GetComponent<Animator>().SetInteger("Category", category.ID);

            Debug.Log("多少张=="+ m_category.Infos.Count);
            // Other counts show index+1 of the count; with four pages, index 0 reads 1/2 and any
            // other index reads 2/2.
            if (m_category.Infos.Count!=4)
            {
                TranslationBase.SetText(PageCount, 1+index + " / " + m_category.Infos.Count);
            }
            else
            {
                if (index==0)
                {
                    TranslationBase.SetText(PageCount, index+1 + " / "  + 2);
                }
                else
                {
                    TranslationBase.SetText(PageCount, 2 + " / " + 2);
                }
            }
          
        }

        /// <summary>
        /// With four pages: from 0 it goes to 1 and then skips to 2; from 2 it goes to 3, skips to
        /// 4, and wraps to 0. Other counts simply wrap after the last page.
        /// </summary>
        public void OnClickNextPage()
        {
            m_currentIndex++;
            if (m_category.Infos.Count==4)
            {
                if (m_currentIndex==1)
                {
                    m_currentIndex++;
                }
                else if (m_currentIndex == 3)
                {
                    m_currentIndex++;
                }
            }
            

            if (m_currentIndex >= m_category.Infos.Count)
            {
                m_currentIndex = 0;
            }

            Initialize(m_category, m_currentIndex);
        }

        /// <summary>
        /// With four pages: from 2 it goes to 1 and then skips to 0; from 0 it goes to -1, wraps to
        /// 3, and steps down to 2. Other counts wrap to the last page.
        /// </summary>
        public void OnClickPreviousPage()
        {
            m_currentIndex--;
            if (m_category.Infos.Count == 4)
            {
                if (m_currentIndex==1)
                {
                    m_currentIndex--;
                }
                else if (m_currentIndex == 3)
                {
                    m_currentIndex--;
                }
            }

            if (m_currentIndex < 0)
            {
                m_currentIndex = m_category.Infos.Count - 1;
                if (m_category.Infos.Count == 4)
                {
                    m_currentIndex--;
                }
            }

            Debug.Log("index==" + m_currentIndex);
            Debug.Log("indexmax==" + m_category.Infos.Count);
            Initialize(m_category, m_currentIndex);
        }

        public void Close()
        {
            if (m_currentAnim != null)
            {
                Destroy(m_currentAnim);
            }
            Destroy(gameObject);
        }
    }
}
