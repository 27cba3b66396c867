/*
 * Fills one achievement card with its description, progress bar sprite, progress text and gem
 * reward, and shows a star when the achievement is complete. When OnAwake is set, OnEnable finds
 * the achievement at position Index in the current adventure and initializes itself, reading
 * temporary progress. Otherwise a caller runs Initialize directly, and outside gameplay it must
 * call SetPrepareScene first, because the sprite properties fall back to that scene. A JustDone
 * completion only sets m_onCompleteAnim, so the star and the white flash appear later, when
 * StartAnimCrown and StartAnimWhite are called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementDescriptionUI : MonoBehaviour
{
    public TextMeshProUGUI Description;
    public GameObject StarFilled;
    public Image ProgressBar;
    public TextMeshProUGUI ProgressText;
    public TextMeshProUGUI Reward;
    public bool OnAwake;
    public int Index;
    public CanvasGroup CanvasGroupWhite;
    public CanvasGroup CanvasGroupPanel;
    public Image Background;
    public Sprite CompletedBackground;

    // True si l'animation de complétion du succès est en cours et donc le succès vient juste d'être complété
    private bool m_onCompleteAnim;

    // Le scene preparant l'aventure si on est dans ce scene
    private PrepareAdventureScene m_prepareAdventureScene;

    public bool JustComplete { get { return m_onCompleteAnim; } }

    /// <summary>
    /// Gameplay data takes priority over the prepare scene, and the result is null when neither
    /// exists; Initialize indexes this array in its non-complete branches, so one source must be
    /// present by then.
    /// </summary>
    public Sprite[] ProgressBarSprites {
        get 
        {
            if (MainGameplay.Instance != null)
                return MainGameplay.Instance.Datas.ProgressBarSprites;

            if (m_prepareAdventureScene != null)
                return m_prepareAdventureScene.ProgressBarSprites;

            return null;
        }
    }

    /// <summary>
    /// Uses the same lookup order as ProgressBarSprites.
    /// </summary>
    public Sprite ProgressBarFailedSprite {
        get
        {
            if (MainGameplay.Instance != null)
                return MainGameplay.Instance.Datas.ProgressBarFailedSprite;

            if (m_prepareAdventureScene != null)
                return m_prepareAdventureScene.ProgressBarFailedSprite;

            return null;
        }
    }

    public Sprite ProgressBarDoneSprite {
        get
        {
            if (MainGameplay.Instance != null)
                return MainGameplay.Instance.Datas.ProgressBarDoneSprite;

            if (m_prepareAdventureScene != null)
                return m_prepareAdventureScene.ProgressBarDoneSprite;

            return null;
        }
    }

    private void OnEnable()
    {
        if (!OnAwake)
            return;

        int loopIndex = 0;
        // Without a current adventure there is no achievement to show, so the card hides itself.
        if (AdventureManager.Instance == null || AdventureManager.Instance.CurrentAdventure == null) {
            gameObject.SetActive(false);
            return;
        }

        // Achievements is only enumerated, so the item at position Index is found by counting; if
        // Index is past the end, the card is left uninitialized.
        foreach (var item in AdventureManager.Instance.CurrentAdventure.Achievements)
        {
            if (loopIndex == Index)
            {
                Initialize(item, Index);

                break;
            }

            loopIndex += 1;
        }
    }

    /// <summary>
    /// index is the achievement's position, used for every AchievementsManager completion lookup,
    /// while achievement supplies the description, the Value target and the reward.
    /// </summary>
    public void Initialize(AchievementInstance achievement, int index)
    {
        bool completed = false;
        bool failed = false;

        // Reset
        StarFilled.SetActive(false);

        // Completé
        if (AchievementsManager.Instance.GetAchievementCompletion(index) == AchievementCompletion.Done ||
            AchievementsManager.Instance.GetAchievementCompletion(index) == AchievementCompletion.JustDone)
        {
            completed = true;

            // Non-OnAwake cards swap the background for both Done and JustDone, while OnAwake
            // cards swap it only for Done (below), so a just-completed OnAwake card keeps its
            // normal background.
            if (!OnAwake && Background != null && CompletedBackground != null) {
                Background.sprite = CompletedBackground;
            }

            // Pass par l'animation
            if (AchievementsManager.Instance.GetAchievementCompletion(index) == AchievementCompletion.JustDone)
            {
                // The star stays hidden here; StartAnimCrown reveals it.
                m_onCompleteAnim = true;
            }
            // Affichage directement le succès completé
            else 
            {
                StarFilled.SetActive(true);

                if (OnAwake) {
                    Background.sprite = CompletedBackground;
                }
            }
        }
        // Sinon si il y a un test d'échec
        else if (MainGameplay.Instance != null && AchievementsManager.Instance.GetAchievementCompletion(index) == AchievementCompletion.Fail)
        {
            // Failure is recognized only while MainGameplay.Instance exists; outside gameplay a
            // failed achievement shows as pending or as a count.
            failed = true;
        }

        SetDescriptionText(achievement);

        // Text progression
        if (completed)
        {
            ProgressBar.sprite = ProgressBarDoneSprite;
            TranslationBase.SetText(ProgressText, "ACV_COMPLETE");
        }
        else if (achievement.Value == 0)
        {
            // A Value of 0 means there is no count to show, so only a failed or pending label is
            // displayed.
            if (failed)
            {
                TranslationBase.SetText(ProgressText, "ACV_FAILED");
                ProgressBar.sprite = ProgressBarFailedSprite;
            }
            else
            {
                ProgressBar.sprite = ProgressBarSprites[0];
                TranslationBase.SetText(ProgressText, "ACV_PENDING");
            }
        }
        else
        {
            int val = 0;

            // OnAwake cards read the temporary progress, other cards read the tracked progress.
            if (OnAwake)
            {
                val = AchievementsManager.Instance.ProgressTracker.GetAchievementTemporaryProgress(achievement.Type);
            }
            else
            {
                val = AchievementsManager.Instance.ProgressTracker.GetAchievementProgress(achievement.Type);
            }

            TranslationBase.SetTextAlreadyTranslated(ProgressText, val + " / " + achievement.Value);

            float ratio = 0f;

            // Gestion du ratio de la barre
            ratio = (float)val * ProgressBarSprites.Length / achievement.Value;

            // val is cast to float before the division, so integer truncation cannot zero the
            // ratio: with 5 sprites and Value 10, val 4 gives 4*5/10 = 2.0, which is sprite 2.
            // Clamping to Length - 2 (here 3) reserves the last sprite for a reached target, so
            // val 10 gives 5.0, which is clamped to 3.
            ratio = Mathf.Clamp(ratio, 0, ProgressBarSprites.Length - 2);
            // Si ce n'est pas non plus plus que le résultat peut etre, on affiche un échec.
            if (achievement.LessThanValue)
            {
                // For a stay-under goal, being at or under Value counts as on track and the bar is
                // mirrored; ratio is not used in this branch.
                if (val <= achievement.Value)
                {
                    ProgressBar.transform.localScale = new Vector3(-1, 1, 1);
                    ProgressBar.sprite = ProgressBarSprites[0];

                } 
                else 
                { 
                    // Restores the unmirrored scale that an earlier call may have set.
                    ProgressBar.transform.localScale = new Vector3(1, 1, 1);
                    ProgressBar.sprite = ProgressBarFailedSprite; 
                }
            }
            else
            {
                if (val >= achievement.Value)
                {
                    // A reached target selects the last sprite, which the clamp otherwise never
                    // allows.
                    ratio = ProgressBarSprites.Length - 1;
                }

                // The cast truncates, so a ratio of 2.9 shows sprite 2.
                ProgressBar.sprite = ProgressBarSprites[(int)ratio];
            }
        }

        TranslationBase.SetText(Reward, achievement.Reward + " Gems");
    }

    /// <summary>
    /// Démarrer l'animation de complétion de succès
    /// </summary>
    public void StartAnimCrown()
    {
        // Only a card whose Initialize saw JustDone animates; for every other card the call does
        // nothing.
        if (!m_onCompleteAnim)
            return;

        StartCoroutine(AnimCrownRoutine());
    }

    /// <summary>
    /// Démarrer l'animation de couleur blanche de complétion de succès
    /// </summary>
    public void StartAnimWhite()
    {
        if (!m_onCompleteAnim)
            return;

        StartCoroutine(ShakeToWhite());
    }

    /// <summary>
    /// Animation de l'étoile
    /// </summary>
    /// <returns></returns>
    private IEnumerator AnimCrownRoutine()
    {
        StarFilled.SetActive(true);

        // The star starts at 2.5x scale and fully transparent, then tweens to full opacity and
        // normal size over 0.2s; the shake starts halfway through, after 0.1s.
        StarFilled.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
        StarFilled.GetComponent<CanvasGroup>().alpha = 0f;

        LeanTween.alphaCanvas(StarFilled.GetComponent <CanvasGroup>(), 1f, 0.2f).setEaseOutCubic();
        LeanTween.scale(StarFilled.gameObject, Vector3.one, 0.2f).setEaseOutCubic();

        yield return new WaitForSeconds(0.1f);

        // MainGameplayUI.Instance and its game-over canvas must exist when this runs.
        BaseGameEvent.ShakeItemSmall(MainGameplayUI.Instance.CanvasGameOver.Root.transform, this);
    }

    /// <summary>
    /// Animation de la barre de progression
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShakeToWhite()
    {
        // The card shakes, the white overlay fades in over 0.3s, and then the card grows to 1.5x
        // in 0.1s and shrinks to zero in 0.2s. The final 0.15s wait is shorter than the shrink, so
        // a caller yielding on this coroutine resumes before the card has vanished.
        BaseGameEvent.ShakeItemBig(this.transform, this);

        LeanTween.alphaCanvas(CanvasGroupWhite, 1f, 0.3f).setEaseInSine();

        yield return new WaitForSeconds(0.3f);

        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setEaseOutSine();

        yield return new WaitForSeconds(0.1f);

        LeanTween.scale(gameObject, Vector3.zero, 0.2f).setEaseInSine();

        yield return new WaitForSeconds(0.15f);
    }

    public void FadeOut(float time)
    {
        // Only CanvasGroupPanel is faded; the white overlay and the active state are left
        // unchanged.
        LeanTween.alphaCanvas(CanvasGroupPanel, 0f, time).setEaseInSine();
    }

    /// <summary>
    /// Set la description de l'achievement par rapport à la langue séléctionnée.
    /// </summary>
    /// <param name="achievement"></param>
    public void SetDescriptionText(AchievementInstance achievement)
    {
        AchievementDescription desc = AchievementsManager.Instance.GetAchievement(achievement.Type);

        // The translated template has "/value" replaced by the target count and "/class" replaced
        // by the class name; the result is then applied with SetTextAlreadyTranslated so that it
        // is not translated a second time.
        Description.text = TranslationBase.Instance.GetTranslationFor(desc.Text);

        if (Description.text.Contains("/value"))
        {
            Description.text = Description.text.Replace("/value", achievement.Value.ToString());
        }

        if (Description.text.Contains("/class"))
        {
            Description.text = Description.text.Replace("/class", HeroesTranslation.GetClassName(achievement.Class));
        }

        TranslationBase.SetTextAlreadyTranslated(Description, Description.text);
    }

    /// <summary>
    /// L'initialiser depuis le PrepareAdventureScene
    /// </summary>
    /// <param name="scene"></param>
    public void SetPrepareScene(PrepareAdventureScene scene) {
        // When MainGameplay.Instance is null, this must be set before Initialize so that the
        // progress bar sprites can be found.
        m_prepareAdventureScene = scene;
    }
}
