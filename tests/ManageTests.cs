using System;
using System.IO;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>Staff (managers) and their income while away; save and resume.</summary>
public class ManageTests
{
	[Fact]
	public void HiredStaffPaysOnItsTimerAndLevelsUpByTen()
	{
		GameProcess.Run(typeof(ManageTests), nameof(Hire), GameProcess.NewSave());
	}

	[Fact]
	public void PauseSavesAndARestartTwoHoursLaterPaysTheCashBox()
	{
		string save = NewSave();
		GameProcess.Run(typeof(ManageTests), nameof(HireAndPause), save, 0);
		MoveBack(save, 2);
		// Saved 6000, then the cash box: 2 h hold 1439 cycles of 5.00005 s (MTimeMgr's start value) of 500.
		Assert.Equal("725500", GameProcess.Run(typeof(ManageTests), nameof(Restart), save, "719K"));
	}

	[Fact]
	public void AwayIncomeIsCappedCountsRowsBeforeTheFirstUnownedAndNeedsNetworkTime()
	{
		string save = NewSave(), offline = GameProcess.NewSave();
		GameProcess.Run(typeof(ManageTests), nameof(HireAndPause), save, 3);
		foreach (string f in Directory.GetFiles(save)) File.Copy(f, Path.Combine(offline, Path.GetFileName(f)));
		File.AppendAllText(Path.Combine(offline, "PlayerPrefs.txt"), "timeserver\thttp://127.0.0.1:1/\n");
		MoveBack(save, 5);
		MoveBack(offline, 2);
		// 2 h of the first row only: not 5 h, and not the third row, owned behind an unowned one.
		Assert.Equal("725500", GameProcess.Run(typeof(ManageTests), nameof(Restart), save, "719K"));
		Assert.Equal("6000", GameProcess.Run(typeof(ManageTests), nameof(Restart), offline, null));
	}

	static void Hire(string save)
	{
		Program.Start(save);
		var data = Singleton<TCDataMgr>.Instance;
		data.curMissionData.MssType = (int)MissionMgr.MissionType.M_LEVEL;
		data.curMissionData.SubType = 0;
		data.curMissionData.CurCond = 0;
		data.curMissionData.MssCond = 100;
		TCDataMgr.playData.GameMoney = new BigInteger(30000);
		Program.Run("click ManageMgr BtnMarketStaffLevelUpGoldPressed 0");
		var rows = Rows();
		Assert.Equal(1, data.manageDataList[0].Level);
		Assert.Equal(new BigInteger(29000), TCDataMgr.playData.GameMoney);
		Assert.Equal("Lv.1", rows[0].lblLevel.text);
		Assert.Equal("105", rows[0].lblUpgradePrice.text);
		Assert.True(rows[1].goBtnLevelUp.activeSelf);     // the next row unlocks
		Assert.False(rows[2].goBtnLevelUp.activeSelf);    // the one after stays locked, money or not
		Assert.Equal(1, data.curMissionData.CurCond);

		Program.Run("wait 5.1");
		Assert.Equal(new BigInteger(29500), TCDataMgr.playData.GameMoney);
		Assert.Equal("+500", SceneBuilder.Get<UIGame>().lblGetTimeMoney.text);
		Assert.Equal("00:05", rows[0].lblTime.text);

		// Three presses open ×10/×100; ×10 from level 4 costs levels 5…14 at 105 each.
		for (int i = 0; i < 3; i++) Program.Run("click ManageItem BtnLevelUpPressed");
		Program.Run("click ManageItem BtnLvUp10Pressed");
		Assert.Equal(14, data.manageDataList[0].Level);
		Assert.Equal(new BigInteger(29500 - 630 - 95 * 105), TCDataMgr.playData.GameMoney);
		Assert.Equal(2, data.cardDataList[CardMgr.CardType.C_LEVEL].IHave);
		// a staff price discount reprices the rows and leaves the open ×10/×100 group open
		TCDataMgr.playData.GamePrestige = 100;
		Program.Run("click PrestigeMgr UpgradePrestigeItem 5");
		Assert.True(rows[0].goGroupLvUp.activeSelf);

		TCDataMgr.playData.GameMoney = new BigInteger(10);
		Program.Run("click ManageMgr BtnMarketStaffLevelUpGoldPressed 0");
		Assert.Equal(14, data.manageDataList[0].Level);
		Assert.Equal(new BigInteger(10), TCDataMgr.playData.GameMoney);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void CookingPastTheFirstStaffPriceTurnsItsButtonAndTheMenuBadgeOn()
	{
		GameProcess.Run(typeof(ManageTests), nameof(StaffButtonFollowsMoney), GameProcess.NewSave());
	}

	static void StaffButtonFollowsMoney(string save)
	{
		Program.Start(save);
		var badge = SceneBuilder.Get<UIGame>().arGoMenuBadge[(int)GAME_MENU.MANAGEMENT];
		Assert.False(Rows()[0].goBtnLevelUp.activeSelf);
		Program.Run("tap 40");
		Program.Run("wait 2");
		Assert.True(Rows()[0].goBtnLevelUp.activeSelf);
		Assert.True(Rows()[0].goBadge.activeSelf);
		Assert.True(badge.activeSelf);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	/// <summary>Hires the first row (and, for the rules, marks row ownedRow owned in the save),
	/// pauses, resumes after a minute away, pauses and quits.</summary>
	static void HireAndPause(string save, int ownedRow)
	{
		Program.Start(save);
		TCDataMgr.playData.GameMoney = new BigInteger(1000);
		Program.Run("click ManageMgr BtnMarketStaffLevelUpGoldPressed 0");
		if (ownedRow > 0) SceneBuilder.Get<ConnectDBMgr>().UpdateManageData(ownedRow, 1, "7500", "789");
		var err = Console.Error;
		var log = new StringWriter();
		Console.SetError(log);
		try { Program.Run("pause"); }
		finally { Console.SetError(err); }
		Assert.Contains("Notification: in 7200 s: Your restaurant / The cash box is full!", log.ToString());

		PlayerPrefs.SetString("realtimelast", (long.Parse(PlayerPrefs.GetString("realtimelast")) - 61).ToString());
		Program.Run("resume");
		Assert.Equal(new BigInteger(6000), TCDataMgr.playData.GameMoney);    // 12 payouts of 500
		Assert.NotEqual("00:05", Rows()[0].lblTime.text);                    // the running cycle went on
		Program.Run("pause");
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	static string Restart(string save, string panel)
	{
		Program.Start(save);
		string screen = Program.Run("screen");
		if (panel != null) Assert.Contains("UIGame/lblTimeBonus: " + panel + "\n", screen);
		else Assert.DoesNotContain("UIGame/lblTimeBonus:", screen);
		Assert.Equal(panel != null, TimeUtils.IsNetworkTime());
		Assert.Equal(0, EngineLoop.ExceptionCount);
		return TCDataMgr.playData.GameMoney.ToString();
	}

	static ManageItem[] Rows()
	{
		return SceneBuilder.Get<ManageMgr>().tblMarketStaff.GetComponentsInChildren<ManageItem>(true);
	}

	/// <summary>A new save whose time server is one of this process's own (not another start's).</summary>
	static string NewSave()
	{
		string save = GameProcess.NewSave();
		File.WriteAllText(Path.Combine(save, "PlayerPrefs.txt"), "timeserver\t" + TimeServer.Start() + "\n");
		return save;
	}

	/// <summary>Time passing: the real-time mark and the last connect go back that many hours.</summary>
	static void MoveBack(string save, int hours)
	{
		using (var db = new SQLite.SQLiteConnection(Path.Combine(save, "CookingDatabase.db")))
			db.Execute("UPDATE PlayData SET LatestConnect = LatestConnect - ?", hours * TimeSpan.TicksPerHour);
		string prefs = Path.Combine(save, "PlayerPrefs.txt");
		File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.StartsWith("realtimelast\t")
			? "realtimelast\t" + (long.Parse(l.Substring(13)) - hours * 3600) : l));
	}
}
