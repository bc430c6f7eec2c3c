/*
 * Checks that a fresh save starts with no money or diamonds, and that money earned in one run
 * reads back after a restart. FirstRun taps, returns the raw money and quits; SecondRun starts on
 * the same save, checks the money label against the loaded value and returns that value for the
 * test to compare.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FreshStartShowsTheSaveAndARestartReadsBackWhatQuitSaved()
	{
		string save = GameProcess.NewSave();
		string money = (string)GameProcess.Run(typeof(StartTests), nameof(FirstRun), save);
		Assert.Equal(money, GameProcess.Run(typeof(StartTests), nameof(SecondRun), save));
	}

	static string FirstRun(string save)
	{
		Program.Start(save);
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/lblGameMoney: 0\n", screen);
		Assert.Contains("UIGame/lblGameDiamond: 0\n", screen);
		Assert.Contains("UIGame/lblCookName: Omelette\n", screen);

		Program.Run("tap 10");
		Program.Run("wait 1");
		// The raw digits are returned, not the formatted label text, so the comparison across runs
		// is exact.
		string money = TCDataMgr.playData.GameMoney.ToString();
		Assert.NotEqual("0", money);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
		return money;
	}

	static string SecondRun(string save)
	{
		Program.Start(save);
		Assert.Contains("UIGame/lblGameMoney: " + TCDataMgr.playData.GameMoney.ToStringFormat() + "\n", Program.Run("screen"));
		Assert.Equal(0, EngineLoop.ExceptionCount);
		return TCDataMgr.playData.GameMoney.ToString();
	}
}
