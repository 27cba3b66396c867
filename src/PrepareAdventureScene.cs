/*
 * Shows the adventure preparation screen: the level title, the team's hero classes, a slide-in
 * description panel for each class and the level's achievement goals, over an environment picked
 * from the adventure's first world. Start passes the current adventure to Initialize, which fills
 * every list by position, so Classes, ClassDescriptionUI and the class array must line up index
 * for index. Clicking a class calls ShowClassInformation, which starts ShowInfoRoutine, and
 * m_inAnim blocks further clicks until the slide ends. On tutorial step 3, PlayTutorial runs
 * alongside and waits for ShowClassInformation to set m_clickTutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image pair for one class button: the class portrait and the highlight that shows while its
/// description is open.
/// </summary>
[Serializable]
public class ClassUIButton
{
    public Image Display;
    public Image BackgroundSelected;
}

public class PrepareAdventureScene : MonoBehaviour
{
    public List<ClassDescriptionUI> ClassDescriptionUI;

    public List<AchievementDescriptionUI> AchievementsUI;

    public TextMeshProUGUI AdventureTitle;

    public ClassUIButton[] Classes;

    public  Sprite[] ProgressBarSprites;

    public Sprite ProgressBarFailedSprite;

    public Sprite ProgressBarDoneSprite;

    [Header("Tutorial")]
    [Space]
    public Transform RootCanvas;
    public RectTransform HealerSprite;
    public RectTransform BackgroundClass;
    public Button ReturnButton;
    public Button NextButton;

    private AdventureInformation m_adventureInfo;
    private HeroClass[] m_classes;

    /// <summary>
    /// Index of the description panel that is currently slid in, or -1 when none is shown.
    /// </summary>
    private int m_currentDescriptionIndex;

    /// <summary>
    /// Null until the tutorial reaches its click step, false while it waits for the click on class
    /// 2, and true once ShowClassInformation records that click.
    /// </summary>
    private bool? m_clickTutorial;
    private bool m_inAnim;
    private bool m_isTutorial;

    private const float m_showY = 11f;
    private const float m_hideY = 65.6f;
    public void Start()
    {
        CanvasLoading.Instance.SetBlack();
        CanvasLoading.Instance.UnFade(0.2f);

        BackbtnManager.Instance.RegisterBackAction(ApplyBack);
        Initialize(AdventureManager.Instance.CurrentAdventure);
        SoundsManager.PlayMusic(MusicListManager.Instance.MusicMenu);
    }

    public void Initialize(AdventureInformation infos)
    {
        m_isTutorial = PlayerGameplay.Instance.TutorialStep == 3;
        m_currentDescriptionIndex = -1;
        m_adventureInfo = infos;
        // A seed of -1 takes the classes from the player's own composition; any other seed uses
        // the composition stored with the adventure.
        if(infos.Seed == -1)
        {
            m_classes = PlayerGameplay.Instance.Composition.Classes;
        }
        else
        {
            m_classes = m_adventureInfo.Composition.Classes;
        }
        // Daily challenges share one title key; otherwise the key uses a zero-based level number,
        // so LevelIndex 3 gives "ADV_2_NAME".
        TranslationBase.SetText(AdventureTitle, !infos.DailyChallenge ? "ADV_" + (infos.LevelIndex - 1) + "_NAME": "CLASSIC_DAILY");
        for (int i = 0; i < Classes.Length; i++)
        {
            Classes[i].BackgroundSelected.enabled = false;
        }

        // Assumes m_classes and ClassDescriptionUI hold at least as many entries as Classes.
        for (int i = 0; i < Classes.Length; i++)
        {
            Classes[i].Display.sprite = HeroInformations.Instance.GetDefaultSprite(m_classes[i]);
            ClassDescriptionUI[i].Initialize(HeroInformations.Instance.Heroes[m_classes[i]]);
        }

        var index = 0;
        // Achievement i goes into AchievementsUI slot i, so there must be a UI slot for every
        // achievement of the level.
        foreach (var achievement in infos.Achievements)
        {
            AchievementsUI[index].SetPrepareScene(this);
            AchievementsUI[index].Initialize(achievement, index);
            index++;
        }

        SetBackground();

        if(m_isTutorial)
        {
            StartCoroutine(PlayTutorial());
        }
    }

    public void SetBackground()
    {
        // Each world reads an even entry of ChapterBackground: world 1 reads index 0, world 2
        // reads index 2, world 3 reads index 4. The loaded prefab is instantiated and scaled up
        // five times.
        var env = Resources.Load($"Environments/{AdventureManager.Instance.ChapterBackground[m_adventureInfo.Worlds[0] * 2 - 2]}") as GameObject;
        env = Instantiate(env);
        env.transform.localScale = Vector3.one * 5;
    }

    public IEnumerator PlayTutorial()
    {
        ReturnButton.interactable = false;
        NextButton.interactable = false;
        GraphicsTool.DarkenUI(ReturnButton.gameObject);
        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_TEAM_00"), GuardExpression.Pointing);
        var highlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightWide).GetComponent<Highlight>();
        highlight.transform.SetParent(RootCanvas, false);
        highlight.transform.position = BackgroundClass.position;
        RectTransform rt = highlight.GetComponent<RectTransform>();
        rt.localPosition = rt.localPosition + new Vector3(0, -20, 0);
        yield return TutorialManager.WaitEndOfMessage(1f);

        highlight.Kill();
        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_TEAM_01"), GuardExpression.Pointing, false);
        highlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightSmall).GetComponent<Highlight>();
        highlight.transform.SetParent(RootCanvas, false);
        highlight.transform.position = HealerSprite.position;
        rt = highlight.GetComponent<RectTransform>();
        rt.localPosition = rt.localPosition + new Vector3(-2.7f, 10.5f, 0);

        GameObject goHand = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.TutoHandUI);
        goHand.transform.SetParent(RootCanvas, false);
        goHand.transform.SetAsLastSibling();
        goHand.transform.position = HealerSprite.position + new Vector3(-1, -25, 0);

        // Polls once per frame until both conditions clear: the message has finished, and the
        // player has clicked class 2, which ShowClassInformation signals by setting
        // m_clickTutorial to true.
        m_clickTutorial = false;
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (TutorialManager.IsWaitingMessage() || m_clickTutorial == false);
        Destroy(goHand);
        highlight.Kill();

        TutorialManager.ShowTutoMessage(TranslationBase.Instance.GetTranslationFor("ADV_1_TUTO_TEAM_02"), GuardExpression.Happy);
        highlight = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.HighlightWide).GetComponent<Highlight>();
        highlight.transform.SetParent(RootCanvas, false);
        highlight.transform.position = BackgroundClass.position;
        rt = highlight.GetComponent<RectTransform>();
        rt.localPosition = rt.localPosition + new Vector3(0, -67.5f, 0);
        highlight.GetComponent<RectTransform>().sizeDelta = new Vector2(480, 512);

        yield return TutorialManager.WaitEndOfMessage(0);
        highlight.Kill();
        TutorialManager.HideTutoMessage();
        // Clearing m_isTutorial lets ShowClassInformation accept any class again.
        m_isTutorial = false;
        NextButton.interactable = true;
        yield break;
    }

    public void ShowClassInformation(int index)
    {
        // Clicks during a slide are dropped, so two routines never move panels at the same time.
        if (m_inAnim)
            return;

        if(m_isTutorial)
        {
            // During the tutorial, only class index 2 is accepted, and only once.
            if (index != 2 || m_clickTutorial == true)
                return;
            m_clickTutorial = true;
        }

        for (int i = 0; i < Classes.Length; i++)
        {
            Classes[i].BackgroundSelected.enabled = index == i;
        }

        StartCoroutine(ShowInfoRoutine(index, 0.3f));
    }

    /// <summary>
    /// Hides the open panel first, then slides in the requested one. Clicking the open class acts
    /// as a toggle: with panel 1 open and index 1 clicked, panel 1 slides out, the check below
    /// fails because the index matches, and the current index becomes -1, so nothing is shown.
    /// </summary>
    private IEnumerator ShowInfoRoutine(int index, float animLenght)
    {
        m_inAnim = true;
        // Waits out the hide animation only when a panel was actually open.
        if(HideClassInformation(m_currentDescriptionIndex, animLenght))
        {
            yield return new WaitForSeconds(animLenght);
        }
        if (index >= 0 && index < ClassDescriptionUI.Count && m_currentDescriptionIndex != index)
        {
            ClassDescriptionUI[index].transform.SetAsLastSibling();
            LeanTween.moveY(ClassDescriptionUI[index].GetComponent<RectTransform>(), m_showY, animLenght).setEaseOutCubic();
            m_currentDescriptionIndex = index;
            yield return new WaitForSeconds(animLenght);
        }
        else
        {
            m_currentDescriptionIndex = -1;
        }
        m_inAnim = false;
    }

    /// <summary>
    /// Returns false without animating when no panel is open, which tells ShowInfoRoutine to skip
    /// its wait. Callers pass m_currentDescriptionIndex as index.
    /// </summary>
    public bool HideClassInformation(int index, float animLenght)
    {
        if (m_currentDescriptionIndex < 0 || m_currentDescriptionIndex >= ClassDescriptionUI.Count)
            return false;
        LeanTween.moveY(ClassDescriptionUI[index].GetComponent<RectTransform>(), m_hideY, animLenght).setEaseInSine();
        Classes[index].BackgroundSelected.enabled = false;

        return true;
    }

    public void StartAdventure()
    {
        BackbtnManager.Instance.DePopBackAction();
        GameTools.LoadScene("TeamBuildingLeader");
    }

    public void OnClickBack()
    {
        // Goes through BackbtnManager, where ApplyBack was registered in Start, rather than
        // calling ApplyBack directly.
        BackbtnManager.Instance.OnBack();
    }

    public void ApplyBack()
    {
        // Daily challenges return to TeamBuilding; other adventures, and the case with no
        // adventure set, return to ChooseAdventure.
        if(m_adventureInfo != null && m_adventureInfo.DailyChallenge)
        {
            GameTools.LoadScene("TeamBuilding");
        }
        else
        {
            GameTools.LoadScene("ChooseAdventure");
        }
    }
}
