/*
 * Drives the restaurant screen, the prestige upgrades and the new-restaurant reset through text
 * commands, then checks play data, scene objects and saved rows. Tests with more than one phase
 * pass one save directory to successive GameProcess.Run calls. A setup method such as SetCookLevel
 * or StrongChefAt199 writes the state, and the checking method reads it back after its own
 * Program.Start. Most phases end by asserting that EngineLoop.ExceptionCount stayed at zero.
 */
using System;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>
/// The new restaurant (prestige and the run started again), the restaurants screen and
/// the prestige upgrades, played through the scene.
/// </summary>
public class RestaurantTests
{
	/// <summary>
	/// Looks through the T components of every object in EngineLoop.Objects and returns the first
	/// match; First throws when nothing matches, which fails the test at the lookup.
	/// </summary>
	static T Find<T>(Func<T, bool> match) where T : Component
	{
		return EngineLoop.Objects.SelectMany(go => go.GetComponents<T>()).First(match);
	}

	static TCDataMgr Data { get { return Singleton<TCDataMgr>.Instance; } }

	/// <summary>A save at that cook level (and the highest one), with money and a staff level.</summary>
	static void SetCookLevel(string save, int ilevel)
	{
		Program.Start(save);
		TCDataMgr.playData.CookLevel = ilevel;
		TCDataMgr.playData.CookLevelMax = ilevel;
		TCDataMgr.playData.CharLevel = 20;
		TCDataMgr.playData.GameMoney = 5000000;
		TCDataMgr.playData.GamePrestige = 100;
		Program.Run("click ManageMgr BtnMarketStaffLevelUpGoldPressed 0");
		Program.Run("pause");
		Program.Run("quit");
	}

	/// <summary>Runs the command; gives the prestige of the cards it gave.</summary>
	static BigInteger CardPrestige(string command)
	{
		// Snapshots each card's IHave before the command; the loop pairs that snapshot with the
		// list by index, so the command must not reorder or shorten cardDataList.
		var owned = Data.cardDataList.Select(c => c.IHave).ToArray();
		Program.Run(command);
		BigInteger sum = 0;
		for (int i = 0; i < owned.Length; i++)
			if (owned[i] != 2 && Data.cardDataList[i].IHave == 2) sum = sum + Data.cardDataList[i].RewPrs;
		return sum;
	}

	[Fact]
	public void RestaurantsShowOwnedLockedAndNewOnesAndATapSelectsOne()
	{
		string save = GameProcess.NewSave();
		// The expectation is that cook level 199 and the large CurCAbil let ten taps in the next
		// phase clear the level-200 dish.
		GameProcess.Run(typeof(RestaurantTests), nameof(StrongChefAt199), save);
		GameProcess.Run(typeof(RestaurantTests), nameof(BrowseRestaurants), save);
	}

	static void StrongChefAt199(string save)
	{
		Program.Start(save);
		TCDataMgr.playData.CookLevel = 199;
		TCDataMgr.playData.CookLevelMax = 199;
		TCDataMgr.playData.CurCAbil = new BigInteger("1000000000000");
		Program.Run("pause");
		Program.Run("quit");
	}

	static void BrowseRestaurants(string save)
	{
		Program.Start(save);
		// Items are fetched by their index field, not by scene order, so items[i] is the
		// restaurant with index i.
		var items = Enumerable.Range(0, 3).Select(i => Find<ResItem>(r => r.index == i)).ToArray();
		// the first is in use, the one of level 100 opened at the start, the one of level 200 locked
		Assert.True(items[0].goUse.activeSelf);
		Assert.False(items[1].goCover.activeSelf);
		Assert.True(items[2].goCover.activeSelf);

		Program.Run("click UIGame BtnMenuPressed 3");
		items[2].BtnResPressed();
		Assert.True(items[2].goSelect.activeSelf);
		Assert.False(items[0].goSelect.activeSelf);
		string screen = Program.Run("screen");
		Assert.Contains("ResMgr/lblResName: Sky diner\n", screen);
		Assert.Contains("ResMgr/lblResDesc: Reach cook level 200\n", screen);

		// beating the level-200 dish opens it, with its badges
		Program.Run("tap 10");
		Assert.True(TCDataMgr.playData.CookLevel > 200);
		Assert.Equal(2, Data.resDataList[2].IHave);
		Assert.False(items[2].goCover.activeSelf);
		Assert.True(items[2].goBadge.activeSelf);
		Assert.True(SceneBuilder.Get<CardMgr>().arTabBadge[CardMgr.Index_City].activeSelf);
		screen = Program.Run("screen");
		Assert.Contains("UIGame/lblToastMid: Sky diner is open!\n", screen);
		Assert.Contains("ResMgr/lblResDesc: Cook reward 20%\\nStaff income 10%\n", screen);

		// A second press on the opened, selected item puts it in use, clears its badge and stores
		// 2 as CitySelected in the saved customize data.
		items[2].BtnResPressed();
		Assert.True(items[2].goUse.activeSelf);
		Assert.False(items[0].goUse.activeSelf);
		Assert.False(items[2].goBadge.activeSelf);
		Assert.Equal(2, SceneBuilder.Get<ConnectDBMgr>().GetCustomizeData().CitySelected);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void APrestigeUpgradeSpendsPointsAndRaisesItsBonus()
	{
		GameProcess.Run(typeof(RestaurantTests), nameof(UpgradeStrength), GameProcess.NewSave());
	}

	static void UpgradeStrength(string save)
	{
		Program.Start(save);
		// item 0: strength +10 % at level 1, price 10
		TCDataMgr.playData.GamePrestige = 100;
		float abil = Singleton<CAbilMgr>.Instance.GetTotalPercent();
		// Item 0 at level 0 costs 10 of the 100 points, leaving 90. Its first level adds 0.1 to
		// the total percent, compared to three decimals, and saved row ID 1 records level 1 with a
		// next price of 20.
		Program.Run("click PrestigeMgr UpgradePrestigeItem 0");

		Assert.Equal("90", TCDataMgr.playData.GamePrestige.ToString());
		Assert.Equal(1, Data.prestigeDataList[0].Level);
		Assert.Equal(abil + 0.1f, Singleton<CAbilMgr>.Instance.GetTotalPercent(), 3);
		Assert.Contains("UIGame/lblGamePrestige: 90\n", Program.Run("screen"));
		var row = SceneBuilder.Get<ConnectDBMgr>().GetPrestigeData().First(p => p.ID == 1);
		Assert.Equal(1, row.Level);
		Assert.Equal("20", row.CurPrice);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void BelowLevel101TheFakeButtonShowsAndNothingResets()
	{
		GameProcess.Run(typeof(RestaurantTests), nameof(NewRestaurantAt100), GameProcess.NewSave());
	}

	static void NewRestaurantAt100(string save)
	{
		Program.Start(save);
		var prestige = SceneBuilder.Get<PrestigeMgr>();
		Assert.True(prestige.goBtnNewRestaurantFake.activeSelf);
		Assert.False(prestige.goBtnNewRestaurant.activeSelf);
		TCDataMgr.playData.CookLevel = 100;
		TCDataMgr.playData.GameMoney = 1234;
		string before = TCDataMgr.playData.GamePrestige.ToString();

		// At cook level 100 the popup offers 0 prestige. Neither the Yes button nor a direct
		// NewRestaurant(False) changes the count, the level, the money or the prestige.
		Program.Run("click UIGame BtnNewResPressed");
		Assert.Contains("UIGame/lblNewResPrs: 0\n", Program.Run("screen"));
		Program.Run("click UIGame BtnNewResYesPressed");
		Program.Run("click PrestigeMgr NewRestaurant False");
		Assert.Equal(0ul, TCDataMgr.playData.NewResCount);
		Assert.Equal(100, TCDataMgr.playData.CookLevel);
		Assert.Equal("1234", TCDataMgr.playData.GameMoney.ToString());
		Assert.Equal(before, TCDataMgr.playData.GamePrestige.ToString());
		Program.Run("quit");
	}

	[Fact]
	public void TheNewRestaurantButtonsKeepToolsCardsAndPrestigeItems()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(RestaurantTests), nameof(SetCookLevel), save, 101);
		GameProcess.Run(typeof(RestaurantTests), nameof(NewRestaurantByButtons), save);
	}

	static void NewRestaurantByButtons(string save)
	{
		Program.Start(save);
		// The upgrade is bought before the snapshots, so before is already 10 lower. The reset is
		// then checked for keeping the upgrade's level and bonus.
		Program.Run("click PrestigeMgr UpgradePrestigeItem 0");
		var owned = Data.cardDataList.Where(c => c.IHave == 2).Select(c => c.ID).ToArray();
		int ikitchen = Data.iKitchenCount;
		float abil = Singleton<CAbilMgr>.Instance.GetTotalPercent();
		BigInteger before = TCDataMgr.playData.GamePrestige;
		BigInteger avail = SceneBuilder.Get<PrestigeMgr>().GetAvailablePrestige(101);

		Program.Run("click UIGame BtnNewResPressed");
		Assert.Contains("UIGame/lblNewResPrs: " + avail.ToStringFormat() + "\n", Program.Run("screen"));
		BigInteger cards = CardPrestige("click UIGame BtnNewResYesPressed");

		// The run restarts at cook and chef level 1 with no money and no staff levels.
		// CookLevelMax keeps 101, the saved NewResCount becomes 1 and the popup closes.
		Assert.Equal(1ul, TCDataMgr.playData.NewResCount);
		Assert.Equal(1, TCDataMgr.playData.CookLevel);
		Assert.Equal(1, TCDataMgr.playData.CharLevel);
		Assert.Equal("0", TCDataMgr.playData.GameMoney.ToString());
		Assert.Equal(0, Data.manageDataList[0].Level);
		Assert.Equal(101, TCDataMgr.playData.CookLevelMax);
		Assert.False(SceneBuilder.Get<PrestigeMgr>().goBtnNewRestaurant.activeSelf);
		Assert.Contains("UIGame/lblCookLevel: Lv.1\n", Program.Run("screen"));
		Assert.Equal(1ul, SceneBuilder.Get<ConnectDBMgr>().GetPlayData().NewResCount);
		Assert.False(SceneBuilder.Get<UIGame>().arGoPopup[(int)UIGame.ePopup.NewRes].activeSelf);
		// Expected prestige is before plus the offer plus the card prestige, for example 90 + 50 +
		// 5 = 145.
		Assert.Equal((before + avail + cards).ToString(), TCDataMgr.playData.GamePrestige.ToString());
		Assert.Equal(1, Data.prestigeDataList[0].Level);
		Assert.Equal(abil, Singleton<CAbilMgr>.Instance.GetTotalPercent(), 3);
		Assert.All(owned, id => Assert.Equal(2, Data.cardDataList.First(c => c.ID == id).IHave));
		Assert.Equal(ikitchen, Data.iKitchenCount);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void TooFewPrestigePointsChangeNothing()
	{
		GameProcess.Run(typeof(RestaurantTests), nameof(UpgradeWithoutPoints), GameProcess.NewSave());
	}

	static void UpgradeWithoutPoints(string save)
	{
		Program.Start(save);
		// 5 points is below item 0's price of 10, so the purchase is refused with the message and
		// nothing changes.
		TCDataMgr.playData.GamePrestige = 5;
		float abil = Singleton<CAbilMgr>.Instance.GetTotalPercent();
		Program.Run("click PrestigeMgr UpgradePrestigeItem 0");

		Assert.Equal("5", TCDataMgr.playData.GamePrestige.ToString());
		Assert.Equal(0, Data.prestigeDataList[0].Level);
		Assert.Equal(abil, Singleton<CAbilMgr>.Instance.GetTotalPercent(), 3);
		Assert.True(SceneBuilder.Get<UIGame>().arGoPopup[(int)UIGame.ePopup.Message].activeSelf);
		Assert.Contains("UIGame/lblMessage: Not enough prestige.\n", Program.Run("screen"));
		Program.Run("quit");
	}
}
