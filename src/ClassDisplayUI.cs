/*
 * Shows one hero class as a button tile. Initialize spawns a PastilleBtnIndicator under the tile
 * and stores the class and click callback. It then shows the class sprite and how many unlocked
 * leaders have this class, out of six. A click plays a sound, passes the class to the callback,
 * removes the class from the player's NewLeader collection and refreshes the pastille with false.
 */
using TMPro;
using UnityEngine;
using System;
using UnityEngine.UI;

public class ClassDisplayUI : MonoBehaviour
{
    public Image ClassSprite;
    public TextMeshProUGUI CountText;

    [Header("Pastille")]
    public PastilleBtnIndicator PastillePrefab;
    public PastilleType HeroPastilleType;

    PastilleBtnIndicator m_pastille;

    HeroClass m_class;
    Action<HeroClass> m_actionOnClick;

    public void Initialize(Action<HeroClass> onClick, HeroClass heroClass)
    {
        m_pastille = Instantiate(PastillePrefab, transform);
        m_pastille.PastilleType = HeroPastilleType;
        m_pastille.Refresh(true);

        m_pastille.transform.localPosition = new Vector3(-1.5f, m_pastille.transform.localPosition.y - 0.5f);

        m_class = heroClass;
        m_actionOnClick = onClick;
        // The count is read once here, so leaders unlocked later show up only after Initialize
        // runs again; m_class must already be set, which is why this comes after the assignment
        // above.
        TranslationBase.SetTextAlreadyTranslated(CountText, GetClassCount() + " /6");
        ClassSprite.sprite = HeroInformations.Instance.GetDefaultSprite(heroClass);
    }

    internal int GetClassCount()
    {
        int result = 0;
        foreach (LeaderInstance leaderInstance in PlayerGameplay.Instance.LeadersUnlocked)
        {
            if (leaderInstance.HeroClass == m_class)
            {
                result++;
            }
        }
        return result;
    }

    public void OnClick()
    {
        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_Button_clickOn_01");
        if (m_actionOnClick != null)
        {
            m_actionOnClick(m_class);
        }

        if (PlayerGameplay.Instance.NewLeader != null)
            PlayerGameplay.Instance.NewLeader.Remove(m_class);

        m_pastille.Refresh(false);
    }
}
