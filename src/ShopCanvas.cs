/*
 * Runs the shop screen, where players spend gems on loot boxes for random leaders or make
 * real-money purchases through PurchaseManager callbacks, and where a rare hero is offered each
 * day. Initialize must run first: it hides offers that are already bought or blocked, subscribes
 * to gem changes, fills the price labels, starts the gem shine loop and rolls a new daily hero if
 * the last one expired. Every purchase path goes through IsDuplicate: a new leader joins the
 * roster, and a duplicate becomes XP in DuplicateBehavior. ShowLeader then opens the summon room.
 * Back navigation is routed through BackbtnManager, and Update refreshes the countdowns each
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


    public class ShopCanvas : MonoBehaviour
    {

        [Header("SHOP")]
        [Space(5)]
        public int[] PriceLootBoxes;

        /// <summary>
        /// BuyLootBoxLeader reads Rarities[1] and Rarities[2] of the chosen pack, so each pack
        /// needs at least three entries. Element 0 is not read here.
        /// </summary>
        public RarityPack[] RaritiesPacks;
        [Serializable]
        public struct RarityPack
        {
            public float[] Rarities;
        }

        public TextMeshProUGUI TextTimerStarterPack;
        public TextMeshProUGUI TextGems;
        public Button ButtonSummon;
        public Button ButtonBuyLeader;
        public Button[] ButtonOthers;
        public Button ButtonBack;

        public List<GemButton> GemsButtons;

        public GameObject MainCanvas;
        public GameObject SummonCanvas;

        public GameObject ParentNoAds;
        public GameObject ParentStarterPack;
        public GameObject ParentMercenaryPack;

        public HeroOfTheDayUI DailyHeroUI;

        public TextMeshProUGUI[] TextPriceLootBoxes;

        public TextMeshProUGUI StarterPackContentText;
        public TextMeshProUGUI MercenaryPackContentText;

        public PriceText StarterPackPriceText;
        public PriceText MercenaryPackPriceText;

        public ActorViewUIStandAlone StartPackView;
        public ActorViewUIStandAlone MercenaryPackView;

        public GameObject SummonHelp;

        public Transform SummonTitle;

        [Header("Debug")]
        public bool DebugSummon;
        public HeroClass DebugClass;
        public LeaderRarity DebugRarity;

        /// <summary>
        /// Captured when the daily leader purchase starts, so the success callback grants the hero
        /// that was offered at click time.
        /// </summary>
        private int m_leaderTypeToBuy;

        /// <summary>
        /// The "D2" format pads to at least two digits, so 5 becomes "05". A value of 100 or more
        /// prints all its digits.
        /// </summary>
        private const string m_zeroPadding = "D2";

        /// <summary>
        /// Set only by a gem loot box purchase. ApplyClose uses it to decide whether the leader
        /// select scene must rebuild.
        /// </summary>
        private bool m_hasBought = false;

        /// <summary>
        /// Stays null unless SetLeaderSelectScene was called. ApplyClose checks for null before
        /// using it.
        /// </summary>
        private TeamBuildingLeaderScene m_leaderSelectScene;

        /// <summary>
        /// Must be called once after the canvas is created. A second call would subscribe
        /// UpdateGems to GemsModified again.
        /// </summary>
        public void Initialize()
        {
            if (PlayerGameplay.Instance.NoAds)
            {
                ParentNoAds.SetActive(false);
            }
            if (PlayerGameplay.Instance.StarterpackBought)
            {
                ParentStarterPack.SetActive(false);
            }

            // The mercenary pack is held back while the starter pack offer is still running, so
            // the two are never offered together at start.
            if (PlayerGameplay.Instance.MercenaryPackBought || IsStarterPackAvailable())
            {
                ParentMercenaryPack.SetActive(false);
            }

            // OnDestroy removes this handler, so the gameplay singleton never calls into a
            // destroyed canvas.
            PlayerGameplay.Instance.GemsModified += UpdateGems;

            int i;

            for (i = 0; i < GemsButtons.Count; i++)
            {
                GemsButtons[i].Initialize(i);
            }

            for (i = 0; i < PriceLootBoxes.Length; i++)
            {
                // Prices are shown as plain numbers without translation. The text array is indexed
                // in step with the price array.
                TranslationBase.SetTextAlreadyTranslated(TextPriceLootBoxes[i], PriceLootBoxes[i].ToString());
            }
            const string keyStarter = "STARTER_PACK_CONTENT_ANDROID";
            string starterKeyname = string.Empty;
            starterKeyname = keyStarter;

            // Both content texts always use the Android translation keys, whatever the platform.
            TranslationBase.SetText(StarterPackContentText, starterKeyname);
            var keyMercenary = "MERCENARY_PACK_CONTENT_ANDROID";
            string mercenaryKeyname = string.Empty;
            mercenaryKeyname = keyMercenary;
            TranslationBase.SetText(MercenaryPackContentText, mercenaryKeyname);

            // Shows the current balance now instead of waiting for the next GemsModified event.
            UpdateGems((int)PlayerGameplay.Instance.Gems);
            // Unity stops this coroutine when the canvas is destroyed, so its endless loop ends
            // with the screen.
            StartCoroutine(ButtonGemShine());


            // An expired daily hero is replaced before the panel is set up, so the panel never
            // starts from a stale offer.
            if (NeedToGenerateDailyHero())
            {
                GenerateNewHeroOfTheDay();
            }
            InitializeDailyHero();
        }

        /// <summary>
        /// Hides the daily hero panel once it is bought. Otherwise it builds the panel from the
        /// stored type, which GenerateNewHeroOfTheDay sets to -1 when no rare leader is left to
        /// offer.
        /// </summary>
        private void InitializeDailyHero()
        {
            if (PlayerGameplay.Instance.IsDailyHeroBought())
            {
                DailyHeroUI.gameObject.SetActive(false);
            }
            else
            {
                DailyHeroUI.Initialize(PlayerGameplay.Instance.DailyHeroType);
            }
        }


        private void OnDestroy()
        {
            PlayerGameplay.Instance.GemsModified -= UpdateGems;
        }

        public void OpenSummonHelp()
        {
            SummonHelp.SetActive(true);
            // The help panel is closed by the registered back action, so OnBackSummonHelp pops the
            // BackbtnManager stack instead of hiding the panel directly. This keeps the stack and
            // the screen in step.
            BackbtnManager.Instance.RegisterBackAction(() =>
            {
                SummonHelp.SetActive(false);
            });
        }

        public void OnBackSummonHelp()
        {
            BackbtnManager.Instance.OnBack();
        }

        public void UpdateGems(int value)
        {
            TextGems.text = value.ToString();
        }

        /// <summary>
        /// Spends gems on the box at boxIndex and grants one leader. With price 100 and 80 gems,
        /// only the popup appears and nothing is spent. Otherwise the gems are removed first.
        /// During the tutorial, a player with no leaders gets a fixed Warrior of Rarity1; anyone
        /// else gets a random leader from the unlocked class pool. The gem label is refreshed at
        /// the end.
        /// </summary>
        public void BuyLootBoxLeader(int boxIndex)
        {
            if (PlayerGameplay.Instance.Gems < PriceLootBoxes[boxIndex])
            {
               MainMenuScene.ShowConfirmationPanel("SHOP_POPUP_NOT_ENOUGH_GEM");
                return;
            }
            m_hasBought = true;

            TriggerAnalytics(boxIndex);

            PlayerGameplay.Instance.RemoveGems(PriceLootBoxes[boxIndex]);

            LeadersGenerator leadersGeneretor = new LeadersGenerator();

            LeaderData leaderData = null;
            //First leader
            if (PlayerGameplay.Instance.LeadersUnlocked.Count == 0 && PlayerGameplay.Instance.TutorialStep < 5)
            {
                leaderData = LeaderInformations.Instance.GetLeaderFromClassRarity(HeroClass.Warrior, LeaderRarity.Rarity1);
            }
            else
            {
                // Rarities[1] and Rarities[2] of the chosen pack are passed as the rarity values
                // for the random draw.
                leaderData = LeaderInformations.Instance.GetAvailableClassRandomLeader(GetClassPoolAvailable(), RaritiesPacks[boxIndex].Rarities[1], RaritiesPacks[boxIndex].Rarities[2]);
            }
            // The duplicate check has to run before the leader is unlocked. Checked afterwards, it
            // would always find the new leader.
            var isDuplicate = IsDuplicate(leaderData.LeaderType);
            var leader = leadersGeneretor.GenerateLeader(leaderData);
            if (!isDuplicate)
            {
                PlayerGameplay.Instance.UnlockLeader(leader);
                SaveManager.Instance.SaveGlobal();
            }
            else
            {
                // No save is needed on this branch, because DuplicateBehavior saves on its own.
                DuplicateBehavior(leader);
            }

            // The real gem price goes to the summon room. Pack and daily purchases pass 0 instead.
            ShowLeader(PriceLootBoxes[boxIndex], new LeaderSummon(leader, isDuplicate));
            UpdateGems((int) PlayerGameplay.Instance.Gems);
        }

        /// <summary>
        /// Spawns the SummonRoom prefab and passes it the leader loot canvas resource. The leaders
        /// are handed over in the order given, which is the order they are shown.
        /// </summary>
        private static void ShowLeader(int price, params LeaderSummon[] leaders)
        {
            SummonRoomCanvas summon = ResourcesManager.Instance.Instantiate(ResourcesCollection.UI, ResourcesUI.SummonRoom).GetComponent<SummonRoomCanvas>();
            summon.Initialize(ResourcesManager.Instance.GetResource(ResourcesCollection.UI, ResourcesUI.LeaderLootCanvas), price, leaders);
        }

        private void TriggerAnalytics(int boxIndex)
        {
            AnalyticsTool.BuyLeader(boxIndex);
            AnalyticsTool.BuyLeaderMoreInfo(boxIndex, PlayerGameplay.Instance.TimePlayed, PlayerGameplay.Instance.Crowns, PlayerGameplay.Instance.LeadersUnlocked.Count);
        }


        /// <summary>
        /// Every 3 seconds, makes every gem button shine, with no end condition of its own.
        /// </summary>
        private IEnumerator ButtonGemShine()
        {
            while (true)
            {
                yield return new WaitForSeconds(3);
                foreach (var gem in GemsButtons)
                {
                    gem.Shine();
                }
            }
        }

        /// <summary>
        /// Only pops the back stack. The real teardown is whichever action was registered, such as
        /// ApplyClose.
        /// </summary>
        public void Close()
        {
            BackbtnManager.Instance.OnBack();
        }

        /// <summary>
        /// Restores the main menu when one exists. It rebuilds the leader select scene only after a
        /// gem box purchase. Destroying the object then runs OnDestroy, which removes the gem
        /// handler.
        /// </summary>
        public void ApplyClose()
        {
            if (MainMenuScene.Instance != null)
            {
                MainMenuScene.Instance.HeroDisplay.UpdateHeroes();
                MainMenuScene.Instance.MainCanvas.SetActive(true);
                MainMenuScene.Instance.RefreshPastille();
            }
            if (m_leaderSelectScene != null && m_hasBought)
            {
                m_leaderSelectScene.Initialize();
            }

            Destroy(gameObject);
        }
        /// <summary>
        /// With backAction true, Back returns to the main shop view. With false, Back closes the
        /// whole shop, for the case where the summon view was opened directly.
        /// </summary>
        public void ShowSummon(bool backAction = true)
        {
            SummonCanvas.SetActive(true);
            MainCanvas.SetActive(false);

            if (backAction)
            {
                BackbtnManager.Instance.RegisterBackAction(ApplyHideSummon);
            }
            else
            {
                BackbtnManager.Instance.RegisterBackAction(ApplyClose);
            }
            
        }
        public void ApplyHideSummon()
        {
            SummonCanvas.SetActive(false);
            MainCanvas.SetActive(true);
        }

        public void HideSummon()
        {
            BackbtnManager.Instance.OnBack();
        }

        public void ClickDailyReward()
        {
            DailyRewardManager.Instance.ClickDailyReward();
        }

        /// <summary>
        /// Only logs the product. The failure reason is ignored and no UI changes.
        /// </summary>
        private void BuyFailed(Product arg1, PurchaseFailureReason arg2)
        {
            Debug.Log("Fail product " + arg1);
        }

        public void SetLeaderSelectScene(TeamBuildingLeaderScene leaderSelectScene)
        {
            m_leaderSelectScene = leaderSelectScene;
        }

        /// <summary>
        /// Static linear search of the unlocked leaders by LeaderType, so the pack methods can use
        /// it without a shop instance.
        /// </summary>
        public static bool IsDuplicate(int leaderType)
        {
            foreach (var l in PlayerGameplay.Instance.LeadersUnlocked)
            {
                if (l.LeaderType == leaderType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns a duplicate into XP for the roster. Rarity1, Rarity2 and Rarity3 take their XP
        /// from the main menu data; any other rarity gives 0. The amount is split by integer
        /// division and the share is given to every unlocked leader. For example, 300 XP with 4
        /// unlocked leaders divides by 3, giving 100 to each of the 4.
        /// </summary>
        public static void DuplicateBehavior(LeaderInstance leader)
        {
            if (leader == null)
            {
                return;
            }
            int xpToSpread = 0;
            var leaderData = LeaderInformations.Instance.GetLeaderFromType(leader.LeaderType);
            if (leaderData.Rarity == LeaderRarity.Rarity1)
            {
                xpToSpread += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenBronze;
            }
            else if (leaderData.Rarity == LeaderRarity.Rarity2)
            {
                xpToSpread += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenSilver;
            }
            else if (leaderData.Rarity == LeaderRarity.Rarity3)
            {
                xpToSpread += MainMenuScene.Instance.Datas.LeaderRemovedXPGivenGold;
            }
            
            
            
            // The divisor is one less than the roster size, clamped to 1 so a single-leader roster
            // does not divide by zero.
            var leadersUnlocked = PlayerGameplay.Instance.LeadersUnlocked.Count - 1;
            if (leadersUnlocked == 0)
            {
                leadersUnlocked = 1;
            }
            var xpToGive = xpToSpread / leadersUnlocked;
            foreach (var l in PlayerGameplay.Instance.LeadersUnlocked)
            {
                AddXPLeader(l, xpToGive);
            }

            SaveManager.Instance.SaveGlobal();
        }

        /// <summary>
        /// Leaders whose level is at or past the end of the XP table return early, which also keeps
        /// the table index in range. After the XP is added, the leader levels up at most once per
        /// call, and only below level 5. For example, at level 2 with a threshold of 500, XP going
        /// from 450 to 550 triggers GiveLevelLeader.
        /// </summary>
        public static void AddXPLeader(LeaderInstance leader, int experience)
        {
            if (leader.Level >= LeaderInformations.Instance.XpLeaderPerLevel.Length)
            {
                return;
            }
            leader.XP += experience;
            var expForLeveling = LeaderInformations.Instance.XpLeaderPerLevel[leader.Level];
            LeadersGenerator leadersGenerator = new LeadersGenerator();
            if (leader.XP >= expForLeveling && leader.Level < 5)
            {
                leadersGenerator.GiveLevelLeader(leader);
            }
        }

        public void ClickBuyNoAd()
        {
            PurchaseManager.Instance.BuyProductID(PurchaseManager.ProductNoAds, BuySuccessNoAds, BuyFailed);
        }

        public void ClickBuyStarterPack()
        {
            var productID = PurchaseManager.ProductStarterPack;
            PurchaseManager.Instance.BuyProductID(productID, BuySuccesStarterPack, BuyFailed);
        }

        public void ClickBuyMercenaryPack()
        {
            var productID = PurchaseManager.ProductMercenaryPack;
            PurchaseManager.Instance.BuyProductID(productID, BuySuccessMercenaryPack, BuyFailed);
        }

        /// <summary>
        /// The offered type is stored before the store call, and BuySuccessDailyLeader reads it
        /// back when the purchase succeeds.
        /// </summary>
        public void OnClickBuyDailyLeader()
        {
            m_leaderTypeToBuy = PlayerGameplay.Instance.DailyHeroType;
            PurchaseManager.Instance.BuyProductID(PurchaseManager.ProductDailyLeader, BuySuccessDailyLeader, BuyFailed);
        }
        
        /// <summary>
        /// A new leader is added directly to both LeadersUnlocked and PersistentLeader; a duplicate
        /// goes to DuplicateBehavior. Marking the daily hero bought lets Update hide its panel on
        /// the next frame.
        /// </summary>
        private void BuySuccessDailyLeader(PurchaseEventArgs obj)
        {
            LeaderInstance leaderInstance = LeaderInformations.Instance.GetLeaderInstance(m_leaderTypeToBuy);
            var duplicate = IsDuplicate(leaderInstance.LeaderType);
            if (duplicate)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance);
            }
            PlayerGameplay.Instance.SetDailyHeroBought();
            SaveManager.Instance.SaveGlobal();
            ShowLeader(0, new LeaderSummon(leaderInstance, duplicate));
        }

        private void BuySuccessMercenaryPack(PurchaseEventArgs obj)
        {

            // The pack method already sets no-ads and the bought flag. This callback also hides
            // the panels it covers, including the no-ads offer.
            BuyMercenaryPackMethod(true);

            PlayerGameplay.Instance.SetMercenaryPackBought();

            ParentNoAds.gameObject.SetActive(false);
            ParentMercenaryPack.gameObject.SetActive(false);
        }

        private void BuySuccesStarterPack(PurchaseEventArgs obj)
        {
            BuyStarterPackMethod(true);

            PlayerGameplay.Instance.SetStarterPackBought();

            ParentNoAds.gameObject.SetActive(false);
            ParentStarterPack.gameObject.SetActive(false);
        }

        /// <summary>
        /// Only the no-ads flag and its panel change. The pack offers stay visible.
        /// </summary>
        private void BuySuccessNoAds(PurchaseEventArgs obj)
        {
            PlayerGameplay.Instance.SetNoAds();
            ParentNoAds.gameObject.SetActive(false);
        }

        /// <summary>
        /// Grants three Rarity2 leaders, 8000 gems and no ads, then marks the pack bought. The anim
        /// flag lets it grant the contents without the summon screen. Each roll is checked against
        /// the live roster, so a second roll of a type added by the first roll counts as a
        /// duplicate.
        /// </summary>
        public static void BuyMercenaryPackMethod(bool anim = true)
        {
            LeaderInstance leaderInstance1 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity2);
            var duplicate1 = IsDuplicate(leaderInstance1.LeaderType);
            if (duplicate1)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance1);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance1);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance1);
            }

            LeaderInstance leaderInstance2 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity2);
            var duplicate2 = IsDuplicate(leaderInstance2.LeaderType);
            if (duplicate2)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance2);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance2);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance2);
            }

            LeaderInstance leaderInstance3 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity2);
            var duplicate3 = IsDuplicate(leaderInstance3.LeaderType);
            if (duplicate3)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance3);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance3);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance3);
            }

            PlayerGameplay.Instance.AddGems(8000, true);

            PlayerGameplay.Instance.SetNoAds();

            PlayerGameplay.Instance.SetMercenaryPackBought();

            if (anim)
            {
                ShowLeader(0, new LeaderSummon(leaderInstance1, duplicate1), new LeaderSummon(leaderInstance2, duplicate2), new LeaderSummon(leaderInstance3, duplicate3));
            }
        }

        /// <summary>
        /// Grants one Rarity2 and two Rarity1 leaders, 5000 gems and no ads, then marks the starter
        /// pack bought. When animated, the two Rarity1 leaders are shown first and the Rarity2
        /// leader last.
        /// </summary>
        public static void BuyStarterPackMethod(bool anim = true)
        {
            LeaderInstance leaderInstance1 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity2);
            var duplicate1 = IsDuplicate(leaderInstance1.LeaderType);
            if (duplicate1)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance1);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance1);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance1);
            }

            LeaderInstance leaderInstance2 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity1);
            var duplicate2 = IsDuplicate(leaderInstance2.LeaderType);
            if (duplicate2)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance2);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance2);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance2);
            }

            LeaderInstance leaderInstance3 = LeaderInformations.Instance.GetNewLeaderInstance(LeaderRarity.Rarity1);
            var duplicate3 = IsDuplicate(leaderInstance3.LeaderType);
            if (duplicate3)
            {
                ShopCanvas.DuplicateBehavior(leaderInstance3);
            }
            else
            {
                PlayerGameplay.Instance.LeadersUnlocked.Add(leaderInstance3);
                PlayerGameplay.Instance.PersistentLeader.Add(leaderInstance3);
            }

            PlayerGameplay.Instance.AddGems(5000, true);

            PlayerGameplay.Instance.SetNoAds();

            PlayerGameplay.Instance.SetStarterPackBought();

            if (anim)
            {
                ShowLeader(0, new LeaderSummon(leaderInstance2, duplicate2), new LeaderSummon(leaderInstance3, duplicate3), new LeaderSummon(leaderInstance1, duplicate1));
            }
        }

        /// <summary>
        /// Builds the class pool from crowns. There are 6 base classes, 10 once crowns reach
        /// CrownsWanted[1], and 12 at CrownsWanted[2]. The higher threshold is tested first, so
        /// reaching it always gives 12.
        /// </summary>
        public static List<HeroClass> GetClassPoolAvailable()
        {
            var heroClasses = new List<HeroClass>();

            int crowns = PlayerGameplay.Instance.Crowns;

            int classesUnlocked = 6;

            if (crowns >= AdventureManager.Instance.CrownsWanted[2])
            {
                classesUnlocked = 12;
            }
            else if (crowns >= AdventureManager.Instance.CrownsWanted[1])
            {
                classesUnlocked = 10;
            }

            heroClasses.Add(HeroClass.Warrior);
            heroClasses.Add(HeroClass.FireMagician);
            heroClasses.Add(HeroClass.Archer);
            heroClasses.Add(HeroClass.Healer);
            heroClasses.Add(HeroClass.Barbarian);
            heroClasses.Add(HeroClass.Merchant);
            
            if (classesUnlocked >= 10)
            {
                heroClasses.Add(HeroClass.Ninja);
                heroClasses.Add(HeroClass.Bard);
                heroClasses.Add(HeroClass.ManaHealer);
                heroClasses.Add(HeroClass.Peasant);
            }
            
            if (classesUnlocked >= 12)
            {
                heroClasses.Add(HeroClass.Vampyr);
                heroClasses.Add(HeroClass.Necromancer);
            }

            return heroClasses;
        }

        /// <summary>
        /// Every frame, hides the starter pack once it is bought or expired and otherwise updates
        /// its timer. It does the same for the daily hero, rolling a new one as soon as the current
        /// one expires.
        /// </summary>
        private void Update()
        {
            if (ParentStarterPack.activeSelf)
            { 
                if (PlayerGameplay.Instance.StarterpackBought)
                {
                    ParentStarterPack.SetActive(false);
                    return;
                }
                var timepassed = PlayerGameplay.Instance.TimeStarterPackEnd - DateTime.Now;
                if (timepassed < TimeSpan.Zero)
                {
                    ParentStarterPack.SetActive(false);
                    return;
                }
                else
                {
                    // Days are folded into the hours so the timer never wraps. One day, 3 hours, 5
                    // minutes and 9 seconds shows as "27:05:09".
                    int hourLeft = timepassed.Hours + 24 * timepassed.Days;
                    TextTimerStarterPack.text = hourLeft.ToString(m_zeroPadding) +  ':' + timepassed.Minutes.ToString(m_zeroPadding) + ':' + timepassed.Seconds.ToString(m_zeroPadding);
                }
            }


            if (DailyHeroUI.gameObject.activeSelf)
            {
                if (PlayerGameplay.Instance.IsDailyHeroBought())
                {
                    DailyHeroUI.gameObject.SetActive(false);
                }
                else
                {
                    var time = PlayerGameplay.Instance.TimeDailyHeroEnd - DateTime.Now;
                    if (time < TimeSpan.Zero)
                    {
                        // Rolls the next hero and rebuilds the panel in the same frame, so the old
                        // offer is never shown past its end time.
                        GenerateNewHeroOfTheDay();
                        InitializeDailyHero();
                    }
                    else
                    {
                        int hourLeft = time.Hours + 24 * time.Days;
                        DailyHeroUI.TextTimer.text = hourLeft.ToString(m_zeroPadding) + ':' + time.Minutes.ToString(m_zeroPadding) + ':' + time.Seconds.ToString(m_zeroPadding);
                    }
                    
                }
            }
        }

        /// <summary>
        /// True only while the starter pack is unbought and its end time has not passed. Initialize
        /// uses it to hold back the mercenary pack.
        /// </summary>
        private bool IsStarterPackAvailable()
        {
            if (PlayerGameplay.Instance.StarterpackBought)
            {
                return false;
            }
            var timepassed = PlayerGameplay.Instance.TimeStarterPackEnd - DateTime.Now;
            return timepassed >= TimeSpan.Zero;
        }
        /// <summary>
        /// True once the stored end time has passed, including when it lies far in the past.
        /// </summary>
        private bool NeedToGenerateDailyHero()
        {
            return PlayerGameplay.Instance.TimeDailyHeroEnd < DateTime.Now;
        }
        /// <summary>
        /// Collects the Rarity3 leaders the player does not own and picks one at random.
        /// Random.Range with integer bounds excludes the upper bound, so every index is valid. With
        /// an empty list, it stores -1 and returns false.
        /// </summary>
        private bool GenerateNewHeroOfTheDay()
        {
            var rarity3List = new List<int>();
            foreach (var leader in LeaderInformations.Instance.LeadersInfos)
            {
                if (leader.Rarity == LeaderRarity.Rarity3 && !PlayerGameplay.Instance.HasLeader(leader.LeaderType))
                {
                    rarity3List.Add(leader.LeaderType);
                }
            }

            if (rarity3List.Count == 0)
            {
                PlayerGameplay.Instance.SetNewDailyHero(-1);
                return false;
            }

            var rand = UnityEngine.Random.Range(0, rarity3List.Count);
            var leaderType = rarity3List[rand];
            PlayerGameplay.Instance.SetNewDailyHero(leaderType);
            return true;
        }
    }

    /// <summary>
    /// Pairs a granted leader with its duplicate flag, which is what ShowLeader passes to the
    /// summon room.
    /// </summary>
    public class LeaderSummon
    {
        public bool IsDuplicate;
        public LeaderInstance Instance;

        public LeaderSummon(LeaderInstance instance, bool duplicate)
        {
            IsDuplicate = duplicate;
            Instance = instance;
        }
    }
