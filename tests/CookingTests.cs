/*
 * Drives the game through the Player's text commands and checks cooking: taps wear down a dish's
 * HP, cleared dishes pay and raise the cook level, the chef level-up spends money, and boss dishes
 * run against a timer. Each Fact hands a static scenario to GameProcess.Run with a save folder, so
 * static state starts fresh. Tests that need a prepared save run Setup in one load and the
 * scenario in a second load on the same folder. Scenarios read TCDataMgr.playData, components from
 * SceneBuilder.Get and the label text printed by "screen", and every one but Setup ends by
 * checking EngineLoop.ExceptionCount is zero.
 */
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>
/// Cooking by tapping and levelling the chef, through the scene as the Player builds it.
/// </summary>
public class CookingTests
{
	[Fact]
	public void TapsCookDishesThatPayAndRaiseTheCookLevel()
	{
		GameProcess.Run(typeof(CookingTests), nameof(CookByTapping), GameProcess.NewSave());
	}

	static void CookByTapping(string save)
	{
		Program.Start(save);
		// The same play-data object is read after each command, so later asserts see the values
		// the commands changed.
		var play = TCDataMgr.playData;
		Program.Run("tap 5");
		// Five touches of at least 100 each take at least 500 off the 1K dish; the label prints
		// what is left over the dish's full 1K.
		Assert.True(play.CookLeftHP <= new BigInteger(500));
		Assert.Contains("UICookBar/lblCookHP: " + play.CookLeftHP.ToStringFormat() + " / 1K\n", Program.Run("screen"));

		// Together with the earlier five touches, this makes the 45 counted in TapCount.
		Program.Run("tap 40");
		Program.Run("wait 2");
		Assert.Equal(new BigInteger(45), play.TapCount);
		// 1K and 2.5K of HP at 100 a touch (150 critical): two dishes, the third under way
		Assert.Equal(2UL, play.CookingCount);
		Assert.Equal(3, play.CookLevel);
		// The per-step counts summed over every food add up to the two dishes cooked.
		Assert.Equal(2, Singleton<TCDataMgr>.Instance.foodDataList.Sum(f => f.arCntStep.Sum()));
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/lblGameMoney: " + play.GameMoney.ToStringFormat() + "\n", screen);
		// 1500 + 2100 is a lower bound, not an exact sum, so extra pay from bonuses does not fail
		// it.
		Assert.True(play.GameMoney >= new BigInteger(1500 + 2100));
		Assert.Contains("UIGame/lblCookLevel: Lv.3\n", screen);
		// The reward label has moved past 1.5K, the first part of the lower bound above.
		Assert.DoesNotContain("UIGame/lblCookReward: 1.5K\n", screen);
		// the first certificate passive opens at cook level 3
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.pasvDataList[0].Level);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TouchesUnderAFullPanelDoNotCookAfterItCloses()
	{
		GameProcess.Run(typeof(CookingTests), nameof(TapUnderPanel), GameProcess.NewSave());
	}

	static void TapUnderPanel(string save)
	{
		Program.Start(save);
		// Opens full-screen menu panel 10, so the next 20 touches land on the panel and not on the
		// dish.
		Program.Run("click UIGame BtnMenuPressed 10");
		Program.Run("tap 20");
		Program.Run("click UIGame BtnMenuClosePressed");
		// The short wait lets any delayed touch handling run once the panel is closed; HP still at
		// the full 1000 and TapCount 0 show that none of it cooked.
		Program.Run("wait 0.2");
		Assert.Equal(new BigInteger(1000), TCDataMgr.playData.CookLeftHP);
		Assert.Equal(new BigInteger(0), TCDataMgr.playData.TapCount);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ChefLevelUpSpendsTheShownPriceAndNothingWithoutTheMoney()
	{
		GameProcess.Run(typeof(CookingTests), nameof(LevelUpChef), GameProcess.NewSave());
	}

	static void LevelUpChef(string save)
	{
		Program.Start(save);
		// A new save has no money, so this press must leave the level at 1 and the balance at 0.
		Program.Run("click CharMgr BtnLevelUpPressed");
		Assert.Equal(1, TCDataMgr.playData.CharLevel);
		Assert.Equal(new BigInteger(0), TCDataMgr.playData.GameMoney);

		Program.Run("tap 40");
		Program.Run("wait 1");
		// Spending is compared through UseMoney, not GameMoney, because a mission finished by the
		// level-up can pay into GameMoney at once.
		BigInteger spent = TCDataMgr.playData.UseMoney;
		Assert.Contains("CharMgr/lblLevelUpPrice: 1.5K\n", Program.Run("screen"));
		Program.Run("click CharMgr BtnLevelUpPressed");
		Assert.Equal(2, TCDataMgr.playData.CharLevel);
		// what is spent; a mission finished by the level-up may pay at once
		Assert.Equal(spent + new BigInteger(1500), TCDataMgr.playData.UseMoney);
		string screen = Program.Run("screen");
		Assert.Contains("CharMgr/lblCharLevel: Lv.2\n", screen);
		// After the level-up to 2 the panel shows strength 540 and the next price of 9K.
		Assert.Contains("CharMgr/lblCAbil: 540\n", screen);
		Assert.Contains("CharMgr/lblLevelUpPrice: 9K\n", screen);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void CookingPastThePriceTurnsTheChefButtonAndBadgeOnAndSpendingTurnsThemOff()
	{
		GameProcess.Run(typeof(CookingTests), nameof(ChefButtonFollowsMoney), GameProcess.NewSave());
	}

	static void ChefButtonFollowsMoney(string save)
	{
		Program.Start(save);
		var charMgr = SceneBuilder.Get<CharMgr>();
		// The menu badge for the upgrade-tool menu, which follows the same money check as the
		// level-up button.
		var badge = SceneBuilder.Get<UIGame>().arGoMenuBadge[(int)GAME_MENU.UPGRADE_TOOL];
		// A new save cannot afford the first price, so the button starts hidden.
		Assert.False(charMgr.goBtnLevelUp.activeSelf);
		Program.Run("tap 40");
		Program.Run("wait 2");
		Assert.True(charMgr.goBtnLevelUp.activeSelf);
		Assert.True(badge.activeSelf);
		Program.Run("click CharMgr BtnLevelUpPressed");    // 3.78K less 1.5K, under the next 9K
		Assert.False(charMgr.goBtnLevelUp.activeSelf);
		Assert.False(badge.activeSelf);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ThreeQuickLevelUpsOpenTheTimesTenAndHundredChoiceUntilTwoSecondsPass()
	{
		string save = GameProcess.NewSave();
		// Setup writes cook level 1, 10 billion money, strength 100 and a 1000-HP dish; the second
		// load plays on that save.
		GameProcess.Run(typeof(CookingTests), nameof(Setup), save, 1, "10000000000", "100", "1000");
		GameProcess.Run(typeof(CookingTests), nameof(ThreePresses), save);
	}

	static void ThreePresses(string save)
	{
		Program.Start(save);
		var charMgr = SceneBuilder.Get<CharMgr>();
		Program.Run("click CharMgr BtnLevelUpPressed");
		Program.Run("click CharMgr BtnLevelUpPressed");
		// After two presses the ×10/×100 choice is still closed; the third press inside the time
		// window opens it.
		Assert.False(charMgr.GetMultiOpen());
		Program.Run("click CharMgr BtnLevelUpPressed");
		Assert.True(charMgr.goGroupLvUp.activeSelf);

		// with a chef price discount, ×10 costs the next ten level prices, each one discounted
		TCDataMgr.playData.GamePrestige = 100;
		Program.Run("click PrestigeMgr UpgradePrestigeItem 3");
		float percent = Singleton<TPriceMgr>.Instance.GetTotalPercent();
		BigInteger price = TCDataMgr.playData.CurCPrice, cost = 0;
		// After three presses from level 1 the chef is at 4, so the loop prices levels 4 to 13:
		// each discounted current price is added, then CalcOrgCPrice gives the next undiscounted
		// price from the current one.
		for (int lv = 4; lv < 14; lv++)
		{
			cost += BigInteger.MultiplyFloat(price, percent);
			price = Singleton<TCDataMgr>.Instance.CalcOrgCPrice(lv, lv + 1, price);
		}
		Assert.Equal(cost.ToStringFormat(), charMgr.lblLvUp10.text);
		// the drawn mission must not be the chef level's, whose money reward would be paid on the way
		Singleton<TCDataMgr>.Instance.curMissionData.MssType = (int)MissionMgr.MissionType.C_LEVEL;
		// Exactly the summed cost, so a zero balance afterwards proves ×10 charges that sum and
		// nothing more.
		TCDataMgr.playData.GameMoney = cost;
		Program.Run("click CharMgr BtnLv10Pressed");
		Assert.Equal(14, TCDataMgr.playData.CharLevel);
		Assert.True(TCDataMgr.playData.GameMoney.IsZero);

		// Longer than the two seconds the choice stays open, so the group closes.
		Program.Run("wait 2.5");
		Assert.False(charMgr.goGroupLvUp.activeSelf);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void BossDishLeftAloneFailsBackALevelAndRetryStartsItAgain()
	{
		string save = GameProcess.NewSave();
		// Setup writes cook level 19, no money, strength 1000 and a 1000-HP dish, so one touch
		// clears that dish.
		GameProcess.Run(typeof(CookingTests), nameof(Setup), save, 19, "0", "1000", "1000");
		GameProcess.Run(typeof(CookingTests), nameof(BossFailAndRetry), save);
	}

	static void BossFailAndRetry(string save)
	{
		Program.Start(save);
		var cookMgr = SceneBuilder.Get<CookMgr>();
		// Clearing the level-19 dish takes the cook to 20, which starts a boss dish with its timer
		// and no retry button.
		Program.Run("tap 3");
		Program.Run("wait 1");
		Assert.Equal(20, TCDataMgr.playData.CookLevel);
		Assert.True(cookMgr.goBossTime.activeSelf);
		Assert.False(cookMgr.goBtnBossRetry.activeSelf);

		// left alone, the 30 s bar runs out
		Program.Run("wait 40");
		// A failed boss drops the cook level back to 19, hides the timer and shows the retry
		// button.
		Assert.Equal(19, TCDataMgr.playData.CookLevel);
		Assert.False(cookMgr.goBossTime.activeSelf);
		Assert.True(cookMgr.goBtnBossRetry.activeSelf);

		Program.Run("click CookMgr BtnBossRetryPressed");
		Assert.Equal(20, TCDataMgr.playData.CookLevel);
		Assert.True(cookMgr.goBossTime.activeSelf);
		// Retry brings back level 20 with the full 30.00 s on the timer.
		Assert.Equal("30.00", cookMgr.lblBossTime.text);

		// cleared in its last 0.2 s, the dish is won before its reward comes
		Program.Run("wait 29.85");
		// HP 1 lets the one touch that follows clear the boss dish just before the 30 s run out.
		TCDataMgr.playData.CookLeftHP = 1;
		Program.Run("tap 1");
		Program.Run("wait 1");
		Assert.Equal(21, TCDataMgr.playData.CookLevel);
		Assert.False(cookMgr.goBtnBossRetry.activeSelf);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void EveryTenthTouchHitsWithTheUnitTenPassiveAndTimedTapsCookAlone()
	{
		string save = GameProcess.NewSave();
		// Setup writes cook level 5, strength 100 and 100000 HP, so eleven small hits never clear
		// the dish and each hit can be read as a fall in HP.
		GameProcess.Run(typeof(CookingTests), nameof(Setup), save, 5, "0", "100", "100000");
		GameProcess.Run(typeof(CookingTests), nameof(TenthTouch), save);
	}

	static void TenthTouch(string save)
	{
		Program.Start(save);
		for (int i = 1; i <= 10; i++)
		{
			BigInteger hp = TCDataMgr.playData.CookLeftHP;
			Program.Run("tap 1");
			// The hit is the drop in CookLeftHP across one touch; at these sizes it fits in an
			// int.
			int hit = (int)(hp - TCDataMgr.playData.CookLeftHP);
			// strength 100, critical ×1.5; the passive of cook level 3 adds 10% on the tenth
			Assert.Contains(hit, i == 10 ? new[] { 110, 165 } : new[] { 100, 150 });
		}

		// the passive of cook level 5 cooks once every 7 s with the strength, no touch counted
		BigInteger left = TCDataMgr.playData.CookLeftHP;
		Program.Run("wait 7");
		// Exactly 100 means the timed cook lands with the bare strength, without the ×1.5
		// critical.
		Assert.Equal(left - new BigInteger(100), TCDataMgr.playData.CookLeftHP);
		// The timed cook leaves TapCount at the ten real touches.
		Assert.Equal(new BigInteger(10), TCDataMgr.playData.TapCount);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	/// <summary>A save with that cook level, money, strength and dish HP.</summary>
	static void Setup(string save, int cookLevel, string money, string strength, string hp)
	{
		Program.Start(save);
		var play = TCDataMgr.playData;
		// Both the current and the highest cook level are set, so the restarted game sees one
		// level.
		play.CookLevel = play.CookLevelMax = cookLevel;
		play.GameMoney = new BigInteger(money);
		play.CurCAbil = new BigInteger(strength);
		// The full and remaining HP are set together, so the dish starts whole at the given HP.
		play.CurCookHP = play.CookLeftHP = new BigInteger(hp);
		// "pause" comes before "quit" so these values reach the save that the next load reads.
		Program.Run("pause");
		Program.Run("quit");
	}
}
