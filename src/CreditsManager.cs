/*
 * Scrolls credits as lines that are spawned at LimitBottom and reused once they pass LimitTop.
 * Start launches SpawnRoutine, which walks CreditsDescription one category at a time. For each
 * entry it picks the CreditLine.Initialize overload that fits the data, and it waits DelayCategory
 * or DelayLines between spawns. A tap shows a skip arrow for two seconds, and a second tap while
 * the arrow is up destroys the credits object. Otherwise the object destroys itself once the last
 * line passes LimitTop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsManager : MonoBehaviour
{
    public CreditLine LinePrefab;
    public Transform ParentLines;

    public Transform LimitTop;
    public Transform LimitBottom;

    public CanvasGroup SkipArrow;
    /// <summary>
    /// Handle of the running ShowArrow coroutine, null when the arrow is not showing. Update uses
    /// it to run at most one at a time.
    /// </summary>
    private Coroutine m_skipRoutine = null;
    /// <summary>
    /// True for the whole ShowArrow run; a tap while it is true skips the credits.
    /// </summary>
    private bool m_canSkip = false;

    public CreditData[] CreditsDescription;

    public float LineSpeed = 100;
    public float DelayCategory = 3f;
    public float DelayLines = 2;

    private List<CreditLine> m_lines = new List<CreditLine>();

    public void Start()
    {
        Initialize();
    }

    private void Update()
    {
        // The first tap only starts ShowArrow. A tap within the next 2.0 s (0.2 s fade-in plus the
        // 1.8 s wait) destroys the object.
        if (InputsManager.Instance.InputScreen0.OnDown)
        {
            if (m_canSkip)
            {
                if (m_skipRoutine != null)
                {
                    StopCoroutine(m_skipRoutine);
                }

                Destroy(gameObject);
            }
            else
            {
                if (m_skipRoutine == null)
                {
                    m_skipRoutine = StartCoroutine(ShowArrow());
                }
            }
        }
    }

    public IEnumerator ShowArrow()
    {
        m_canSkip = true;

        LeanTween.alphaCanvas(SkipArrow, 1, 0.2f);

        yield return new WaitForSeconds(1.8f);

        LeanTween.alphaCanvas(SkipArrow, 0, 0.2f);

        yield return new WaitForSeconds(0.2f);

        // Reset only after the fade-out has finished, so the skip window lasts 1.8 + 0.2 = 2.0 s.
        m_canSkip = false;
        m_skipRoutine = null;
    }

    public void Initialize()
    {
        StartCoroutine(SpawnRoutine());
    }

    private IEnumerator SpawnRoutine()
    {
        CreditLine ligne = null;

        for (int i = 0; i < CreditsDescription.Length; i++)
        {
            CreditData data = CreditsDescription[i];

            ligne = GetLine();

            // Category lines use the sprite overload only when sprites are present.
            if (data.CategorySprites.Length > 0)
            {
                ligne.Initialize(data.CategoryLabel, data.CategorySprites);
            }
            else
            {
                ligne.Initialize(data.CategoryLabel);
            }

            yield return new WaitForSeconds(DelayCategory);

            CreditData.LineInformation[] datas = data.LinesInformation;

            for (int j = 0; j < datas.Length; j++)
            {
                CreditData.LineInformation l_data = datas[j];

                ligne = GetLine();

                // UseLeader takes priority over Sprites, which are not checked for leader lines.
                if (l_data.UseLeader)
                {
                    ligne.Initialize(l_data.LineLabel, l_data.LeaderID);
                }
                else
                {
                    if (l_data.Sprites.Length > 0)
                    {
                        ligne.Initialize(l_data.LineLabel, l_data.Sprites);
                    }
                    else
                    {
                        ligne.Initialize(l_data.LineLabel);
                    }
                }

                yield return new WaitForSeconds(DelayLines);
            }

            // The extra category pause comes only after a category that had lines, so an empty
            // category waits DelayCategory once.
            if (data.LinesInformation.Length > 0)
            {
                yield return new WaitForSeconds(DelayCategory);
            }
        }

        // Waits for the last spawned line to reach LimitTop before destroying. ligne stays null
        // when CreditsDescription is empty, so at least one entry is required.
        while (ligne.transform.position.y < LimitTop.position.y)
        {
            yield return new WaitForEndOfFrame();
        }

        Destroy(this.gameObject);
    }

    private CreditLine GetLine()
    {
        CreditLine ligne = null;

        // Reuses a line that is already past LimitTop. If several qualify, the last one in list
        // order wins.
        foreach (CreditLine l_cdgLine in m_lines)
        {
            if (l_cdgLine.transform.position.y >= LimitTop.position.y)
            {
                ligne = l_cdgLine;
            }
        }

        // When no line is free, a new one is instantiated, so the pool only grows.
        if (ligne == null)
        {
            ligne = Instantiate(LinePrefab, ParentLines, false);
        }

        if (!m_lines.Contains(ligne))
        {
            m_lines.Add(ligne);
        }

        // Every returned line, new or reused, restarts at LimitBottom with the current LineSpeed.
        ligne.transform.position = LimitBottom.position;
        ligne.LineSpeed = LineSpeed;

        return ligne;
    }
}
