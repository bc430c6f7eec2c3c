/*
 * Plays the shop, drinks, fairies, rewarded ads, cash purchases and welcome-back rewards through
 * commands, checking currencies, counters, timers and labels.
 * RewardBasedVideoAd.Instance.FinishNextView lets the next ad finish, and
 * Purchasing.AnswerPaidForTest makes the purchase that follows go through. Without these calls, an
 * ad or a cash item pays nothing. Random.InitState fixes the drink and toaster draws. Field reads
 * the toaster's drawn reward, which is not public, by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using ScottGarland;
using Stores.Renmevex;
using UnityEngine;
using Xunit;

/// <summary>
/// Shop, drinks, fairies, rewarded ads and notification rewards, played as the Player plays them.
/// </summary>
public class ShopTests
{
	static UIGame UI { get { return SceneBuilder.Get<UIGame>(); } }

	/// <summary>
	/// True when the popup of that kind is active in UIGame's popup array.
	/// </summary>
	static bool Popup(UIGame.ePopup popup) { return UI.arGoPopup[(int)popup].activeSelf; }

	/// <summary>
	/// Progress label, such as "1 / 1", of the achievement item at that position among AchieveMgr's
	/// children.
	/// </summary>
	static string Achievement(int index) { return SceneBuilder.Get<AchieveMgr>().GetComponentsInChildren<AchieveItem>()[index].lblProgress.text; }

	static T Field<T>(object target, string name)
	{
		// Reads a non-public instance field by name. A wrong name makes GetField return null, and
		// the test fails with an exception.
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void DiamondItemsApplyAndTheBoostRunsOnAfterARestart()
	{
		string save = GameProcess.NewSave();
		// The first phase returns the boost time left, so the second phase can check that the
		// timer only went down and did not restart at 4 h.
		int left = (int)GameProcess.Run(typeof(ShopTests), nameof(BuyBoostAndUpgrade), save);
		GameProcess.Run(typeof(ShopTests), nameof(BoostRunsOn), save, left);
	}

	static int BuyBoostAndUpgrade(string save)
	{
		Program.Start(save);
		TCDataMgr.playData.GameDiamond = 200;
		Program.Run("click UIGame BtnMenuPressed 4");
		Program.Run("click ShopMgr BtnSelectTabItem 0");
		// Items 1 and 2 of tab 0 cost 150 together, taking 200 diamonds to 50. Between them they
		// raise the cook reward, set the cash box to 3 h, give card 23 and start a 4 h boost of
		// 14400 s.
		Program.Run("click ShopMgr BtnBuyShopPressed 0 1");
		Program.Run("click ShopMgr BtnBuyShopPressed 0 2");
		Assert.Equal(50ul, TCDataMgr.playData.GameDiamond);
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/lblGameDiamond: 50\n", screen);
		Assert.Contains("UIGame/lblCookReward: 4.5K\n", screen);
		Assert.Contains("lblDesc: The cash box holds 3 h\n", screen);
		Assert.Equal(2, Singleton<TCDataMgr>.Instance.cardDataList[23].IHave);    // the cash-box level card, at once
		Assert.Equal(4 * 3600, SceneBuilder.Get<UseTimeMgr>().boostLeftTimeList[UseTimeMgr.BOOST_CREWARD].LeftTime);

		Program.Run("wait 3");
		int left = SceneBuilder.Get<UseTimeMgr>().boostLeftTimeList[UseTimeMgr.BOOST_CREWARD].LeftTime;
		// After a 3 s wait the boost should be 2 to 4 s lower, 14396 to 14398, which leaves room
		// for frame timing.
		Assert.InRange(left, 4 * 3600 - 4, 4 * 3600 - 2);
		Program.Run("pause");
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
		return left;
	}

	static void BoostRunsOn(string save, int left)
	{
		Program.Start(save);
		// After the restart the boost lies between 1 s and the saved value, and the upgrade level,
		// buy count and diamonds are loaded back from the save.
		Assert.InRange(SceneBuilder.Get<UseTimeMgr>().boostLeftTimeList[UseTimeMgr.BOOST_CREWARD].LeftTime, 1, left);
		Assert.Contains("UIGame/lblCookReward: 4.5K\n", Program.Run("screen"));
		Assert.Equal(2, Singleton<TCDataMgr>.Instance.shopUpgradeDataList[0].Level);
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.shopDataWList[0][1].BuyCount);
		Assert.Equal(50ul, TCDataMgr.playData.GameDiamond);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void DrinkEventGivesTheChosenDrinkAndCountsIt()
	{
		GameProcess.Run(typeof(ShopTests), nameof(TakeCoffee), GameProcess.NewSave());
	}

	static void TakeCoffee(string save)
	{
		Program.Start(save);
		var mission = Singleton<TCDataMgr>.Instance.curMissionData;
		// The current mission becomes a drink mission needing 2, with no progress, so one drink
		// shows as 1.
		mission.MssType = (int)MissionMgr.MissionType.E_DRINK;
		mission.SubType = mission.CurCond = mission.GetRew = 0;
		mission.MssCond = 2;
		Random.InitState(3);    // draws coffee first
		Program.Run("click DrinkMgr BtnEventPressed");
		Assert.True(Popup(UIGame.ePopup.Drink));
		// Pressing the event opens the drink popup, disables the event button behind a 5-minute
		// timer and counts one drink.
		Assert.False(SceneBuilder.Get<DrinkMgr>().btnEvent.isEnabled);
		Assert.Contains("DrinkMgr/lblEventTime: 05:00\n", Program.Run("screen"));
		Assert.Equal(1ul, TCDataMgr.playData.DrinkCount);

		Program.Run("click UIGame BtnDrinkPressed 0");
		Assert.Contains("UIGame/lblSurprise: Coffee: 5 auto taps for 30 s\n", Program.Run("screen"));
		Program.Run("click UIGame BtnSurpriseGetPressed");
		Assert.False(Popup(UIGame.ePopup.Surprise));
		// Taking the coffee starts skill 2. Its auto taps earn money within 4 s and advance the
		// mission and achievement 3.
		Assert.True(SceneBuilder.Get<UseTimeMgr>().GetSkillUsing(2));
		Program.Run("wait 4");
		Assert.True(TCDataMgr.playData.GameMoney > 0);
		Assert.Equal(1, mission.CurCond);
		Assert.Equal("1 / 1", Achievement(3));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void FairiesFlyOnceTheTutorialAllowsAndPayTheirReward()
	{
		GameProcess.Run(typeof(ShopTests), nameof(TapBothFairies), GameProcess.NewSave());
	}

	static void TapBothFairies(string save)
	{
		Program.Start(save);
		var fairy = SceneBuilder.Get<FairyMgr>();
		var toaster = SceneBuilder.Get<FairyFakeMgr>();
		// Every appear time is set to 1 s before ResetFairy, so the fairy is due within seconds
		// once it is allowed.
		fairy.fFairyAppearFirstMin = fairy.fFairyAppearFirstMax = fairy.fFairyAppearMin = fairy.fFairyAppearMax = 1;
		fairy.ResetFairy();
		Program.Run("wait 12");
		Assert.False(fairy.ptcTrace.isPlaying);    // the tutorial has not allowed it yet

		Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount = 1;    // the auto-tap skill was used
		Program.Run("wait 11");
		Assert.True(fairy.ptcTrace.isPlaying);
		Program.Run("click FairyMgr OnTouchFairy");
		Assert.True(Popup(UIGame.ePopup.Fairy));
		// The popup's reward label is parsed as the number of diamonds to expect. The appear time
		// then moves to 1200 s, so the fairy is not due again during the rest of the test.
		ulong shown = ulong.Parse(UI.lblFairyReward.text);
		fairy.fFairyAppearMin = fairy.fFairyAppearMax = 1200;
		Program.Run("click UIGame BtnFairyNoPressed");
		Assert.Equal(shown, TCDataMgr.playData.GameDiamond);
		Assert.True(Popup(UIGame.ePopup.FairyR));

		toaster.fFairyAppearMin = toaster.fFairyAppearMax = 1;
		toaster.ResetFairy();
		Program.Run("wait 3");
		Assert.True(toaster.ptcTrace.isPlaying);
		Program.Run("click FairyFakeMgr OnTouchFairy");
		Assert.True(Popup(UIGame.ePopup.Fairy));
		// The toaster's private iSelectedReward decides what it pays: 1 gives 100 diamonds, 2
		// gives 100 prestige and 0 gives money. The three asserts check that only the chosen
		// reward arrived.
		int reward = Field<int>(toaster, "iSelectedReward");
		Program.Run("click UIGame BtnFairyNoPressed");
		Assert.Equal(shown + (reward == 1 ? 100ul : 0ul), TCDataMgr.playData.GameDiamond);
		Assert.Equal(reward == 2 ? new BigInteger(100) : new BigInteger(0), TCDataMgr.playData.GamePrestige);
		Assert.Equal(reward == 0, TCDataMgr.playData.GameMoney > 0);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void WatchedAdPaysItsRewardAndCountsTheAd()
	{
		GameProcess.Run(typeof(ShopTests), nameof(WatchShopAd), GameProcess.NewSave());
	}

	static void WatchShopAd(string save)
	{
		Program.Start(save);
		Program.Run("wait 1");    // the ad loads
		Program.Run("click UIGame BtnMenuPressed 4");
		Program.Run("click ShopMgr BtnSelectTabItem 1");
		// With the next view set to finish, the ad item, item 0 of tab 1, pays 5 diamonds and
		// counts toward achievement 4.
		RewardBasedVideoAd.Instance.FinishNextView();
		Program.Run("click ShopMgr BtnBuyShopPressed 1 0");
		Program.Run("wait 1");
		Assert.Equal(5ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(1ul, TCDataMgr.playData.AdsCount);
		Assert.Equal("1 / 1", Achievement(4));
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.shopDataWList[1][0].BuyCount);
		// the next diamond ad waits 20 minutes, on the shop and the kitchen buttons
		Assert.InRange(SceneBuilder.Get<ShopMgr>().leftTimeList[0].LeftTime, 1198, 1200);
		Assert.False(SceneBuilder.Get<KitchenMgr>().goBtnGetDia.activeSelf);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void NotificationRewardIsPaidByTheTimeAway()
	{
		GameProcess.Run(typeof(ShopTests), nameof(PauseAndComeBack), GameProcess.NewSave());
	}

	static void PauseAndComeBack(string save)
	{
		// Standard error is redirected while the game starts so its log can be searched, and the
		// finally block restores it even if start throws.
		var err = System.Console.Error;
		var log = new System.IO.StringWriter();
		System.Console.SetError(log);
		try { Program.Start(save); }
		finally { System.Console.SetError(err); }
		Assert.Contains("Notification: CancelNotificationAll", log.ToString());    // the start's check reaches the phone
		Program.Run("pause");
		// Pausing records reward row 0 in "notirew". Coming back at once pays nothing and removes
		// the key.
		Assert.Equal(0, PlayerPrefs.GetInt("notirew", -1));
		Program.Run("resume");
		Assert.Equal(0ul, TCDataMgr.playData.GameDiamond);    // back before the short reminder
		Assert.Equal(-1, PlayerPrefs.GetInt("notirew", -1));

		Program.Run("pause");
		// Moving "notirewtime" 4 hours back pays row 0: 5 diamonds, the welcome message and an
		// ICount of 1.
		PlayerPrefs.SetString("notirewtime", TimeUtils.NowInstant().AddHours(-4).Ticks.ToString());
		Program.Run("resume");
		Assert.Equal(5ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal("Welcome back! 5 diamonds", UI.lblMessage.text);
		Assert.True(Popup(UIGame.ePopup.Message));
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.notiRewDataList[0].ICount);

		Program.Run("pause");    // the row paid least often goes next
		Assert.Equal(1, PlayerPrefs.GetInt("notirew", -1));
		PlayerPrefs.SetString("notirewtime", TimeUtils.NowInstant().AddHours(-25).Ticks.ToString());
		// With the time moved 25 h back for row 1, the expected money is the reward times 60 times
		// the gold percent, computed before resume.
		BigInteger reward = BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false), 60 * Singleton<TGoldMgr>.Instance.GetTotalPercent());
		Program.Run("resume");
		Assert.Equal(reward, TCDataMgr.playData.GameMoney);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void UnpaidCashItemGivesNothingAndOnlyAPaidOneGivesItsDiamonds()
	{
		GameProcess.Run(typeof(ShopTests), nameof(BuyDiamondPack), GameProcess.NewSave());
	}

	static void BuyDiamondPack(string save)
	{
		Program.Start(save);
		// Without a paid answer the cash item shows the failure toast and leaves diamonds and buy
		// count at 0; after AnswerPaidForTest the same press gives 100 diamonds.
		Program.Run("click ShopMgr BtnBuyShopPressed 1 1");
		Assert.Contains("UIGame/lblToast: The purchase did not go through.\n", Program.Run("screen"));
		Assert.Equal(0ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, Singleton<TCDataMgr>.Instance.shopDataWList[1][1].BuyCount);

		Purchasing.AnswerPaidForTest();
		Program.Run("click ShopMgr BtnBuyShopPressed 1 1");
		Assert.Equal(100ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.shopDataWList[1][1].BuyCount);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TheCashItemStaysUnpaidThroughTheStartsClickAndTheAdCallback()
	{
		GameProcess.Run(typeof(ShopTests), nameof(CashItemByOtherPaths), GameProcess.NewSave());
	}

	static void CashItemByOtherPaths(string save)
	{
		Program.Start(save);
		Assert.Throws<System.ArgumentException>(() => Program.Run("click ShopMgr GetItem 1 1"));    // not a button
		// The ad callback pays nothing for the cash item's index, but index 0 of tab 1 still pays
		// 5.
		Program.Run("click ShopMgr ShopAdsComplete 1 1");
		Assert.Equal(0ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, Singleton<TCDataMgr>.Instance.shopDataWList[1][1].BuyCount);
		Program.Run("click ShopMgr ShopAdsComplete 1 0");    // the diamond ad is given
		Assert.Equal(5ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AToasterTapWhileBothFairiesFlyShowsAndPaysTheToastersReward()
	{
		GameProcess.Run(typeof(ShopTests), nameof(TapToasterWhileBothFly), GameProcess.NewSave());
	}

	static void TapToasterWhileBothFly(string save)
	{
		Program.Start(save);
		var fairy = SceneBuilder.Get<FairyMgr>();
		var toaster = SceneBuilder.Get<FairyFakeMgr>();
		Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount = 1;
		fairy.fFairyAppearFirstMin = fairy.fFairyAppearFirstMax = fairy.fFairyAppearMin = fairy.fFairyAppearMax = 1;
		toaster.fFairyAppearMin = toaster.fFairyAppearMax = 1;
		Random.InitState(3);    // the toaster draws gold
		fairy.ResetFairy();
		toaster.ResetFairy();
		// Waits in 1 s steps, at most 30 of them, until both fairies are flying.
		for (int i = 0; i < 30 && !(fairy.ptcTrace.isPlaying && toaster.ptcTrace.isPlaying); i++)
			Program.Run("wait 1");
		Assert.True(fairy.ptcTrace.isPlaying && toaster.ptcTrace.isPlaying);
		Program.Run("click FairyFakeMgr OnTouchFairy");
		Assert.Equal(0, Field<int>(toaster, "iSelectedReward"));
		// The toaster's money reward shows as 1.5K on both labels. Declining the ad pays exactly
		// that and no diamonds.
		Assert.Equal("1.5K", UI.lblFairyReward.text);
		Assert.Equal("1.5K", UI.lblFairyRewardAds.text);    // no ad bonus
		Program.Run("click UIGame BtnFairyNoPressed");
		Assert.Equal("1.5K", TCDataMgr.playData.GameMoney.ToStringFormat());
		Assert.Equal(0ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal("1.5K", UI.lblFairyR.text);
		Assert.True(fairy.ptcTrace.isPlaying);    // the diamond fairy flies on
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TooFewDiamondsOpenTheDiamondPanelAndSpendNothing()
	{
		GameProcess.Run(typeof(ShopTests), nameof(BuyWithoutDiamonds), GameProcess.NewSave());
	}

	static void BuyWithoutDiamonds(string save)
	{
		Program.Start(save);
		// 49 diamonds is too few for item 0 of tab 0. The press opens the diamond popup instead,
		// spends nothing and starts no boost.
		TCDataMgr.playData.GameDiamond = 49;
		Program.Run("click ShopMgr BtnBuyShopPressed 0 0");
		Assert.True(Popup(UIGame.ePopup.DiaBuy));
		Assert.Equal(49ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, SceneBuilder.Get<UseTimeMgr>().boostLeftTimeList[UseTimeMgr.BOOST_CABIL].LeftTime);
		Assert.False(Singleton<CAbilMgr>.Instance.GetBoost());

		Program.Run("click UIGame BtnDiaBuyPressed");    // the panel leads to the shop
		Assert.Equal((int)GAME_MENU.SHOP, UI.GetCurPanel());
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void DrinkPaysItsAdTierOnlyAfterAWatchedAd()
	{
		GameProcess.Run(typeof(ShopTests), nameof(GoldDrinks), GameProcess.NewSave());
	}

	static void GoldDrinks(string save)
	{
		Program.Start(save);
		// Runs the drink twice, first with the ad left unfinished and then with FinishNextView, so
		// only the second round pays the ad tier.
		foreach (bool watched in new[] { false, true })
		{
			// Each round resets the event and uses the same seed, so both rounds draw the same
			// gold drink.
			SceneBuilder.Get<DrinkMgr>().ResetNewEventInfo();
			Random.InitState(2);    // draws gold first
			Program.Run("click DrinkMgr BtnEventPressed");
			Program.Run("click UIGame BtnDrinkPressed 0");
			string free = UI.lblSurprise.text, ads = UI.lblSurpriseAds.text;
			// The two tiers must differ, or the check below could not tell which one was paid.
			Assert.NotEqual(free, ads);
			BigInteger before = TCDataMgr.playData.GameMoney;
			if (watched) RewardBasedVideoAd.Instance.FinishNextView();
			Program.Run("click UIGame BtnSurpriseAdsPressed");
			Program.Run("wait 1");
			Assert.Equal(watched ? ads : free, UI.lblAdsRewDesc.text);
			Program.Run("click UIGame BtnAdsRewPressed");
			// The money gained, formatted like the labels, equals the tier shown in the reward
			// popup.
			Assert.Equal(watched ? ads : free, (TCDataMgr.playData.GameMoney - before).ToStringFormat());
		}
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void UnfinishedAdGivesNoRewardAndSaysSo()
	{
		GameProcess.Run(typeof(ShopTests), nameof(SkipShopAd), GameProcess.NewSave());
	}

	static void SkipShopAd(string save)
	{
		Program.Start(save);
		Program.Run("wait 1");
		Program.Run("click ShopMgr BtnBuyShopPressed 1 0");
		Program.Run("wait 1");
		// An unfinished ad pays and counts nothing, and a message says the ad could not be shown.
		Assert.Equal(0ul, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0ul, TCDataMgr.playData.AdsCount);
		Assert.Equal("0 / 1", Achievement(4));
		Assert.True(Popup(UIGame.ePopup.Message));
		Assert.Equal("The ad could not be shown.", UI.lblMessage.text);
		Assert.Equal(0, SceneBuilder.Get<ShopMgr>().leftTimeList[0].LeftTime);    // no wait: it may be tried again
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}
}
