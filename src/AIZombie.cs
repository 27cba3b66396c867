/*
 * Drives an enemy made of a group of zombie sprites that share one life pool.
 * BackstageInitialisation spawns a random number of zombies into shuffled slots, and BeforeStart
 * splits LifeMax into equal shares. Each AttackCase first calls CheckDeath, which kills one zombie
 * once life has dropped past the next share. An attack picks a zombie that still has its head and
 * launches that head as a bullet. The zombie stays headless until the bullet's OnDestroy callback
 * reaches OnHeadReturn, while DeathRoutine kills every remaining zombie and fades any heads still
 * present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIZombie : BaseAI
{
    public AIAttackDefinition Attack;

    public float DelayLaunch = 0.2f;

    public float DelayHeadDamage = 0.5f;

    public int MinZombieCount = 4;

    public int MaxZombieCount = 8;

    public int MaxZombiePositions = 10;

    /// <summary>
    /// Life each zombie stands for; set in BeforeStart.
    /// </summary>
    private int m_lifeValuePerZombie;

    /// <summary>
    /// Life value at or below which CheckDeath kills the next zombie; lowered by one share after
    /// each kill.
    /// </summary>
    private int m_nextLifeTreshold;

    private int m_zombieCount;

    private List<ActorViewStandAlone> m_zombies = new List<ActorViewStandAlone>();

    /// <summary>
    /// Indexes into m_zombies: GetNewIndex never picks an index in m_killedIndexes, and skips one
    /// in m_headLessIndexes when a zombie with a head is wanted.
    /// </summary>
    private List<int> m_killedIndexes = new List<int>();

    private List<int> m_headLessIndexes = new List<int>();

    /// <summary>
    /// Every head made by CreateHead, kept so DeathRoutine can fade those still present.
    /// </summary>
    private List<BulletHead> m_heads = new List<BulletHead>();

    /// <summary>
    /// Reads settings by position from AIParams: slot 0 supplies both the attack definition and
    /// DelayLaunch, slot 1 the action list and DelayHeadDamage, slots 2 to 4 the integer counts, so
    /// the list must hold at least five entries.
    /// </summary>
    public AIZombie(EnemyView enemy)
       : base(enemy)
    {
        List<FieldData> aIParams = enemy.Informations.AIParams;
        this.Attack = aIParams[0].AttackDefinition;
        this.ListActions = aIParams[1].ListSequenceActions;
        this.DelayLaunch = aIParams[0].FloatValue;
        this.DelayHeadDamage = aIParams[1].FloatValue;
        this.MinZombieCount = aIParams[2].IntValue;
        this.MaxZombieCount = aIParams[3].IntValue;
        this.MaxZombiePositions = aIParams[4].IntValue;
    }

    public override void BackstageInitialisation()
    {
        this.m_enemy.SpriteRenderer.sprite = null;
        Transform zombieVisual = this.m_enemy.transform.Find("VisualZombie(Clone)");
        GameObject zombieTemplate = zombieVisual.Find("ZombieTemplate").gameObject;
        List<Transform> slots = new List<Transform>();
        // Takes the first MaxZombiePositions children as slots, so the visual needs at least that
        // many children; shuffling them places the zombies randomly.
        for (int i = 0; i < this.MaxZombiePositions; i++)
        {
            slots.Add(zombieVisual.GetChild(i));
        }
        this.Shuffle<Transform>(slots);
        // Random.Range with ints excludes its upper bound, so the +1 makes MaxZombieCount
        // reachable: with 4 and 8 the count is 4 to 8.
        this.m_zombieCount = UnityEngine.Random.Range(this.MinZombieCount, this.MaxZombieCount + 1);
        for (int i = 0; i < this.m_zombieCount; i++)
        {
            this.m_zombies.Add(GameObject.Instantiate<GameObject>(zombieTemplate).GetComponent<ActorViewStandAlone>());
            // Zombies beyond the slot count are instantiated but not parented to a slot.
            if (i < slots.Count)
            {
                this.m_zombies[i].transform.SetParent(slots[i].transform, false);
                this.m_zombies[i].transform.localPosition = new Vector3(0f, 0.05f, 0f);
            }
        }
        // Each zombie's ColorModifier is handed to the enemy as a body, and the template is then
        // hidden so only the copies show.
        List<ColorModifier> bodies = new List<ColorModifier>();
        foreach (ActorViewStandAlone zombie in this.m_zombies)
        {
            bodies.Add(zombie.GetComponent<ColorModifier>());
        }
        this.m_enemy.AddBodies(bodies);
        zombieTemplate.SetActive(false);
    }

    public override void BeforeStart()
    {
        // The share rounds up: LifeMax 10 with 4 zombies gives 3, not 2.
        this.m_lifeValuePerZombie = Mathf.CeilToInt(this.m_enemy.LifeMax / this.m_zombieCount);
        // Threshold for the first kill: LifeMax 12 with 4 zombies gives a share of 3 and a first
        // threshold of 9.
        this.m_nextLifeTreshold = Mathf.CeilToInt(this.m_enemy.LifeMax - this.m_lifeValuePerZombie);
    }

    protected override IEnumerator AttackCase(int index)
    {
        // Losses are applied before the attack, so a zombie that has just died to damage does not
        // throw a head.
        this.CheckDeath();
        yield return new WaitForSeconds(this.DelayLaunch);
        BoardCase targetCase = MainGameplay.Instance.Board.Cases[index];
        // Only zombies that still have a head can attack; if all are dead or headless the index is
        // -1 and no attack happens.
        int zIndex = this.GetNewIndex(true, false);
        if (zIndex != -1)
        {
            this.m_headLessIndexes.Add(zIndex);
            this.m_zombies[zIndex].SetState("IdleHeadless");
            this.m_zombies[zIndex].PlayAction("LaunchHead", false);
            SoundsManager.PlaySound("event:/SFX/Enemy/zombie/SFX_Zombies_attack_01a", null, null);
            yield return new WaitForSeconds(1f);
            BulletHead head = this.CreateHead(zIndex);
            // The head lands above row 2 of the target's column, dropping from 1 unit higher over
            // 0.2 seconds, then bounces slightly before StartMoving.
            Vector3 globalTargetPosition = MainGameplay.Instance.Board.GetCaseAt(targetCase.X, 2).transform.position + new Vector3(0f, 0.2f, 0f);
            head.transform.position = globalTargetPosition + new Vector3(0f, 1f, 0f);
            LeanTween.moveY(head.gameObject, globalTargetPosition.y, 0.2f).setEaseInSine();
            BaseGameEvent.ShakeCameraLittle(0.2f);
            yield return new WaitForSeconds(0.2f);
            LeanTween.moveY(head.gameObject, globalTargetPosition.y + 0.02f, 0.1f).setLoopPingPong(1);
            SoundsManager.PlaySound("event:/SFX/Enemy/zombie/SFX_Zombies_attack_01b", null, null);
            yield return new WaitForSeconds(0.2f);
            head.StartMoving();
            yield break;
        }
        yield break;
    }

    public BulletHead CreateHead(int headIndex)
    {
        BulletHead bulletHead = ResourcesManager.Instance.Instantiate(ResourcesCollection.Fight, this.Attack.BulletResource).GetComponent<BulletHead>();
        bulletHead.Damage = this.GetDamage(this.Attack.AttackValue, false);
        bulletHead.Speed = this.Attack.BulletSpeed;
        bulletHead.Direction = new Vector2(0f, -1f);
        bulletHead.AttackDelay = this.DelayHeadDamage;
        bulletHead.HeadIndex = headIndex;
        // The callback reports the head index, so the matching zombie gets its head back.
        bulletHead.OnDestroy = new Action<int>(this.OnHeadReturn);
        this.m_heads.Add(bulletHead);
        return bulletHead;
    }

    public void OnHeadReturn(int index)
    {
        // A killed zombie gets no head back; otherwise the zombie returns to idle with its head
        // and leaves the headless list, so it can attack again.
        if (!this.m_killedIndexes.Contains(index) && this.m_zombies[index] != null)
        {
            this.m_zombies[index].SetState("Idle");
            this.m_zombies[index].PlayAction("GetHead", false);
            if (this.m_headLessIndexes.Contains(index))
            {
                this.m_headLessIndexes.Remove(index);
            }
        }
    }

    /// <summary>
    /// Picks a random living zombie, only among those with a head when withHead is set; if none
    /// qualifies and onFailUseHeadless allows it, retries accepting headless ones. Returns -1 once
    /// no zombie qualifies, for example when all are killed.
    /// </summary>
    private int GetNewIndex(bool withHead, bool onFailUseHeadless = true)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < this.m_zombieCount; i++)
        {
            if (!this.m_killedIndexes.Contains(i))
            {
                if (!withHead || !this.m_headLessIndexes.Contains(i))
                {
                    list.Add(i);
                }
            }
        }
        if (list.Count > 0)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        if (onFailUseHeadless)
        {
            if (withHead)
            {
                return this.GetNewIndex(false, true);
            }
        }
        return -1;
    }

    private void CheckDeath()
    {
        // At most one zombie dies per call: with threshold 9 and share 3, life 8 kills one and
        // moves the threshold to 6; life 5 would need a further call for the next kill.
        if (this.m_enemy.Life <= this.m_nextLifeTreshold)
        {
            this.m_nextLifeTreshold -= this.m_lifeValuePerZombie;
            // Prefers a zombie with a head, falling back to a headless one.
            int newIndex = this.GetNewIndex(true, true);
            if (newIndex != -1)
            {
                this.m_killedIndexes.Add(newIndex);
                MainGameplay.Instance.StartCoroutine(this.KillEnum(this.m_zombies[newIndex].SpriteRenderer));
            }
        }
    }

    internal override IEnumerator DeathRoutine()
    {
        int newIndex = this.GetNewIndex(true, true);
        // If no zombie is alive at the start, heads are left alone and there is no wait.
        if (newIndex != -1)
        {
            // Each pass adds one index to the killed list, so the loop ends once every zombie is
            // killed.
            while (newIndex != -1)
            {
                this.m_killedIndexes.Add(newIndex);
                MainGameplay.Instance.StartCoroutine(this.KillEnum(this.m_zombies[newIndex].SpriteRenderer));
                newIndex = this.GetNewIndex(true, true);
            }
            // Runs backwards so RemoveAt does not skip entries; heads already destroyed stay in
            // the list. Each head is destroyed 0.9 seconds later, after its fade.
            for (int i = this.m_heads.Count - 1; i >= 0; i--)
            {
                if (this.m_heads[i] != null)
                {
                    MainGameplay.Instance.StartCoroutine(this.KillEnum(this.m_heads[i].SpriteRenderer));
                    UnityEngine.Object.Destroy(this.m_heads[i].gameObject, 0.9f);
                    this.m_heads.RemoveAt(i);
                }
            }
            yield return new WaitForSeconds(0.7f);
        }
        yield break;
    }

    private IEnumerator KillEnum(SpriteRenderer enemyVisual)
    {
        // Flashes the sprite white and hops it 0.055 up and back before waiting.
        if (enemyVisual != null)
        {
            LeanTween.color(enemyVisual.gameObject, Color.white, 0.3f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y + 0.055f, 0.1f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y, 0.1f).setDelay(0.1f);
            SoundsManager.PlaySound("event:/SFX/Enemy/zombie/SFX_Zombies_death_01", null, null);
            SoundsManager.PlaySound("event:/SFX/Enemy/zombie/SFX_Zombies_death_bark_01", null, null);
            yield return new WaitForSeconds(0.4f);
        }
        // Checked again because the sprite may have been destroyed during the wait.
        if (enemyVisual != null)
        {
            // Shrinks, fades and drifts the sprite up and to the right over 0.5 seconds.
            LeanTween.scale(enemyVisual.gameObject, Vector3.zero, 0.5f).setEaseInBounce();
            LeanTween.color(enemyVisual.gameObject, new Color(1f, 1f, 1f, 0f), 0.5f);
            LeanTween.moveY(enemyVisual.gameObject, enemyVisual.transform.position.y + 0.6f, 0.5f).setEaseInOutCubic();
            LeanTween.moveX(enemyVisual.gameObject, enemyVisual.transform.position.x + 0.15f, 0.5f).setEaseInOutQuad();
            yield return new WaitForSeconds(0.5f);
        }
        yield break;
    }

    private void Shuffle<T>(List<T> list)
    {
        System.Random random = new System.Random();
        // Fisher–Yates shuffle: Next(i, Count) returns an index from i to Count-1, so each element
        // is swapped with itself or a later one.
        for (int i = 0; i < list.Count; i++)
        {
            this.Swap<T>(list, i, random.Next(i, list.Count));
        }
    }

    private void Swap<T>(List<T> list, int index, int newIndex)
    {
        T value = list[index];
        list[index] = list[newIndex];
        list[newIndex] = value;
    }
}
