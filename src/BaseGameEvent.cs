/*
 * Base for events run by GameHistoryManager, giving subclasses shared helpers for event and
 * message canvases, enemy spawning, fight flow, rewards and shake effects. A fight built from them
 * goes through CreateEnemy, GenericStartFight, WaitEnemyAlive, CleanFight and Rewards, and the
 * base class does not enforce that order. Enemies live in the shared MainGameplay.Instance.Enemies
 * list and their cells in AIManager, while objects registered with AddGameplayGameObject stay
 * tracked here until Exit destroys them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.GameEvent;
using TMPro;
using UnityEngine;

public class BaseGameEvent
{
    public enum EventTypeIcon
    {
        None,
        HardFight,
        Tavern,
        Event,
        Foutain,
        Merchant,
        Boss,
        Shop,
        Sanctuary
    }

    /// <summary>
    /// Set to true by GenericStartFight; nothing in this class sets it back.
    /// </summary>
    public bool IsInFight;

    /// <summary>
    /// Objects tied to this event; Exit destroys them and empties the list.
    /// </summary>
    List<GameObject> m_gameplayGameObjects = new List<GameObject>();

    /// <summary>
    /// Scene position names indexed by CreateEnemy's positionIndex, so valid indices are 0 to 2.
    /// </summary>
    string[] enemyPositions = {"EnemyPositionLeft", "EnemyPosition", "EnemyPositionRight"};

    public virtual EventTypeIcon Icon => EventTypeIcon.Event;

    /// <summary>
    /// Default for events with nothing to play: it moves the manager to the next location and ends
    /// the coroutine at once.
    /// </summary>
    public virtual IEnumerator Start(GameHistoryManager manager)
    {
        manager.ShowNextLocation();
        yield break;
    }

    /// <summary>
    /// Spawns a fresh event canvas on each call and returns its CanvasEvent so the caller can keep
    /// working with it.
    /// </summary>
    protected CanvasEvent DisplayEvent(SimpleGameEventInformation gameEvent, SimpleGameEvent simpleGameEvent)
    {
        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasEvent);

        CanvasEvent canvasEvent = go.GetComponentInChildren<CanvasEvent>();
        canvasEvent.Initialize(gameEvent, simpleGameEvent);

        return canvasEvent;
    }

    /// <summary>
    /// Builds a one-choice event in code: the message plus an OK choice whose single Continue
    /// consequence lets the canvas proceed; no SimpleGameEvent exists, so Initialize gets null.
    /// </summary>
    protected CanvasEvent DisplayMessageOK(string message)
    {
        SimpleGameEventInformation simple = new SimpleGameEventInformation();
        simple.Text = message;
        SimpleQuestChoice choice = new SimpleQuestChoice();
        choice.Text = "OK";
        SimpleQuestConsequence consequence = new SimpleQuestConsequence();
        consequence.ConsequenceType = GameEventConsequenceType.Continue;
        choice.Consequences = new List<SimpleQuestConsequence>();
        choice.Consequences.Add(consequence);
        simple.Choices = new List<SimpleQuestChoice>();
        simple.Choices.Add(choice);

        GameObject go = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasEvent);

        CanvasEvent canvasEvent = go.GetComponentInChildren<CanvasEvent>();
        canvasEvent.Initialize(simple, null);

        return canvasEvent;
    }

    protected CanvasMessage DisplayMessage(CanvasMessage.MessageType type, string title, string message,
        Action onYes = null, Action onNo = null)
    {
        GameObject go = null;

        // YesNo and OK share the same simple canvas prefab; the button setup below is what tells
        // them apart.
        if (type == CanvasMessage.MessageType.YesNo)
        {
            go = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasMessageSimple);
        }
        else if (type == CanvasMessage.MessageType.OK)
        {
            go = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasMessageSimple);
        }
        else
        {
            go = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.CanvasMessage);
        }

        CanvasMessage cm = go.GetComponentInChildren<CanvasMessage>();
        cm.Type = type;
        cm.TextMessage.text = message;

        // TextTitle can be null on the instantiated canvas, so the title is written only when it
        // exists.
        if (cm.TextTitle != null)
        {
            cm.TextTitle.text = title;
        }

        // YesNo keeps the Yes and No buttons and hides only Close; OK hides the other buttons and
        // shows just OK.
        if (type == CanvasMessage.MessageType.YesNo)
        {
            cm.ButtonClose.SetActive(false);
        }
        else if (type == CanvasMessage.MessageType.OK)
        {
            cm.ButtonClose.SetActive(false);
            cm.ButtonNo.SetActive(false);
            cm.ButtonYes.SetActive(false);
            cm.ButtonOK.SetActive(true);
        }
        else if (type == CanvasMessage.MessageType.YesNoList)
        {
            cm.ButtonNo.transform.SetY(cm.ScrollYesNoPosition.transform.position.y);
            cm.TextYes.transform.parent.SetY(cm.ScrollYesNoPosition.transform.position.y);
            cm.ScrollParent.SetActive(true);
            cm.ButtonClose.SetActive(false);
        }
        else if (type == CanvasMessage.MessageType.OKList)
        {
            cm.ButtonClose.SetActive(false);
            cm.ButtonNo.SetActive(false);
            cm.ButtonOK.SetActive(true);
            cm.ButtonOK.transform.SetY(cm.ScrollYesNoPosition.transform.position.y);
            cm.ScrollParent.SetActive(true);
        }

        return cm;
    }

    internal virtual void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
    {
    }

    /// <summary>
    /// Skips entries Unity already destroyed, then clears the list so a second Exit has nothing
    /// left to destroy.
    /// </summary>
    public void Exit()
    {
        foreach (var go in m_gameplayGameObjects)
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }

        m_gameplayGameObjects.Clear();
    }

    public void AddGameplayGameObject(GameObject go)
    {
        m_gameplayGameObjects.Add(go);
    }

    /// <summary>
    /// Returns the live list, not a copy, so a caller's changes affect what Exit destroys.
    /// </summary>
    public List<GameObject> GetGameplayObjects()
    {
        return m_gameplayGameObjects;
    }

    protected void ShowLifeBars()
    {
        MainGameplayUI.Instance.SetLifeBars(MainGameplay.Instance.Enemies);
    }

    protected void HideLifeBars()
    {
        MainGameplayUI.Instance.HideLifeBars();
    }

    /// <summary>
    /// Both camera shakes need a CameraTools on Camera.main; Big passes larger values than Little
    /// for the first three Shake arguments.
    /// </summary>
    public static void ShakeCameraBig(float delay = 0.2f)
    {
        Camera.main.GetComponent<CameraTools>().Shake(0.15f, 20f, 0.5f, Vector2.zero, delay);
    }

    public static void ShakeCameraLittle(float delay = 0.2f)
    {
        Camera.main.GetComponent<CameraTools>().Shake(0.05f, 5f, 0.25f, Vector2.zero, delay);
    }

    /// <summary>
    /// Each item shake wraps the transform in a new ShakeTools driven by mono, with a random offset
    /// whose components are whole numbers from 0 to 9, as Next's upper bound is exclusive.
    /// </summary>
    public static void ShakeItemBig(Transform item, MonoBehaviour mono, float delay = 0)
    {
        System.Random rand = new System.Random();

        ShakeTools shake = new ShakeTools(item, mono);
        shake.Shake(1f, 5f, 0.5f, new Vector2(rand.Next(0, 10), rand.Next(0, 10)), delay);
    }

    public static void ShakeItemSmall(Transform item, MonoBehaviour mono, float delay = 0)
    {
        System.Random rand = new System.Random();

        ShakeTools shake = new ShakeTools(item, mono);
        shake.Shake(0.5f, 5f, 0.25f, new Vector2(rand.Next(0, 10), rand.Next(0, 10)), delay);
    }

    /// <summary>
    /// Here force and duration come from the caller and the delay is fixed at 0.
    /// </summary>
    public static void ShakeItemSmallLong(Transform item, MonoBehaviour mono, float shakeForce, float duration = 0)
    {
        System.Random rand = new System.Random();

        ShakeTools shake = new ShakeTools(item, mono);
        shake.Shake(shakeForce, 5f, duration, new Vector2(rand.Next(0, 10), rand.Next(0, 10)), 0);
    }

    /// <summary>
    /// Tints the text with a fixed error colour, scales it to scale over 0.1 s and back over 0.4 s,
    /// then restores baseColor; each wait matches its tween, so the colour returns only after the
    /// shrink ends.
    /// </summary>
    public static IEnumerator TextErrorAnim(TextMeshProUGUI text, float scale, Color baseColor)
    {
        TextMeshConverter converter = null;
        // Text whose parent is a TextMeshConverter is scaled and tinted through the converter's
        // object and its TextUnity instead.
        if (text.transform.parent.name.StartsWith("TextConverter"))
        {
            converter = text.transform.parent.gameObject.GetComponent<TextMeshConverter>();
        }

        // The scale to return to is read from the text itself, even when the converter's object is
        // the one being scaled.
        Vector3 base_scale = text.transform.localScale;
        Vector3 localScale = Vector3.one;
        GameObject go = text.gameObject;
        Color color = new Color32(177,15, 15, 255);
        if (converter != null)
        {
            go = converter.gameObject;
            converter.TextUnity.color=color;
        }
        else
        {
            text.color = color;   
        }

        localScale = new Vector3(scale, scale, scale);
        LeanTween.scale(go, localScale, 0.1f).setEaseInCirc();
        yield return new WaitForSeconds(0.1f);

        LeanTween.scale(go, base_scale, 0.4f).setEaseInCubic();
        yield return new WaitForSeconds(0.4f);

        if (converter != null)
        {
            converter.TextUnity.color = baseColor;
        }
        else
        {
            text.color = baseColor;
        }
    }

    /// <summary>
    /// An index outside 0 to 2 throws after the enemy is instantiated but before it is placed,
    /// locked or registered.
    /// </summary>
    protected EnemyView CreateEnemy(int positionIndex, EnemyType enemyType)
    {
        EnemyView enemy = ResourcesManager.Instance.Instantiate<EnemyView>(ResourcesCollection.Fight, ResourcesFight.Enemy);
        enemy.Initialize(enemyType);
        (MainGameplayUI.Instance.TextEnemyName as TextMeshProUGUI).SetTextAlreadyTranslated(enemy.Informations.Name);
        Vector3 position = MainGameplay.Instance.GetPosition(enemyPositions[positionIndex]);
        enemy.transform.position = position;

        // The sprite starts 2 units above its spot and tweens down over 0.2 s, so the enemy drops
        // in while its root stays on the position.
        enemy.SpriteRenderer.transform.position += new Vector3(0, 2, 0);
        LeanTween.moveY(enemy.SpriteRenderer.gameObject, position.y, 0.2f);

        // The cell equals the position index, so AI locks follow placement.
        enemy.CurrentCell = positionIndex;
        AIManager.Instance.LockCell(positionIndex);
        MainGameplay.Instance.AddEnemy(enemy);

        return enemy;
    }

    /// <summary>
    /// Enemies become attackable only after MainGameplay's fight start has finished.
    /// </summary>
    protected IEnumerator StartFight(float timer)
    {
        yield return MainGameplay.Instance.OnStartFight(timer);

        foreach (var enemy in MainGameplay.Instance.Enemies)
        {
            enemy.Attackable = true;
        }
    }

    public void StartFightEnemy()
    {
        Debug.Log("Start FIGHT ENNEMY");

        foreach (var enemy in MainGameplay.Instance.Enemies)
        {
            enemy.StartFight();
        }
    }

    protected void StopFight()
    {
        MainGameplay.Instance.OnStopFight();
    }

    /// <summary>
    /// Two phases: wait until no enemy is kept alive or blocked from destruction, pause 0.5 s, then
    /// wait until none plays its Death action. Each phase yields at least one frame even when
    /// nothing is alive.
    /// </summary>
    protected IEnumerator WaitEnemyAlive()
    {
        bool alive = false;
        do
        {
            alive = false;
            foreach (var enemy in MainGameplay.Instance.Enemies)
            {
                if (enemy.KeepAlive || !enemy.CanBeDestroyed)
                {
                    alive = true;
                }
            }

            yield return new WaitForEndOfFrame();
        } while (alive);

        yield return new WaitForSeconds(0.5f);

        do
        {
            alive = false;
            foreach (var enemy in MainGameplay.Instance.Enemies)
            {
                if (enemy.IsPlayingAction("Death"))
                {
                    alive = true;
                }
            }

            yield return new WaitForEndOfFrame();
        } while (alive);
    }

    /// <summary>
    /// AI cells are cleaned and every enemy object destroyed before the shared list is emptied, so
    /// later fights start with none and the life bars are hidden.
    /// </summary>
    protected void CleanFight()
    {
        AIManager.Instance.Clean();

        foreach (var enemyView in MainGameplay.Instance.Enemies)
        {
            UnityEngine.Object.Destroy(enemyView.gameObject);
        }

        MainGameplay.Instance.Enemies.Clear();

        HideLifeBars();
    }
    
    /// <summary>
    /// Balances a lone enemy, marks the fight, shows the timer and hides the normal panel, then
    /// after 1 s starts the fight and after TimerBeforeAttack lets the enemies act.
    /// </summary>
    protected IEnumerator GenericStartFight(float timer)
    {
        HardFightBalanceForLeader();
        IsInFight = true;
        MainGameplayUI.Instance.TextTimer.enabled = true;
        MainGameplayUI.Instance.PanelNormal.SetActive(false);
        
        yield return new WaitForSeconds(1f);

        yield return StartFight(timer);

        yield return new WaitForSeconds(MainGameplay.Instance.Datas.TimerBeforeAttack);

        StartFightEnemy();
    }

    /// <summary>
    /// With more than one enemy it returns at once, so neither lives nor life bars change here.
    /// Otherwise each leader unit adds its damage above 35, and the sum times 30 goes to Life and
    /// LifeMax: leaders at 50 and 30 damage give (15 + 0) * 30 = 450.
    /// </summary>
    private void HardFightBalanceForLeader()
    {
        if (MainGameplay.Instance.Enemies.Count > 1)
        {
            return;
        }
        
        float amount = 0;
        foreach (var group in MainGameplay.Instance.PlayerGroups)
        {
            foreach (var unit in group.Units)
            {
                if (unit.UnitInformations.LeaderData != null)
                {
                    float subDamage = unit.Damage - 35;
                    if (subDamage > 0)
                    {
                        amount = amount + subDamage;
                    }
                }
            }
        }

        amount *= 30;
        foreach (var enemy in MainGameplay.Instance.Enemies)
        {
            enemy.Life += amount;
            enemy.LifeMax += amount;
        }
        
        ShowLifeBars();
    }

    /// <summary>
    /// Rolls for an item, waits for its canvas to close, then rolls gold and shows the victory
    /// location.
    /// </summary>
    protected IEnumerator Rewards(GameHistoryManager manager, RewardType rewardType)
    {
        float chance = 0;

        // Base chance is 20, 50 or 100 scaled by DropMul, but only Normal keeps the scaled value,
        // e.g. 20 * 1.5 = 30, as Hard and Boss are overwritten below.
        if (rewardType == RewardType.Normal)
        {
            chance = 20;
        }

        if (rewardType == RewardType.Hard)
        {
            chance = 50;
        }

        if (rewardType == RewardType.Boss)
        {
            chance = 100;
        } 
        
        chance *= MainGameplay.Instance.DropMul;

        int goldMin = 10;
        int goldMax = 16;
        // Hard is a coin flip between a sure item with 10 to 19 gold and no item with 30 to 39
        // gold, since integer Range excludes its maximum.
        if (rewardType == RewardType.Hard)
        {
            int rand = UnityEngine.Random.Range(0, 2);

            if (rand == 0)
            {
                chance = 100;
                goldMin = 10;
                goldMax = 20;
            }
            else
            {
                chance = 0;
                goldMin = 30;
                goldMax = 40;
            }
        }
        else if (rewardType == RewardType.Boss)
        {
            chance = 100;
        }

        // Tutorial index 1 sets the item chance to 0; gold is still granted.
        if (AdventureManager.Instance.CurrentAdventure != null)
        {
            if (AdventureManager.Instance.CurrentAdventure.TutorialIndex == 1)
            {
                chance = 0;
            }
        }

        // prob lies in 0 to 100 and is compared with <=, so a chance of 100 always drops an item.
        float prob = UnityEngine.Random.Range(0f, 100f);
        if (prob <= chance)
        {
            HeroItem item = null;

            if (rewardType == RewardType.Normal)
            {
                item = ItemsManager.Instance.GetItemNormalFight();
            }
            else if (rewardType == RewardType.Hard)
            {
                item = ItemsManager.Instance.GetItemHardFight();
            }
            else if (rewardType == RewardType.Boss)
            {
                item = ItemsManager.Instance.GetItemBoss();
            }

            manager.ShowItemWon(item);
            // Gold is shown only after the item canvas closes.
            while (MainGameplayUI.Instance.CanvasItemFoundVisible())
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Normal and Boss roll 10 to 15; the product is truncated, e.g. 13 * 1.5 = 19.5 gives 19.
        int gold = (int) (UnityEngine.Random.Range(goldMin, goldMax) * MainGameplay.Instance.GoldMultiplier);

        // NoGold overrides any roll, yet the victory location still appears with 0.
        if (MainGameplay.Instance.NoGold)
        {
            gold = 0;
        }

        manager.ShowNextLocationVictory(gold);
    }

    public enum RewardType
    {
        Normal,
        Hard,
        Boss
    }

    /// <summary>
    /// Empty hook for subclasses; nothing in this class calls it.
    /// </summary>
    public virtual void OnExit()
    {
        
    }
}
