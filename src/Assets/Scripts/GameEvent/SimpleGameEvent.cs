/*
 * Runs a data-driven story event. SimpleGameEventInformation holds the text and the choices, each
 * SimpleQuestChoice lists SimpleQuestConsequence records, and SimpleGameEvent plays them.
 * InitializeEvent picks an existing hero or creates a new one when the event needs it. Start then
 * shows the event canvas, waits for a choice and hands each consequence to ApplyConsequence, which
 * changes gold, life, heroes, effects or items, or runs a fight. ApplyConsequence only reads
 * items, so RollItem must have filled m_items, and GetUniqueItem or SetItem must have set the
 * relic, before it runs. ChooseConsequence stores the branch index that Start later reads for a
 * percent choice.
 */
using Assets.Scripts.GameEvent;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Serialized description of one event. Start passes it to DisplayEvent, and InitializeEvent reads
/// SpecialItem to decide whether a hero is drawn from the party or newly created.
/// </summary>
[Serializable]
public class SimpleGameEventInformation
{
    public string Name;
    public GameEventIcon EventIcon;
    [Multiline]
    public string Text;
    public GameEventSpecialItem SpecialItem;
    public int ID;
    public int Probability;
    public GameEventType SpecialEvent;
    /// <summary>
    /// Choices offered on the event canvas; the picked one is read back through CanvasEvent.Choice.
    /// </summary>
    public List<SimpleQuestChoice> Choices;
}

/// <summary>
/// One answer the player can give. When IsPercentChoice is set, Start runs just one of its
/// consequences, at index 0 or 1 as ChooseConsequence decided, so such a choice needs two
/// consequences; the first entry's ConsequencePercent sets the odds.
/// </summary>
[Serializable]
public class SimpleQuestChoice
{
    public string Text;
    public GameEventChoiceCondition Condition;
    public HeroClass ClassCondition = HeroClass.None;
    public bool IsPercentChoice = false;
    public List<SimpleQuestConsequence> Consequences;
}

/// <summary>
/// One effect of a choice; ApplyConsequence reads only the fields its ConsequenceType uses.
/// </summary>
[Serializable]
public class SimpleQuestConsequence
{
    public GameEventConsequenceType ConsequenceType;
    public float ConsequencePercent;
    /// <summary>
    /// Used as a gold sum (AddGold scales it by GoldMultiplier, RemoveGold does not), as a hero
    /// count for AddHero and AddHeroClass, and as a percent for RemovePercentGold; it is truncated
    /// to int each time.
    /// </summary>
    public float ConsequenceAmount;
    public AttackType ConsequenceGlobalValue;
    /// <summary>
    /// Enemy pool: Fight picks one at random, while FightMultipleMob fights all of them together.
    /// </summary>
    public List<EnemyType> ConsequenceEnemies;
    public HeroClass ConsequenceClass;
}

namespace Assets.Scripts.GameEvent
{
    public class SimpleGameEvent : BaseGameEvent
    {
        #region Private Variables

        /// <summary>
        /// Set by FightConsequence; OnGameplayEvent forwards gameplay events to it while it is not
        /// null.
        /// </summary>
        protected EnemyView m_enemy;

        private SimpleGameEventInformation m_simpleEvent;
        private int m_eventIndex;
        private HeroView m_hero;
        /// <summary>
        /// Branch index written by ChooseConsequence, either 0 or 1.
        /// </summary>
        private int m_consequenceChoice;
        /// <summary>
        /// Filled only by InitializeEvent for a NewHero event; AddHero then adds this same hero
        /// instead of creating new ones.
        /// </summary>
        private HeroInformation m_heroInfo;
        /// <summary>
        /// Item shown by AddRelic and AddItemByID; set by SetItem or rolled once by GetUniqueItem.
        /// </summary>
        private HeroItem m_heroItem;

        /// <summary>
        /// Items rolled ahead of time per consequence, keyed by object reference since
        /// SimpleQuestConsequence does not override equality.
        /// </summary>
        private Dictionary<SimpleQuestConsequence, HeroItem> m_items = new Dictionary<SimpleQuestConsequence, HeroItem>();

        #endregion Private Variables

        public SimpleGameEvent(int eventIndex)
        {
            m_eventIndex = eventIndex;
        }

        public int EventIndex { get { return m_eventIndex; } }

        public HeroView GetHero()
        {
            return m_hero;
        }

        public HeroInformation GetHeroInfo()
        {
            return m_heroInfo;
        }

        public void InitializeInformation(SimpleGameEventInformation info)
        {
            m_simpleEvent = info;
        }

        public void InitializeEvent()
        {
            // Other SpecialItem values leave both hero fields null, so RemoveHero and
            // RemoveLifeExHero need an ExistingHero event.
            if(m_simpleEvent.SpecialItem == GameEventSpecialItem.ExistingHero)
            {
                m_hero = MainGameplay.Instance.GetRandomPlayerUnit();
            }
            else if(m_simpleEvent.SpecialItem == GameEventSpecialItem.NewHero)
            {
                m_heroInfo = HeroCreator.Instance.CreateUnit();
            }
        }

        #region Public Methods

        /// <summary>
        /// Shows the event and waits for the player's choice. Its consequences then run one after
        /// another, each waiting for its own popups or fight; a percent choice runs only the
        /// consequence ChooseConsequence picked. A FightMultipleMob ends the choice, so anything
        /// listed after it is never applied. A fight leads on through its rewards; otherwise the
        /// next location is offered at the end.
        /// </summary>
        public override IEnumerator Start(GameHistoryManager manager)
        {
            // Falls back to loading the data by index when InitializeInformation was never called.
            if (m_simpleEvent == null)
            {
                m_simpleEvent = MainGameplay.Instance.EventDatas.GetEvent(m_eventIndex);
            }
            CanvasEvent canvasEvent = DisplayEvent(m_simpleEvent, this);

            // Polls once per frame until the canvas leaves the Waiting state; only then is its
            // Choice read.
            while (canvasEvent.State == CanvasEvent.MessageState.Waiting)
            {
                yield return new WaitForEndOfFrame();
            }

            List<SimpleQuestConsequence> consequences = canvasEvent.Choice.Consequences;
            if (canvasEvent.Choice.IsPercentChoice)
            {
                // Narrows the list to the stored branch, so the choice must hold at least
                // m_consequenceChoice + 1 consequences.
                consequences = new List<SimpleQuestConsequence> { consequences[m_consequenceChoice] };
            }
            foreach (var consequence in consequences)
            {
                // Yielding the nested enumerator makes Unity run ApplyConsequence to its end
                // before the next consequence starts.
                yield return ApplyConsequence(consequence, manager);
                if(consequence.ConsequenceType == GameEventConsequenceType.FightMultipleMob)
                {
                    yield break;
                }
            }

            // This checks the narrowed list, so a percent choice whose other branch holds a Fight
            // still offers the next location when the picked branch has none.
            if (!consequences.Exists(c => c.ConsequenceType == GameEventConsequenceType.Fight))
            {
                manager.ShowNextLocation();
            }
        }

        public IEnumerator ApplyConsequence(SimpleQuestConsequence consequence, GameHistoryManager manager)
        {
            // Set by the item branches so that the method waits below for the item popup to close
            // before returning.
            bool waitItemFound = false;

            if (consequence.ConsequenceType == GameEventConsequenceType.AddGold)
            {
                // Example: amount 50 with GoldMultiplier 1.5 gives (int)75.0 = 75 gold; fractions
                // are dropped.
                PlayerGameplay.Instance.AddGold((int)(consequence.ConsequenceAmount * MainGameplay.Instance.GoldMultiplier), true);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddLife)
            {
                foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
                {
                    // The heal amount comes from the stat table for ConsequenceGlobalValue, not
                    // from ConsequenceAmount.
                    group.Heal(GetGlobalValue(consequence.ConsequenceGlobalValue));
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveGold)
            {
                PlayerGameplay.Instance.RemoveGold((int)consequence.ConsequenceAmount, true);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveHero)
            {
                m_hero.Remove();
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLife)
            {
                foreach (HeroGroupView group in MainGameplay.Instance.PlayerGroups)
                {
                    foreach (HeroView hero in group.Units)
                    {
                        hero.DoDamage(GetGlobalValue(consequence.ConsequenceGlobalValue), HitType.Event);
                    }
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.Fight)
            {
                // Random.Range with int bounds excludes the maximum, so with three enemies the
                // index is 0, 1 or 2; an empty list makes the indexer throw.
                int enemyIndex = UnityEngine.Random.Range(0, consequence.ConsequenceEnemies.Count);
                yield return FightConsequence(consequence.ConsequenceEnemies[enemyIndex]);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.FightMultipleMob)
            {
                yield return MultipleFightConsequences(consequence.ConsequenceEnemies);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemCommon)
            {
                // Needs an entry made by RollItem for this same consequence object, or the
                // dictionary indexer throws KeyNotFoundException.
                manager.ShowItemWon(m_items[consequence]);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemRare)
            {
                manager.ShowItemWon(m_items[consequence]);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemEpic)
            {
                manager.ShowItemWon(m_items[consequence]);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemLegendary)
            {
                manager.ShowItemWon(m_items[consequence]);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddRelic)
            {
                // m_heroItem must have been set through GetUniqueItem or SetItem first.
                manager.ShowItemWon(m_heroItem);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemByID)
            {
                manager.ShowItemWon(m_heroItem);
                waitItemFound = true;
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddHero)
            {
                // Casting truncates: 2.7 gives 2, and 0 or a negative amount still adds one hero.
                int count = (int)consequence.ConsequenceAmount;
                if (count < 1)
                {
                    count = 1;
                }
                for (int i = 0; i < count; i++)
                {
                    // With m_heroInfo set, the same HeroInformation object is added count times;
                    // otherwise each pass creates a new hero.
                    if (m_heroInfo == null)
                    {
                        HeroInformation info = HeroCreator.Instance.CreateUnit();
                        MainGameplay.Instance.AddHero(info);
                    }
                    else
                    {
                        MainGameplay.Instance.AddHero(m_heroInfo);
                    }
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddHeroClass)
            {
                int count = (int)consequence.ConsequenceAmount;
                if (count < 1)
                {
                    count = 1;
                }
                for (int i = 0; i < count; i++)
                {
                    // Each hero is created with the class from ConsequenceClass rather than a
                    // random one.
                    HeroInformation info = HeroCreator.Instance.CreateUnit(consequence.ConsequenceClass);
                    MainGameplay.Instance.AddHero(info);
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.Malediction)
            {
                // The curse is applied only when CanRemoveMalediction is false; otherwise this
                // consequence does nothing.
                if(!MainGameplay.Instance.CanRemoveMalediction)
                {
                    EventSpecialEffect effect = EventSpecialEffectFactory.GetRandomMalediction();
                    MainGameplay.Instance.StartSpecialEffect(effect, 2);
                    yield return MainGameplayUI.Instance.MaledictionUI.Show(effect.RemainingFight, (int)effect.Type);
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.BigMalediction)
            {
                if(!MainGameplay.Instance.CanRemoveMalediction)
                {
                    // Same as Malediction except that 4 is passed to StartSpecialEffect instead of
                    // 2.
                    EventSpecialEffect effect = EventSpecialEffectFactory.GetRandomMalediction();
                    MainGameplay.Instance.StartSpecialEffect(effect, 4);
                    yield return MainGameplayUI.Instance.MaledictionUI.Show(effect.RemainingFight, (int)effect.Type);
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.Benediction)
            {
                EventSpecialEffect effect = EventSpecialEffectFactory.GetRandomBenediction();
                MainGameplay.Instance.StartSpecialEffect(effect, 2);
                // No CanRemoveMalediction check here: a blessing always starts, and the method
                // waits for its popup.
                yield return MainGameplayUI.Instance.BenedictionUI.Show(effect.RemainingFight, (int)effect.Type);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddLevelClass)
            {
                // GroupInstances is indexed by class, so that class must have an entry there.
                PlayerGameplay.Instance.GroupInstances[consequence.ConsequenceClass].AddClassLevel();
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLevelClass)
            {
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddLifeClass)
            {
                HeroGroupView group = MainGameplay.Instance.GetGroup(consequence.ConsequenceClass);

                // A null group from GetGroup makes this consequence do nothing.
                if (group != null)
                {
                    group.Heal(GetGlobalValue(consequence.ConsequenceGlobalValue));
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLifeClass)
            {
                HeroGroupView group = MainGameplay.Instance.GetGroup(consequence.ConsequenceClass);

                if (group != null)
                {
                    foreach (HeroView hero in group.Units)
                    {
                        hero.DoDamage(GetGlobalValue(consequence.ConsequenceGlobalValue), HitType.Event);
                    }
                }
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemoveLifeExHero)
            {
                m_hero.DoDamage(GetGlobalValue(consequence.ConsequenceGlobalValue), HitType.Event);
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.RemovePercentGold)
            {
                // Multiplies before dividing so that integer math keeps the result: 250 gold at 30
                // gives 7500 / 100 = 75, and 33 gold at 10 gives 330 / 100 = 3. The amount is
                // truncated first, so 12.5 counts as 12.
                int amount = (PlayerGameplay.Instance.Gold * (int)consequence.ConsequenceAmount) / 100;
                PlayerGameplay.Instance.RemoveGold(amount, true);
            }

            if (waitItemFound)
            {
                // Waits frame by frame while the item popup's GameObject is still active.
                while (MainGameplayUI.Instance.CanvasItemFound.gameObject.activeSelf)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        /// <summary>
        /// Shows an event and waits for the choice but applies no consequence, then destroys the
        /// canvas.
        /// </summary>
        public IEnumerator DebugTradStart(SimpleGameEventInformation simpleEventInfo)
        {
            m_simpleEvent = simpleEventInfo;
            CanvasEvent canvasEvent = DisplayEvent(simpleEventInfo, this);

            while (canvasEvent.State == CanvasEvent.MessageState.Waiting)
            {
                yield return new WaitForEndOfFrame();
            }

            if (canvasEvent != null)
            {
                GameObject.Destroy(canvasEvent.gameObject);
            }
        }

        public IEnumerator DebugWorkingStart(SimpleGameEventInformation simpleEventInfo)
        {
            // Takes the manager from MainGameplay since none is passed in, and reads the choice at
            // index m_consequenceChoice.
            var manager = MainGameplay.Instance.GameHistory;
            m_simpleEvent = simpleEventInfo;
            CanvasEvent canvasEvent = DisplayEvent(simpleEventInfo, this);

            while (canvasEvent.State == CanvasEvent.MessageState.Waiting)
            {
                yield return new WaitForEndOfFrame();
            }

            if (canvasEvent != null)
            {
                GameObject.Destroy(canvasEvent.gameObject);
            }

            int count = simpleEventInfo.Choices[m_consequenceChoice].Consequences.Count;
            foreach (var consequence in simpleEventInfo.Choices[m_consequenceChoice].Consequences)
            {
                if (--count == 0)
                {
                    break;
                }
                else
                {
                    yield return ApplyConsequence(consequence, manager);
                }
            }
        }

        #endregion Public Methods

        #region Private Methods
        #region Consequences

        /// <summary>
        /// One fight against a single enemy placed in slot 1: create, shake, life bars, music,
        /// start timer, wait on WaitEnemyAlive, record the encounter, clean up, then rewards.
        /// </summary>
        private IEnumerator FightConsequence(EnemyType enemyType)
        {
            m_enemy = CreateEnemy(1, enemyType);
            m_enemy.InitializeScene();
            ShakeCameraBig(0.2f); // entree du boss dans la scenes

            ShowLifeBars();
            // Worlds 0 and 1 use the first battle track, later worlds the second.
            string currentTrack = MainGameplay.Instance.GameHistory.CurrentWorld < 2 ? MusicListManager.Instance.MusicBattle : MusicListManager.Instance.MusicBattle2;
            SoundsManager.PlayMusic(currentTrack, false, false, false);
            yield return GenericStartFight(MainGameplay.Instance.Datas.TimerNormalFight);
            AnalyticsTool.StartFight((int)enemyType);
            yield return MainGameplay.Instance.StartCoroutine(WaitEnemyAlive()); // termine quand le boss est mort

            PlayerGameplay.Instance.AddEncounter(Encounter.EncounterType.NormalFight, new[] { enemyType });

            StopFight();
            CleanFight();
            // Test runs skip the rewards screen.
            if (!PlayerGameplay.Instance.IsTest)
            {
                yield return Rewards(MainGameplay.Instance.GameHistory, RewardType.Normal);
            }
        }

        private IEnumerator MultipleFightConsequences(List<EnemyType> enemies)
        {
            BaseFightGameEvent fight = null;
            // Picks the fight event class by enemy count; with zero or more than three enemies no
            // fight runs and the consequence does nothing.
            if (enemies.Count == 1)
            {
                fight = new FightGameEvent(enemies[0]);
            }
            else if (enemies.Count == 2)
            {
                fight = new DoubleFightGameEvent(enemies[0], enemies[1]);
            }
            else if (enemies.Count == 3)
            {
                fight = new TripleFightGameEvent(enemies[0], enemies[1], enemies[2]);
            }

            if(fight != null)
            {
                yield return fight.Start(MainGameplay.Instance.GameHistory);
            }
        }

        #endregion Consequences

        #endregion Private Methods

        internal override void OnGameplayEvent(BaseGameplayEvent gameplayEvent)
        {
            if (m_enemy != null)
            {
                m_enemy.OnGameplayEvent(gameplayEvent);
            }
        }

        internal int ChooseConsequence(SimpleQuestChoice choice)
        {
            // Example: percent 40, LuckBonus 10, LuckModifier 1.2 gives (40 + 10) * 1.2 = 60.
            // Random.Range(0, 100) yields 0 to 99, so 60 of 100 rolls pick branch 0; 100 or more
            // always picks 0, and 0 or less always picks 1.
            float percent = (choice.Consequences[0].ConsequencePercent + MainGameplay.Instance.LuckBonus) * MainGameplay.Instance.LuckModifier;

            if (UnityEngine.Random.Range(0, 100) < percent)
            {
                m_consequenceChoice = 0;
            }
            else
            {
                m_consequenceChoice = 1;
            }

            // The value is also stored, since Start reads m_consequenceChoice rather than this
            // return value.
            return m_consequenceChoice;
        }

        internal int GetGlobalValue(AttackType type)
        {
            return MainGameplay.Instance.Datas.GetStatValue(type);
        }

        public override string ToString()
        {
            // Reads the name from EventDatas by index, not from m_simpleEvent, so an event set
            // through InitializeInformation still reports the indexed event's name.
            return MainGameplay.Instance.EventDatas.GetEvent(m_eventIndex).Name;
        }

        public void RollItem(SimpleQuestConsequence consequence)
        {
            if(consequence.ConsequenceType == GameEventConsequenceType.AddItemCommon)
            {
                // Dictionary.Add throws on a second roll for the same consequence object;
                // consequence types other than these four add nothing.
                m_items.Add(consequence, ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Common));
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemRare)
            {
                m_items.Add(consequence, ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Rare));
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemEpic)
            {
                m_items.Add(consequence, ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Epic));
            }
            else if (consequence.ConsequenceType == GameEventConsequenceType.AddItemLegendary)
            {
                m_items.Add(consequence, ItemsManager.Instance.GetItem(ItemsManager.ItemRarity.Legendary));
            }
        }

        public HeroItem RollRelic()
        {
            return ItemsManager.Instance.GetRelic();
        }

        public HeroItem GetItem(SimpleQuestConsequence consequence)
        {
            return m_items[consequence];
        }

        public HeroItem GetUniqueItem(SimpleQuestConsequence consequence)
        {
            // Rolls a relic only once, so later calls and the AddRelic and AddItemByID
            // consequences share the same item; the argument is ignored.
            if(m_heroItem == null)
            {
                m_heroItem = RollRelic();
            }
            return m_heroItem;
        }

        public void SetItem(HeroItem item)
        {
            m_heroItem = item;
        }
    }
}
