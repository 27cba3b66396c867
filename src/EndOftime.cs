/*
 * Runs the overtime sequence. A banner slides in while the fight is frozen, then board cells are
 * marked and hit by cannon bullets at a rising rate, and finally every player group takes huge
 * area damage. StartEndOfTime must run as a coroutine and starts OverTimeAnimation itself through
 * MainGameplay. m_offset is read once at the start and is shared by CreateTarget and CreateBullet,
 * so markers and bullets line up on the same shifted positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndOftime
{
    private Vector3 m_offset;

    /// <summary>
    /// This uses real-time waits and tweens that ignore time scale because PauseFight may hold
    /// Time.timeScale at 0. The banner travels x 120 → 0 in 1.2 s, holds, then goes 0 → -120, so
    /// the banner takes 4.2 real seconds in all.
    /// </summary>
    public System.Collections.IEnumerator OverTimeAnimation()
    {
        GameObject l_introObject;

        MainGameplayUI.Instance.SetIsMenu(true);
        PauseFight();

        l_introObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasOverTime).transform.GetChild(0).gameObject;
        l_introObject.transform.localPosition = new Vector3(120f, 0, 0);
        LeanTween.moveLocalX(l_introObject, 0, 1.2f).setEaseOutSine().setIgnoreTimeScale(true);
        yield return new WaitForSecondsRealtime(3f);
        LeanTween.moveLocalX(l_introObject, -120f, 1.2f).setEaseInSine().setIgnoreTimeScale(true);
        yield return new WaitForSecondsRealtime(1.2f);
        Object.Destroy(l_introObject);
        MainGameplayUI.Instance.SetIsMenu(false);

        ResumeFight();
    }
    #region attack_time

    /// <summary>
    /// Starts the overtime barrage; run as a coroutine.
    /// </summary>
    public System.Collections.IEnumerator StartEndOfTime()
    {
        float[] l_times = { 2f, 1f, 0.5f };
        int[] l_attackDivision = { 5, 10, 30 };

        SoundsManager.PlaySound("event:/SFX/UI/SFX_UI_HurryUp_01");
        m_offset = MainGameplay.Instance.Datas.GetTargetOffset();

        MainGameplay.Instance.StartCoroutine(OverTimeAnimation());
        // WaitForSeconds counts scaled time, so while PauseFight holds timeScale at 0 this wait
        // does not advance; the barrage starts 4.2 scaled seconds after ResumeFight.
        yield return new WaitForSeconds(4.2f);

        // target aleatoires
        for (int index = 0; index < 3; index++)
        {
            for (int i = 0; i < l_attackDivision[index]; i++)
            {
                // The integer overload excludes the maximum, so this picks cells 0 to 8; the board
                // must have at least nine cases.
                int l_target = Random.Range(0, 9);

                Vector3 l_position = GetPositionInBoard(l_target);
                
                CreateTarget(l_position);
                MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(l_target)));
                yield return new WaitForSeconds(l_times[index]);
            }
        }

        yield return new WaitForSeconds(1);
        // Sweeps run backward at 1 s, then forward at 0.5, 0.25 and 0.1 s.
        for (int i = 0; i < 9; i++)
        {

            Vector3 l_position = GetPositionInBoard(8-i);

            CreateTarget(l_position);
            MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(8-i)));
            yield return new WaitForSeconds(1);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 9; i++)
        {

            Vector3 l_position = GetPositionInBoard(i);

            CreateTarget(l_position);
            MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(i)));
            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 9; i++)
        {

            Vector3 l_position = GetPositionInBoard(i);

            CreateTarget(l_position);
            MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(i)));
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 9; i++)
        {

            Vector3 l_position = GetPositionInBoard(i);

            CreateTarget(l_position);
            MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(i)));
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(5f);

        // After a 5 s pause, all nine cells are marked at once; one second later the final blow
        // lands.
        for (int i = 0; i < 9; i++)
        {

            Vector3 l_position = GetPositionInBoard(i);

            CreateTarget(l_position);
            MainGameplay.Instance.StartCoroutine(OnBulletDown(GetCaseByIndex(i)));
        }

        yield return new WaitForSeconds(1f);

        foreach (var unit in MainGameplay.Instance.PlayerGroups)
        {
            unit.AreaDamage(100000, true, true);
        }
    }

    /// <summary>
    /// The one-second delay matches the marker's one-second lifetime, so each bullet is spawned as
    /// its marker disappears.
    /// </summary>
    private System.Collections.IEnumerator OnBulletDown(BoardCase boardCase)
    {
        yield return new WaitForSeconds(1f);

        CreateBullet(boardCase);
    }

    private void CreateTarget(Vector3 position)
    {
        SoundsManager.PlaySound("event:/SFX/Enemy/mob_gen/SFX_mob_gen_Enemy_attack_lockOn_01");

        GameObject l_gameObject = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, ResourcesFight.KingTarget);
        l_gameObject.transform.position = position + m_offset;
        Object.Destroy(l_gameObject, 1f);
    }

    private void CreateBullet(BoardCase boardCase)
    {
        BulletAreaCase l_movable = ResourcesManager.Instance.Instantiate<BulletAreaCase>(ResourcesCollection.Fight, ResourcesFight.CannonBullet);
        l_movable.Damage = 1000;
        l_movable.SetDestination(boardCase);
        // The bullet starts 5 units above the offset cell and deals 1000 forced damage on landing.
        l_movable.transform.position = boardCase.transform.position + m_offset + new Vector3(0, 5, 0);
        l_movable.TargetPostionOffset = m_offset;
        l_movable.ForceDamage = true;
    }

    private Vector3 GetPositionInBoard(int index)
    {
        return MainGameplay.Instance.Board.Cases[index].transform.position;
    }

    private BoardCase GetCaseByIndex(int index)
    {
        return MainGameplay.Instance.Board.Cases[index];
    }

    #endregion
    
    #region PauseFight
    /// <summary>
    /// Freezing happens only during a fight. Mana regen is blocked, the first enemy is unstunned
    /// and its AI is paused, it is made unattackable, and time is stopped.
    /// </summary>
    private void PauseFight()
    {
        if (MainGameplay.Instance.IsInFight)
        {
            foreach (var group in MainGameplay.Instance.PlayerGroups)
            {
                group.BlockRegenMana = true;
            }

            if (MainGameplay.Instance.Enemies.Count > 0)
            {
                MainGameplay.Instance.Enemies[0].UnStun();
                MainGameplay.Instance.Enemies[0].PauseAI();
                MainGameplay.Instance.Enemies[0].Attackable = false;
            }
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Mana regen is unblocked and time scale is reset unconditionally, but the enemy is restored
    /// only if a fight with enemies is still running.
    /// </summary>
    private void ResumeFight()
    {
        foreach (var group in MainGameplay.Instance.PlayerGroups)
        {
            group.BlockRegenMana = false;
        }

        if (MainGameplay.Instance.IsInFight && MainGameplay.Instance.Enemies.Count > 0)
        {
            MainGameplay.Instance.Enemies[0].UnPauseAI();
            MainGameplay.Instance.Enemies[0].Attackable = true;
        }
        
        Time.timeScale = 1;
    }
    #endregion
}
