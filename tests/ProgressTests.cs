/*
 * Plays cards, achievements, missions and daily attendance through Player commands, checking both
 * TCDataMgr's in-memory data and the rows ConnectDBMgr reads back from the database. Tests split
 * across two loads prepare the save in the first (a reached achievement, a day-seven attendance, a
 * collected day) and pause, then check on the next start what carried over or what a new day
 * opened. MoveToYesterday shifts both the play data and the attendance rows a day back, so that
 * the next start with network time counts as a new day. Find scans every live object for a
 * matching component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>
/// Cards, achievements, missions and attendance, played through the scene.
/// </summary>
public class ProgressTests
{
	/// <summary>
	/// Searches the components of every GameObject the engine loop holds; First throws when nothing
	/// matches, which fails the test.
	/// </summary>
	static T Find<T>(Func<T, bool> match) where T : Component
	{
		return EngineLoop.Objects.SelectMany(go => go.GetComponents<T>()).First(match);
	}

	/// <summary>
	/// Reads the singleton on each use, so it follows whatever instance the current load holds.
	/// </summary>
	static TCDataMgr Data { get { return Singleton<TCDataMgr>.Instance; } }

	/// <summary>Moves the last connect and today's attendance row back one day: the next start
	/// is a new day.</summary>
	static void MoveToYesterday()
	{
		// Both the in-memory last connect and the saved attendance dates go back by one day, so
		// the play data and the database rows agree on the shift.
		TCDataMgr.playData.LatestConnectN = TCDataMgr.playData.LatestConnectN.AddDays(-1);
		SceneBuilder.Get<ConnectDBMgr>().dbMgr.Execute("UPDATE AttendData SET AttendDate = AttendDate - ?", TimeSpan.TicksPerDay);
	}

	[Fact]
	public void ReachingACardsConditionGivesTheCardWithItsBonusPrestigeBadgeAndEffect()
	{
		GameProcess.Run(typeof(ProgressTests), nameof(CardByTaps), GameProcess.NewSave());
	}

	static void CardByTaps(string save)
	{
		Program.Start(save);
		// Card 2 (index 1) asks for 300 taps, pays 5 prestige and multiplies strength by 1.2.
		TCDataMgr.playData.TapCount = 299;
		BigInteger prestige = TCDataMgr.playData.GamePrestige;
		float abil = Singleton<CAbilMgr>.Instance.GetTotalPercent();
		Program.Run("tap 1");

		Assert.Equal(2, Data.cardDataList[1].IHave);
		Assert.Equal((prestige + 5).ToString(), TCDataMgr.playData.GamePrestige.ToString());
		// Float comparison to 3 decimal places: the total must be the earlier total times 1.2.
		Assert.Equal(abil * 1.2f, Singleton<CAbilMgr>.Instance.GetTotalPercent(), 3);
		// The card list item with index 2: its cover is off and its badge on once the card is won.
		var item = Find<CardItem>(c => c.itype == CardMgr.Index_Achieve && c.index == 2);
		Assert.False(item.goCover.activeSelf);
		Assert.True(item.goBadge.activeSelf);
		Assert.True(SceneBuilder.Get<UIGame>().arGoMenuBadge[(int)GAME_MENU.CARD].activeSelf);
		// A card effect is playing and its object is visible, alongside the "New card!" label.
		Assert.True(Find<GetCardEfc>(e => e.GetIsPlaying()).twpSelf.gameObject.activeSelf);
		Assert.Contains("CardMgr/getCardTextEfc/lblText: New card!\n", Program.Run("screen"));

		// Menu 8 holds the cards; this opens the details of card 2.
		Program.Run("click UIGame BtnMenuPressed 8");
		Program.Run("click CardMgr BtnCardPressed 0 2 0");
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/lblCardCond: Tap 300 times\n", screen);
		Assert.Contains("UIGame/lblCardRewPrs: 5\n", screen);
		Program.Run("click CardMgr BtnSelectTabItem 1");
		// Tab 1 and a step to the right show the dish cards of step 2.
		Program.Run("click CardMgr BtnRightPressed");
		Assert.Contains("CardMgr/lblCardMenu: Dish cards: step 2\n", Program.Run("screen"));

		// a second full load counts the owned cards and the prestige effects once
		ulong cards = Data.iCardAllCount;
		// ResetCheckLoad followed by SetDBMgr runs the full load again over the same data.
		Data.ResetCheckLoad();
		Data.SetDBMgr(SceneBuilder.Get<ConnectDBMgr>(), SceneBuilder.Get<CardMgr>());
		Assert.Equal(cards, Data.iCardAllCount);
		// One prestige effect per prestige row, so the reload did not add them a second time.
		Assert.Equal(Data.prestigeDataList.Count, Data.iPrsEffectList.Count);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void AReachedAchievementShowsItsRewardAfterARestartAndItsRewardRaisesTheLevel()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(ProgressTests), nameof(ReachCookLevel5), save);
		GameProcess.Run(typeof(ProgressTests), nameof(ClaimCookLevelAchievement), save);
	}

	static void ReachCookLevel5(string save)
	{
		Program.Start(save);
		// Cook level 4, so 40 touches clear a dish and reach level 5.
		TCDataMgr.playData.CookLevel = 4;
		Program.Run("tap 40");
		Assert.True(TCDataMgr.playData.CookLevelMax >= 5);
		// IHave 1 marks the achievement ready to claim, with its reward button shown.
		Assert.Equal(1, Data.achieveDataList[0].IHave);
		Assert.True(Find<AchieveItem>(a => a.index == 0).goBtnGetRew.activeSelf);
		Program.Run("pause");
		Program.Run("quit");
	}

	static void ClaimCookLevelAchievement(string save)
	{
		Program.Start(save);
		var item = Find<AchieveItem>(a => a.index == 0);
		Assert.True(item.goBtnGetRew.activeSelf);
		Assert.True(SceneBuilder.Get<UIGame>().arGoMenuBadge[(int)GAME_MENU.ACHIEVEMENT].activeSelf);

		ulong dia = TCDataMgr.playData.GameDiamond;
		// Claiming pays 5 diamonds, moves to level 2 with a target of 10, resets IHave to 0 and
		// shows goBtnGetRewFake in place of the reward button.
		Program.Run("click AchieveMgr BtnGetRewPressed 0");
		Assert.Equal(dia + 5, TCDataMgr.playData.GameDiamond);
		Assert.Equal(2, Data.achieveDataList[0].Level);
		Assert.Equal(10ul, Data.achieveDataList[0].TargetCond);
		Assert.Equal(0, Data.achieveDataList[0].IHave);
		Assert.True(item.goBtnGetRewFake.activeSelf);
		// The saved row already holds level 2, read back from the database.
		Assert.Equal(2, SceneBuilder.Get<ConnectDBMgr>().GetAchieveData()[0].Level);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void AMetMissionPaysItsRewardCountsAndDrawsTheNextOne()
	{
		GameProcess.Run(typeof(ProgressTests), nameof(ChefLevelMission), GameProcess.NewSave());
	}

	static void ChefLevelMission(string save)
	{
		Program.Start(save);
		CurMissionData data = Data.curMissionData;
		string screen = Program.Run("screen");
		// The description is the localized text with MssCond filled in, and the progress label
		// shows CurCond over MssCond.
		Assert.Contains("MissionMgr/lblDesc: " + string.Format(LocalizationText.GetText(data.Desc), data.MssCond) + "\n", screen);
		Assert.Contains(string.Format("MissionMgr/lblProgress: {0}/{1}\n", data.CurCond, data.MssCond), screen);

		// A chef-level mission one level away paying 7 diamonds; the last two types were 5 and now 2.
		data.MssType = (int)MissionMgr.MissionType.CH_LEVEL; data.SubType = 0; data.CurCond = 1; data.MssCond = 2; data.RewType = MissionMgr.REW_DIA; data.MssReward = 7;
		data.BefType1 = 5;
		SceneBuilder.Get<MissionMgr>().SetReward();
		// Enough money for the level-up; MissionCountMax 2 so that this mission takes it to 3,
		// which wins the three-missions card.
		TCDataMgr.playData.GameMoney = 100000;
		TCDataMgr.playData.MissionCountMax = 2;
		ulong dia = TCDataMgr.playData.GameDiamond;
		// The level-up raises the chef level by one, which moves CurCond from 1 to the MssCond of
		// 2 and finishes the mission.
		Program.Run("click CharMgr BtnLevelUpPressed");

		Assert.Equal(dia + 7, TCDataMgr.playData.GameDiamond);
		Assert.Equal(1, TCDataMgr.playData.MissionCount);
		Assert.Equal("3", TCDataMgr.playData.MissionCountMax.ToString());
		// the card of three missions (index 22)
		Assert.Equal(2, Data.cardDataList[22].IHave);
		Assert.Equal(0, data.GetRew);
		// The next draw avoids both remembered types, 2 and 5.
		Assert.DoesNotContain(data.MssType, new[] { 2, 5 });
		// The finished type moves into BefType1 and the old BefType1 into BefType2.
		Assert.Equal(2, data.BefType1);
		Assert.Equal(5, data.BefType2);
		// The new mission and the mission count are already in the database.
		CurMissionData saved = SceneBuilder.Get<ConnectDBMgr>().GetCurMissionData();
		Assert.Equal(data.MssType, saved.MssType);
		Assert.Equal(data.MssCond, saved.MssCond);
		Assert.Equal(1, SceneBuilder.Get<ConnectDBMgr>().GetPlayData().MissionCount);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void ANewDayOpensTheAttendancePopupAndAfterDaySevenTheLoopStartsAgainAGradeHigher()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(ProgressTests), nameof(DaySevenGot), save);
		GameProcess.Run(typeof(ProgressTests), nameof(NextDay), save);
	}

	static void DaySevenGot(string save)
	{
		Program.Start(save);
		// Day 7 with its reward taken (AttendGet 2, as set after a claim below); the shift to
		// yesterday makes the next start a new day.
		TCDataMgr.playData.AttendCount = 7;
		TCDataMgr.playData.AttendGet = 2;
		MoveToYesterday();
		Program.Run("pause");
		Program.Run("quit");
	}

	static void NextDay(string save)
	{
		Program.Start(save);
		Assert.True(TimeUtils.IsNetworkTime());
		var ui = SceneBuilder.Get<UIGame>();
		var attend = SceneBuilder.Get<AttendMgr>();
		Assert.True(ui.arGoPopup[(int)UIGame.ePopup.Attend].activeSelf);
		Assert.Equal(1, TCDataMgr.playData.AttendCount);
		// After day 7 the count starts again at 1 with the grade raised to 2, and the connect
		// count rises to 2.
		Assert.Equal(2, TCDataMgr.playData.AttendGrade);
		Assert.Equal(2ul, TCDataMgr.playData.ConnectCount);
		// the attendance card (two days) is given while the game starts
		Assert.Equal(2, Data.cardDataList[eCardCond.ATTENTION].IHave);
		// Today's mark sits on the first item, not yet collected.
		Assert.True(attend.arAttendItem[0].goCurday.activeSelf);
		Assert.False(attend.arAttendItem[0].goGetDone.activeSelf);

		ulong dia = TCDataMgr.playData.GameDiamond;
		// The command prints what the button method returns: True when paid.
		Assert.Equal("True\n", Program.Run("click AttendMgr BtnGetAttendPressed"));
		// The first day of the new loop pays 10 diamonds.
		Assert.Equal(dia + 10, TCDataMgr.playData.GameDiamond);
		Assert.True(attend.arAttendItem[0].goGetDone.activeSelf);
		Assert.Equal(2, SceneBuilder.Get<ConnectDBMgr>().GetPlayData().AttendGet);
		Assert.Equal(0, EngineLoop.ExceptionCount);
		Program.Run("quit");
	}

	[Fact]
	public void AnAchievementAtItsMaxLevelFinishes()
	{
		GameProcess.Run(typeof(ProgressTests), nameof(ClaimAtMaxLevel), GameProcess.NewSave());
	}

	static void ClaimAtMaxLevel(string save)
	{
		Program.Start(save);
		var data = Data.achieveDataList[0];
		// Level already at the maximum and IHave 1, so this claim is the last one.
		data.Level = data.MaxLevel;
		data.IHave = 1;
		ulong dia = TCDataMgr.playData.GameDiamond;
		Program.Run("click AchieveMgr BtnGetRewPressed 0");

		Assert.Equal(dia + data.RewCnt, TCDataMgr.playData.GameDiamond);
		// At the maximum level the claim sets IHave to 2 and leaves the level where it was; the
		// item shows its completed mark.
		Assert.Equal(2, data.IHave);
		Assert.Equal(data.MaxLevel, data.Level);
		var item = Find<AchieveItem>(a => a.index == 0);
		Assert.True(item.goComplete.activeSelf);
		Assert.False(item.goBtnGetRew.activeSelf);
		Assert.Equal(2, SceneBuilder.Get<ConnectDBMgr>().GetAchieveData()[0].IHave);
		Program.Run("quit");
	}

	[Fact]
	public void TheNextMissionIsDrawnByTheRatesAndNeverOfTheLastTwoTypes()
	{
		GameProcess.Run(typeof(ProgressTests), nameof(DrawMissions), GameProcess.NewSave());
	}

	static void DrawMissions(string save)
	{
		Program.Start(save);
		// A fixed seed makes the 80 draws repeat the same way on each run.
		UnityEngine.Random.InitState(9);
		// Far more money than 80 level-ups cost, so no press fails for lack of money.
		TCDataMgr.playData.GameMoney = new BigInteger("1000000000000000000000000000000");
		CurMissionData data = Data.curMissionData;
		var drawn = new HashSet<string>();
		for (int i = 0; i < 80; i++)
		{
			// The remembered type cycles through 1, 3, 4 and 5, twenty draws each.
			int ibef = new[] { 1, 3, 4, 5 }[i % 4];
			// Each pass resets the current mission to a chef-level one that the next level-up
			// finishes, so every press draws a new one.
			data.MssType = (int)MissionMgr.MissionType.CH_LEVEL; data.SubType = 0; data.GetRew = 0; data.BefType1 = ibef;
			data.CurCond = TCDataMgr.playData.CharLevel;
			data.MssCond = data.CurCond + 1;
			Program.Run("click CharMgr BtnLevelUpPressed");
			Assert.Equal(i + 1, TCDataMgr.playData.MissionCount);
			// The new type is neither 2, the type just finished, nor the remembered one.
			Assert.DoesNotContain(data.MssType, new[] { 2, ibef });
			// Records which type and sub-type were drawn after each remembered type.
			drawn.Add(ibef + ":" + data.MssType + "." + data.SubType);
		}
		// every row of every type other than the two excluded is drawn
		foreach (int ibef in new[] { 1, 3, 4, 5 })
			foreach (var row in Data.missionDataList.Where(m => m.MssType != 2 && m.MssType != ibef))
				Assert.Contains(ibef + ":" + row.MssType + "." + row.SubType, drawn);
		Program.Run("quit");
	}

	[Fact]
	public void AttendanceIsPaidOnceADay()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(ProgressTests), nameof(CollectTwice), save);
		GameProcess.Run(typeof(ProgressTests), nameof(SameDayAgain), save);
	}

	static void CollectTwice(string save)
	{
		Program.Start(save);
		// The first start of a new save opens the attendance popup.
		Assert.True(SceneBuilder.Get<UIGame>().arGoPopup[(int)UIGame.ePopup.Attend].activeSelf);
		ulong dia = TCDataMgr.playData.GameDiamond;
		Assert.Equal("True\n", Program.Run("click AttendMgr BtnGetAttendPressed"));
		// A second claim on the same day returns False and pays nothing, so the diamonds rise by
		// 10 once.
		Assert.Equal("False\n", Program.Run("click AttendMgr BtnGetAttendPressed"));
		Assert.Equal(dia + 10, TCDataMgr.playData.GameDiamond);
		Program.Run("pause");
		Program.Run("quit");
	}

	static void SameDayAgain(string save)
	{
		Program.Start(save);
		// A second start on the same day opens no popup and leaves the counts as they were.
		Assert.False(SceneBuilder.Get<UIGame>().arGoPopup[(int)UIGame.ePopup.Attend].activeSelf);
		Assert.Equal(1, TCDataMgr.playData.AttendCount);
		Assert.Equal(1ul, TCDataMgr.playData.ConnectCount);
		ulong dia = TCDataMgr.playData.GameDiamond;
		Assert.Equal("False\n", Program.Run("click AttendMgr BtnGetAttendPressed"));
		Assert.Equal(dia, TCDataMgr.playData.GameDiamond);
		Program.Run("quit");
	}

	[Fact]
	public void WithoutNetworkTimeANewDayGivesNoAttendance()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(ProgressTests), nameof(YesterdayNoServer), save);
		GameProcess.Run(typeof(ProgressTests), nameof(NoNetworkDay), save);
	}

	static void YesterdayNoServer(string save)
	{
		Program.Start(save);
		// Collects today's reward first, so only a new day could pay again.
		Program.Run("click AttendMgr BtnGetAttendPressed");
		MoveToYesterday();
		// a closed port
		PlayerPrefs.SetString("timeserver", "http://127.0.0.1:9/");
		// "pause" writes the time-server setting and the shifted dates to the save.
		Program.Run("pause");
		Program.Run("quit");
	}

	static void NoNetworkDay(string save)
	{
		Program.Start(save);
		// Without network time the shifted day is not taken as a new one: no popup, the counts
		// stay and a claim pays nothing.
		Assert.False(TimeUtils.IsNetworkTime());
		Assert.False(SceneBuilder.Get<UIGame>().arGoPopup[(int)UIGame.ePopup.Attend].activeSelf);
		Assert.Equal(1, TCDataMgr.playData.AttendCount);
		Assert.Equal(1ul, TCDataMgr.playData.ConnectCount);
		ulong dia = TCDataMgr.playData.GameDiamond;
		Assert.Equal("False\n", Program.Run("click AttendMgr BtnGetAttendPressed"));
		Assert.Equal(dia, TCDataMgr.playData.GameDiamond);
		Program.Run("quit");
	}
}
