/*
 * One clickable class slot in the test selection screen. Initialize stores the class and callback,
 * resets the slot to the unselected sprite and shows the class's default portrait. OnClick passes
 * the class and this slot to the owner, which decides whether to call Select or DeSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestClassSelect : MonoBehaviour
{
    public Image Background;
    public Image ClassSprite;
    public Sprite SpriteNotSelected;
    public Sprite SpriteSelected;
    
    private HeroClass m_class;
    private Action<HeroClass, TestClassSelect> m_actionOnClick;

    public void Initialize(Action<HeroClass, TestClassSelect> onClick, HeroClass heroClass)
    {
        m_class = heroClass;
        m_actionOnClick = onClick;
        DeSelect();

        ClassSprite.sprite = HeroInformations.Instance.GetDefaultSprite(heroClass);
    }
    
    /// <summary>
    /// Counts unlocked leaders whose class matches this slot's class; the result is 0 when there
    /// are none.
    /// </summary>
    internal int GetClassCount()
    {
        int count = 0;
        
        foreach (LeaderInstance leader in PlayerGameplay.Instance.LeadersUnlocked)
        {
            if (leader.HeroClass == m_class)
            {
                count++;
            }
        }
        
        return count;
    }

    public void OnClick()
    {
        // Clicks before Initialize do nothing.
        if (m_actionOnClick != null)
        {
            m_actionOnClick.Invoke(m_class, this);
        }
    }

    public void Select()
    {
        Background.sprite = SpriteSelected;
    }
    
    public void DeSelect()
    {
        Background.sprite = SpriteNotSelected;
    }
}
