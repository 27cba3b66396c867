/// <summary>
/// Classe de gestion des possibiltées des IA.
/// </summary>
public class AIManager
{
    private static AIManager s_instance;
    /// <summary>
    /// Holds one flag per cell, three in all, and every flag is true after construction and after
    /// Clean. Any index outside 0 to 2 throws IndexOutOfRangeException.
    /// </summary>
    private bool[] m_isCellFree;

    public AIManager()
    {
        m_isCellFree = new bool[3];
        for (int index = 0; index < m_isCellFree.Length; index++)
        {
            m_isCellFree[index] = true;
        }
    }

    public static AIManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // The instance is created on first access, so every caller shares the same flags.
                s_instance = new AIManager();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Reinitialize value for each turn.
    /// </summary>
    public void Clean()
    {
        for (int index = 0; index < m_isCellFree.Length; index++)
        {
            m_isCellFree[index] = true;
        }
    }

    public void LockCell(int index)
    {
        // A locked cell stays locked until UnLockCell or the next Clean.
        m_isCellFree[index] = false;
    }

    public bool IsCellFree(int index)
    {
        return m_isCellFree[index];
    }

    internal void UnLockCell(int index)
    {
        m_isCellFree[index] = true;
    }
}
