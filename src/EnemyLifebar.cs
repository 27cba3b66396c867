/*
 * Shows one enemy's life as a fill bar, with optional name and life text and a difficulty badge.
 * Initialize subscribes UpdateStats to the enemy's OnLifeChange, places the bar by the enemy's
 * cell (0, 1, 2 map to x -32, 0, 32) and picks the badge sprite. When MovingLifeBar is set, Update
 * polls the cell every 0.1 s, tweens toward the new x and deactivates the bar once life reaches
 * zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyLifebar : MonoBehaviour
{
    public Image ImageLifebar;
    public TMP_Text TextName;
    public TMP_Text TextLife;

    public bool MovingLifeBar;

    public Image ImageEnemyDifficulty;
    public Sprite SpriteDifficultyHard;
    public Sprite SpriteDifficultyVeryHard;
    public Sprite SpriteDifficultyNoob;

    private float m_wantedPosition;
    private EnemyView m_enemy;
    private float m_checkPosition;

    public void Initialize(EnemyView enemy)
    {
        this.gameObject.SetActive(true);
        m_enemy = enemy;
        m_enemy.OnLifeChange += UpdateStats;

        UpdateStats();

        GetComponent<CanvasGroup>().alpha = 1.0f;

        if (TextName != null)
        {
            TranslationBase.SetTextAlreadyTranslated(TextName as TextMeshProUGUI , enemy.Informations.Name);
            TextName.color = WorldsDefinitions.Instance.WorldsAvailable[MainGameplay.Instance.GameHistory.CurrentWorld].ColorEnemyText;
        }
        

        // A cell outside 0 to 2 keeps the previous m_wantedPosition.
        if (m_enemy.CurrentCell == 0)
        {
            m_wantedPosition = -32.0f;
        }
        else if (m_enemy.CurrentCell == 1)
        {
            m_wantedPosition = 0.0f;
        }
        else if (m_enemy.CurrentCell == 2)
        {
            m_wantedPosition = 32.0f;
        }
        
        transform.localPosition = new Vector3(m_wantedPosition, transform.localPosition.y, transform.localPosition.z);

        if (ImageEnemyDifficulty != null)
        {
            EnemyDifficulty difficulty = EnemyInformations.Instance.GetDifficulty(enemy.Informations.EnemyType);
            // None hides the badge; an enabled difficulty with no matching branch keeps the
            // previous sprite.
            if (difficulty == EnemyDifficulty.None)
            {
                ImageEnemyDifficulty.enabled = false;
            }
            else
            {
                ImageEnemyDifficulty.enabled = true;

                if (difficulty == EnemyDifficulty.Hard)
                {
                    ImageEnemyDifficulty.sprite = SpriteDifficultyHard;
                }
                else if (difficulty == EnemyDifficulty.VeryHard)
                {
                    ImageEnemyDifficulty.sprite = SpriteDifficultyVeryHard;
                }
                else if (difficulty == EnemyDifficulty.Noob)
                {
                    ImageEnemyDifficulty.sprite = SpriteDifficultyNoob;
                }
            }
        }
    }

    internal void Hide()
    {
        GetComponent<CanvasGroup>().alpha = 0.0f;
    }

    public void UpdateStats()
    {
        // Fill fraction: Life 30 of LifeMax 120 shows a quarter bar; the text shows life truncated
        // to an integer.
        float amount = m_enemy.Life / m_enemy.LifeMax;

        ImageLifebar.fillAmount = amount;

        if (TextLife != null)
        {
            TextLife.text = string.Format("{0}", (int)m_enemy.Life);
        }
    }

    private void Update()
    {
        if (MovingLifeBar == false)
        {
            return;
        }

        // The timer starts at zero, so the first Update checks the cell at once.
        m_checkPosition -= Time.deltaTime;

        if (m_checkPosition < 0.0f)
        {
            m_checkPosition = 0.1f;

            // Unlike Initialize, a cell outside 0 to 2 targets x = 0 here.
            float wantedPosition = 0.0f;

            if (m_enemy.CurrentCell == 0)
            {
                wantedPosition = -32.0f;
            }
            else if (m_enemy.CurrentCell == 1)
            {
                wantedPosition = 0.0f;

            }
            else if (m_enemy.CurrentCell == 2)
            {
                wantedPosition = 32.0f;
            }
            
            // Cell positions are 32 apart, so only a real change of cell passes the 10-unit
            // threshold and starts a 0.4 s tween; otherwise each poll would restart the tween.
            if (Mathf.Abs(wantedPosition - m_wantedPosition) > 10.0f)
            {
                m_wantedPosition = wantedPosition;

                LeanTween.moveLocalX(gameObject, wantedPosition, 0.4f);
            }
        }

        // Reached only when MovingLifeBar is set; otherwise the early return skips this hide.
        if (m_enemy.Life <= 0.0f)
        {
            gameObject.SetActive(false);
        }
    }
}
