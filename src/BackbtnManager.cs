using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton kept across scene loads; a later copy destroys itself in Awake, so only the first
/// instance ever handles the back key.
/// </summary>
public class BackbtnManager : MonoBehaviour
{
    public static BackbtnManager Instance = null;

    /// <summary>
    /// Pile containing all popups that can be closed with the back button.
    /// A popup can be closed either by the return button of its own ui or by calling the OnBack of the back manager
    /// </summary>
    private List<Action> m_backPile;
    /// <summary>
    /// Reading this property creates the pile if it is still null, so it never throws before the
    /// first registration.
    /// </summary>
    public bool IsBackEmpty
    {
        get
        {
            if(m_backPile == null)
            {
                m_backPile = new List<Action>();
            }

            return m_backPile.Count == 0;
        }
    }

    public void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);

            return;
        }

        DontDestroyOnLoad(gameObject);

        Instance = this;
    }

    /// <summary>
    /// Escape maps to the device back button; polling in LateUpdate lets popups opened this frame
    /// register first.
    /// </summary>
    private void LateUpdate()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    public void OnBack()
    {
        OnBackRequest();
    }

    /// <summary>
    /// Runs the newest action, then removes it. An action that pops the pile itself would shift
    /// which entry gets removed.
    /// </summary>
    public void OnBackRequest()
    {
        if (m_backPile != null && m_backPile.Count > 0)
        {
            m_backPile[m_backPile.Count - 1]();
            m_backPile.RemoveAt(m_backPile.Count - 1);
        }
    }

    // Add or remove actions in the pile
    public void RegisterBackAction(Action backAction)
    {
        if (m_backPile == null)
        {
            m_backPile = new List<Action>();
        }

        m_backPile.Add(backAction);
    }

    public void DePopBackAction()
    {
        if (m_backPile != null && m_backPile.Count > 0)
        {
            m_backPile.RemoveAt(m_backPile.Count - 1);
        }
    }

    /// <summary>
    /// Removes only the first matching delegate; an action never registered is ignored.
    /// </summary>
    public void DePopSpecificAction(Action backAction)
    {
        if (m_backPile != null && m_backPile.Count > 0 && m_backPile.Contains(backAction))
        {
            m_backPile.Remove(backAction);
        }
    }
}
