using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using com.pelnerix.dts;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static LeaderScene;
using Object = UnityEngine.Object;

/// <summary>
/// The gem shop (leader summons, packs, the daily hero, gem packs) and the purchases behind it.
/// Purchases answer unpaid unless the test completes them through TestPurchases.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// The main menu scene's objects the shop relies on: the managers (RunScene's), the leader
	/// data (LeaderInformations), the store (PurchaseManager, started), the back button and input
	/// managers, the summon room, loot and confirmation prefabs, and MainMenuScene (disabled: its
	/// Start opens the whole menu) holding the gameplay data, its main canvas and the shop prefab.
	/// </summary>
	public ShopTests()
	{
		MenuScenes.Managers();
		LeaderScene.Store();

		MenuScenes.IdleMainMenu(menu =>
		{
			menu.MainCanvas = new GameObject("MainCanvas");
			menu.PrefabShopCanvas = ShopPrefab();
		});

		// PurchaseManager starts the store.
		EngineLoop.Step();
	}

	/// <summary>The player taps the main menu's shop button.</summary>
	private static ShopCanvas OpenShop()
	{
		MainMenuScene.Instance.OnClickShowShop();
		EngineLoop.Step();
		return Object.FindObjectOfType<ShopCanvas>();
	}

	private static GlobalSave SavedGlobal()
	{
		return GlobalSave.Parser.ParseFrom(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "save", "slot0", "globalSave.dat")));
	}

	[Fact]
	public void ShopOpensWithStorePricesBoxPricesAndAnUnownedDailyHero()
	{
		Owned(Gold1);

		ShopCanvas shop = OpenShop();

		Assert.Equal("$0.01", shop.GemsButtons[0].TextPrice.text);
		Assert.Equal("$0.01", shop.StarterPackPriceText.TextPrice.text);
		Assert.Equal("100", shop.TextPriceLootBoxes[0].text);
		// The daily hero is the third-rarity leader the player lacks; the mercenary pack waits
		// while the starter pack is on offer.
		Assert.Equal(Gold2, PlayerGameplay.Instance.DailyHeroType);
		Assert.True(shop.DailyHeroUI.gameObject.activeSelf);
		Assert.False(shop.ParentMercenaryPack.activeSelf);
		Assert.False(MainMenuScene.Instance.MainCanvas.activeSelf);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void SummonUnlocksALeaderForTheBoxPriceAndRevealsIt()
	{
		PlayerGameplay.Instance.AddGems(250);
		ShopCanvas shop = OpenShop();

		shop.BuyLootBoxLeader(0);

		// The tutorial's first summon is a first-rarity warrior.
		LeaderInstance leader = Assert.Single(PlayerGameplay.Instance.LeadersUnlocked);
		Assert.Equal(LeaderRarity.Rarity1, LeaderInformations.Instance.GetRarity(leader));
		Assert.Contains(HeroClass.Warrior, PlayerGameplay.Instance.NewLeader);
		Assert.Equal(150, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("150", shop.TextGems.text);
		Assert.Equal(leader.LeaderType, Assert.Single(SavedGlobal().LeadersUnlocked).Type);
		Assert.Single(UnityEngine.Analytics.Analytics.SentEvents, e => e.Name == "BuyLeader");

		// The spent gems fly into the portal, then the leader is revealed; closing it ends the summon.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<LeaderLootCanvas>() != null, 1200));
		LeaderLootCanvas loot = Object.FindObjectOfType<LeaderLootCanvas>();
		Assert.Equal(leader.Name, loot.TextName.text);
		loot.Close();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<SummonRoomCanvas>() == null, 60));
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void BuyingALeaderBoxWithTooFewGemsShowsAnOkMessage()
	{
		PlayerGameplay.Instance.AddGems(50);
		ShopCanvas shop = OpenShop();

		shop.BuyLootBoxLeader(0);

		CanvasConfirmation shown = Object.FindObjectOfType<CanvasConfirmation>();
		Assert.True(shown.OkButton.gameObject.activeSelf);
		Assert.False(shown.YesButton.gameObject.activeSelf);
		Assert.False(shown.NoButton.gameObject.activeSelf);
		Assert.Empty(PlayerGameplay.Instance.LeadersUnlocked);
		Assert.Equal(50, (int)PlayerGameplay.Instance.Gems);
		Assert.Null(Object.FindObjectOfType<SummonRoomCanvas>());
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void DuplicateSummonBecomesXPForTheOwnedLeadersAndSaysSo()
	{
		TranslationBase.Instance.current.Pages[0].Add(new Definition { Key = "LEADER_DELETE", Trad = "+{0} XP" });
		Owned(Bronze1);
		Owned(Bronze2);
		PlayerGameplay.Instance.AddGems(100);
		ShopCanvas shop = OpenShop();

		// Only first-rarity leaders come from this box, and the player owns both.
		shop.BuyLootBoxLeader(0);

		Assert.Equal(2, PlayerGameplay.Instance.LeadersUnlocked.Count);
		Assert.All(PlayerGameplay.Instance.LeadersUnlocked, l => Assert.Equal(100, l.XP));
		Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
		Assert.All(SavedGlobal().LeadersUnlocked, l => Assert.Equal(100, l.Xp));
		// At the end of the reveal the player is told the duplicate's worth in XP.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<CanvasConfirmation>() != null, 1200));
		Assert.Equal("+100 XP", Object.FindObjectOfType<CanvasConfirmation>().Description.text);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void CompletedStarterPackPurchaseGivesLeadersGemsAndNoAds()
	{
		ShopCanvas shop = OpenShop();

		shop.ClickBuyStarterPack();
		TestPurchases.CompletePurchase(PurchaseManager.ProductStarterPack);

		Assert.Equal(3, PlayerGameplay.Instance.LeadersUnlocked.Count);
		Assert.Equal(3, PlayerGameplay.Instance.PersistentLeader.Count);
		Assert.Equal(5000, (int)PlayerGameplay.Instance.Gems);
		Assert.True(PlayerGameplay.Instance.NoAds);
		Assert.True(PlayerGameplay.Instance.StarterpackBought);
		Assert.False(shop.ParentStarterPack.activeSelf);
		Assert.False(shop.ParentNoAds.activeSelf);
		Assert.True(SavedGlobal().StarterPackBought);
		Assert.NotNull(Object.FindObjectOfType<SummonRoomCanvas>());
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void CompletedDailyHeroPurchaseAddsThatHeroAndEndsTheOffer()
	{
		Owned(Gold1);
		ShopCanvas shop = OpenShop();

		shop.OnClickBuyDailyLeader();
		TestPurchases.CompletePurchase(PurchaseManager.ProductDailyLeader);
		EngineLoop.Step();

		Assert.Contains(PlayerGameplay.Instance.LeadersUnlocked, l => l.LeaderType == Gold2);
		Assert.Contains(PlayerGameplay.Instance.PersistentLeader, l => l.LeaderType == Gold2);
		Assert.True(PlayerGameplay.Instance.IsDailyHeroBought());
		Assert.False(shop.DailyHeroUI.gameObject.activeSelf);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void CompletedGemPackPurchaseAddsItsGems()
	{
		ShopCanvas shop = OpenShop();

		shop.GemsButtons[1].OnClickBuy();
		TestPurchases.CompletePurchase(PurchaseManager.ProductPackGems1);

		Assert.Equal(1000, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("1000", shop.TextGems.text);
		Assert.Equal(1000, SavedGlobal().Gems);
	}

	[Fact]
	public void GemPackPurchaseTheStoreDeclinesLeavesGemsUnchanged()
	{
		PlayerGameplay.Instance.AddGems(40);
		ShopCanvas shop = OpenShop();

		shop.GemsButtons[0].OnClickBuy();
		EngineLoop.RunFrames(2);

		Assert.Equal(40, (int)PlayerGameplay.Instance.Gems);
		Assert.Equal("40", shop.TextGems.text);
		RunScene.AssertNoExceptions();
	}

	[Fact]
	public void RestoringPurchasesOnAndroidRestoresNothing()
	{
		PurchaseManager.Instance.RestorePurchases();
		EngineLoop.RunFrames(2);

		Assert.Empty(PlayerGameplay.Instance.LeadersUnlocked);
		Assert.False(PlayerGameplay.Instance.NoAds);
		Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
	}

	[Fact]
	public void StarterPackTheStoreReportsForAProfileMissingItsLeadersGetsThemBack()
	{
		// A profile that bought the pack, whose leaders are gone: one first-rarity leader kept.
		PlayerGameplay.Instance.SetStarterPackBought();
		PlayerGameplay.Instance.PersistentLeader.Add(Owned(Bronze1));

		// The store reports the purchase with no purchase waiting (a reinstall's restore).
		TestPurchases.CompletePurchase(PurchaseManager.ProductStarterPack);

		List<LeaderInstance> persistent = PlayerGameplay.Instance.PersistentLeader;
		Assert.Equal(2, persistent.FindAll(l => LeaderInformations.Instance.GetRarity(l) == LeaderRarity.Rarity1).Count);
		Assert.Single(persistent, l => LeaderInformations.Instance.GetRarity(l) == LeaderRarity.Rarity2);
		Assert.True(PlayerGameplay.Instance.NoAds);
		// The pack's gems came with the first purchase, not again.
		Assert.Equal(0, (int)PlayerGameplay.Instance.Gems);
	}

	[Fact]
	public void EachDailyHeroTheStoreReportsBeyondTheSavedOnesAddsOne()
	{
		PlayerGameplay.Instance.PersistentLeader.Add(Owned(Gold1));

		// The first reported purchase is the saved hero; the second is one the save lacks.
		TestPurchases.CompletePurchase(PurchaseManager.ProductDailyLeader);
		Assert.Single(PlayerGameplay.Instance.PersistentLeader);
		TestPurchases.CompletePurchase(PurchaseManager.ProductDailyLeader);

		Assert.Equal(2, PlayerGameplay.Instance.PersistentLeader.Count);
		Assert.Contains(PlayerGameplay.Instance.LeadersUnlocked, l => l.LeaderType == Gold2);
	}
}

/// <summary>
/// The leaders' data the menu scenes hold (LeaderInformations): the six warrior leaders, two of
/// each rarity sold, each with its own spell.
/// </summary>
internal static class LeaderScene
{
	public const int Bronze1 = 1, Bronze2 = 2, Silver1 = 3, Silver2 = 4, Gold1 = 5, Gold2 = 6;

	public static void Stand()
	{
		StatsData leaders = ScriptableObject.CreateInstance<StatsData>();
		leaders.UnitsList.Add(Leader(Bronze1, LeaderRarity.Rarity1, CapacityType.LeaderCommon0));
		leaders.UnitsList.Add(Leader(Bronze2, LeaderRarity.Rarity1, CapacityType.LeaderCommon1));
		leaders.UnitsList.Add(Leader(Silver1, LeaderRarity.Rarity2, CapacityType.BaseLeaderFirstCapacity));
		leaders.UnitsList.Add(Leader(Silver2, LeaderRarity.Rarity2, CapacityType.BaseLeaderSecondCapacity));
		leaders.UnitsList.Add(Leader(Gold1, LeaderRarity.Rarity3, CapacityType.BaseLeaderThirdCapacity));
		leaders.UnitsList.Add(Leader(Gold2, LeaderRarity.Rarity3, CapacityType.BaseLeaderFourthCapacity));
		RunScene.Build<LeaderInformations>("LeaderInformations", l =>
		{
			l.Datas = leaders;
			l.XpLeaderPerLevel = new[] { 0, 1000, 2000, 3000, 4000 };
			l.MaterialUISwapColor = new Material(Shader.Find("UI/ColorSwap"));
		});
	}

	/// <summary>
	/// The leader data (Stand), the store (PurchaseManager, its static connection and restore
	/// counter cleared, as they outlive the engine), the back button and input managers, and the
	/// confirmation, summon room and leader reveal prefabs.
	/// </summary>
	public static void Store()
	{
		foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
		{
			typeof(PurchaseManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		typeof(PurchaseManager).GetField("s_goldLeaderCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		AdventureManager.Instance.CrownsWanted = new[] { 10, 20, 30 };

		Stand();
		RunScene.Build<PurchaseManager>("PurchaseManager");
		RunScene.Build<BackbtnManager>("BackbtnManager");
		RunScene.Build<InputsManager>("InputsManager");

		RunScene.Prefab<CanvasConfirmation>(ResourcesCollection.UI, ResourcesUI.CanvasConfirmation);
		RunScene.Prefab<SummonRoomCanvas>(ResourcesCollection.UI, ResourcesUI.SummonRoom, room =>
		{
			Animate(room, "PartOne", "PartTwo", "PartThree");
			room.GemPrefab.SizeSpeedFactor = 0.5f;
		});
		RunScene.Prefab<LeaderLootCanvas>(ResourcesCollection.UI, ResourcesUI.LeaderLootCanvas, loot =>
		{
			loot.RarityColors = new Color[4];
			loot.RaritySpritesFlag = loot.RaritySpritesFrame = loot.RaritySpritesSocle = new[] { RunScene.Blank, RunScene.Blank, RunScene.Blank, RunScene.Blank };
		});
	}

	/// <summary>
	/// The gem shop prefab: one leader box at 100 gems (first rarity only), the gem packs of 500,
	/// 1000 and 1500 gems and the starter and mercenary packs; setup runs before it is animated.
	/// </summary>
	public static GameObject ShopPrefab(Action<ShopCanvas> setup = null)
	{
		return RunScene.Build<ShopCanvas>("ShopCanvas", s =>
		{
			s.PriceLootBoxes = new[] { 100 };
			s.RaritiesPacks = new[] { new ShopCanvas.RarityPack { Rarities = new[] { 0f, 0f, 0f } } };
			string[] packs = { PurchaseManager.ProductPackGems0, PurchaseManager.ProductPackGems1, PurchaseManager.ProductPackGems2 };
			for (int i = 0; i < s.GemsButtons.Count; i++)
			{
				s.GemsButtons[i].GemsPack = packs[i];
				s.GemsButtons[i].GemsToGive = 500 * (i + 1);
				s.GemsButtons[i].GemIcon.Actions.Add(new ActorActionView { Name = "Shine", Animation = RunScene.Frames(), Duration = 0.3f, Sounds = new List<ActorSoundEvent>() });
			}
			s.StarterPackPriceText.ShopID = PurchaseManager.ProductStarterPack;
			s.MercenaryPackPriceText.ShopID = PurchaseManager.ProductMercenaryPack;
			setup?.Invoke(s);
			Animate(s);
		}, RunScene.Prefabs).gameObject;
	}

	/// <summary>The animated images under the object get one blank frame per state, as drawn by an artist.</summary>
	public static void Animate(Component root, params string[] states)
	{
		foreach (ActorViewUIStandAlone view in root.GetComponentsInChildren<ActorViewUIStandAlone>(true))
		{
			view.States = new List<ActorStateView>();
			foreach (string state in states.Length > 0 ? states : new[] { "Idle" })
			{
				view.States.Add(new ActorStateView { Name = state, Animation = RunScene.Frames() });
			}
		}
	}

	/// <summary>A leader of that type in the player's collection.</summary>
	public static LeaderInstance Owned(int type)
	{
		LeaderInstance leader = LeaderInformations.Instance.GetLeaderInstance(type);
		PlayerGameplay.Instance.LeadersUnlocked.Add(leader);
		return leader;
	}

	private static LeaderData Leader(int type, LeaderRarity rarity, CapacityType spell)
	{
		LeaderData data = ScriptableObject.CreateInstance<LeaderData>();
		data.LeaderType = type;
		data.Class = HeroClass.Warrior;
		data.Rarity = rarity;
		data.LeaderCapacity = spell;
		data.LifeMin = 100;
		data.DamageMin = 10;
		data.Variation = 10;
		data.LifeCost = data.DamageCost = 1;
		return data;
	}
}
