/*
 * Drives the game through Program.Run text commands to check skill level-ups, the ×10 price, skill
 * effects and cooldowns, resuming a skill after a restart, and certificate passive upgrades. Each
 * test gets a new save from GameProcess.NewSave and hands it to GameProcess.Run with the name of a
 * static scenario method and any further arguments. Tests with two runs share one save, so the
 * second run sees what the first left in it. Scenarios read state from TCDataMgr and the scene,
 * and compare lines from the "screen" command. Each scenario ends with "quit", and most then check
 * that EngineLoop counted no exceptions.
 */
using System;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>
/// Skills and certificate passives, through the scene as the Player builds it.
/// </summary>
public class SkillTests
{
	[Fact]
	public void SkillLevelUpSpendsMoneyAndSavesAndNothingWithoutTheMoney()
	{
		GameProcess.Run(typeof(SkillTests), nameof(LevelUpSkill), GameProcess.NewSave());
	}

	static void LevelUpSkill(string save)
	{
		Program.Start(save);
		var skill = Singleton<TCDataMgr>.Instance.skillDataList[0];
		// The first level-up comes straight after start, before any tap, and takes the skill to
		// level 1.
		Program.Run("click SkillMgr BtnLvUpPressed 0");
		Assert.Equal(1, skill.Level);

		Program.Run("tap 40");
		Program.Run("wait 1");
		// Money spent so far is read after the taps, so the check below can show that exactly the
		// 3K on the price label is added to it.
		BigInteger spent = TCDataMgr.playData.UseMoney;
		Assert.Contains("/lblUpgradePrice: 3K\n", Program.Run("screen"));
		Program.Run("click SkillMgr BtnLvUpPressed 0");
		Assert.Equal(2, skill.Level);
		Assert.Equal(spent + new BigInteger(3000), TCDataMgr.playData.UseMoney);
		// The price goes from 3000 to 4500 after this level, 1.5 times the old price.
		Assert.Equal(new BigInteger(4500), skill.CurPrice);
		string screen = Program.Run("screen");
		// 20 + 2 a level, and what the skill cards add
		Assert.DoesNotContain("/lblEffect: One hit of 20x strength\n", screen);
		Assert.Contains("/lblEffect: One hit of 2", screen);
		Assert.Contains("/lblLevel: Lv.2\n", screen);
		// The row read back through ConnectDBMgr shows that the level and price were stored, with
		// the price kept as text.
		var row = SceneBuilder.Get<ConnectDBMgr>().GetSkillData()[0];
		Assert.Equal((2, "4500"), (row.Level, row.CurPrice));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void ThreeQuickLevelUpsOfASkillOpenItsTimesTenPrice()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(SkillTests), nameof(Setup), save, "10000000000", 0UL);
		GameProcess.Run(typeof(SkillTests), nameof(TimesTen), save);
	}

	static void TimesTen(string save)
	{
		Program.Start(save);
		// the buttons of the first skill's row
		var item = SceneBuilder.Find("SkillItem") as SkillItem;
		Assert.Equal(0, item.index);
		// Three quick presses of the normal upgrade button bring up the group that holds the ×10
		// button.
		for (int i = 0; i < 3; i++)
			Program.Run("click SkillItem BtnUpgradePressed");
		Assert.True(item.goGroupLvUp.activeSelf);

		// with a skill price discount, ×10 costs the next ten level prices, each one discounted
		TCDataMgr.playData.GamePrestige = 100;
		Program.Run("click PrestigeMgr UpgradePrestigeItem 8");
		var skill = Singleton<TCDataMgr>.Instance.skillDataList[0];
		// Each of the ten steps adds the current level price scaled by SPriceMgr's total percent,
		// then raises the price by MulPrice for the next level.
		BigInteger price = skill.CurPrice, cost = 0;
		for (int i = 0; i < 10; i++)
		{
			cost += BigInteger.MultiplyFloat(price, Singleton<SPriceMgr>.Instance.GetTotalPercent());
			price = BigInteger.MultiplyFloat(price, skill.MulPrice);
		}
		Assert.Equal(cost.ToStringFormat(), item.lblLvUp10.text);
		// Money is set to exactly the expected cost, so ending at zero shows the button charged
		// that sum and no more.
		TCDataMgr.playData.GameMoney = cost;
		Program.Run("click SkillItem BtnUpgrade10Pressed");
		Assert.Equal(14, Singleton<TCDataMgr>.Instance.skillDataList[0].Level);
		Assert.True(TCDataMgr.playData.GameMoney.IsZero);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void EachSkillStartsItsEffectAndDisablesItsButtonWithTheCooldownShown()
	{
		GameProcess.Run(typeof(SkillTests), nameof(UseSkills), GameProcess.NewSave());
	}

	static void UseSkills(string save)
	{
		Program.Start(save);
		var skillMgr = SceneBuilder.Get<SkillMgr>();
		var play = TCDataMgr.playData;
		Program.Run("tap 40");
		Program.Run("wait 1");
		// Forty taps and a second of play raise the cook to level 3.
		Assert.Equal(3, play.CookLevel);

		Program.Run("click SkillMgr InvokeSkillCAbil");
		string screen = Program.Run("screen");
		// The first skill lifts the strength shown from 100 to 150 and starts a two-minute reuse
		// timer on its button.
		Assert.Contains("CharMgr/lblCAbil: 150\n", screen);
		Assert.Contains("SkillMgr/arLblSkillReuse1: 02:00\n", screen);

		BigInteger hp = play.CookLeftHP;
		Program.Run("click SkillMgr InvokeSkillCookDamage");
		// The hit deals 20 times the raised strength: 20 × 150 = 3000 off the cook's HP.
		Assert.Equal(hp - new BigInteger(20 * 150), play.CookLeftHP);

		BigInteger money = play.GameMoney;
		Program.Run("click SkillMgr InvokeSkillGoldTap");
		Program.Run("tap 1");
		// What one tap earned under the gold skill must match the amount the effect label shows.
		Assert.Contains("/lblEffect: " + (play.GameMoney - money).ToStringFormat() + " gold a tap for 30 s\n", Program.Run("screen"));

		Program.Run("click SkillMgr InvokeSkillAutoTap");
		Program.Run("wait 2");
		// The count was 41 after the 40 taps and one gold tap, so two seconds of auto tap must add
		// 9 to 11, about five a second.
		Assert.InRange((int)(play.TapCount - new BigInteger(41)), 9, 11);
		for (int i = 0; i < 4; i++)
			Assert.False(skillMgr.arBtnSkillInvoke[i].isEnabled);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void EffectEndsAfterItsTimeAndTheButtonComesBackAfterTheCooldown()
	{
		GameProcess.Run(typeof(SkillTests), nameof(Cooldown), GameProcess.NewSave());
	}

	static void Cooldown(string save)
	{
		Program.Start(save);
		var skillMgr = SceneBuilder.Get<SkillMgr>();
		Program.Run("click SkillMgr InvokeSkillCAbil");
		// After 31 s the 30 s effect has ended and strength is back to 100, while the 120 s
		// cooldown has 89 s, 01:29, left.
		Program.Run("wait 31");
		string screen = Program.Run("screen");
		Assert.Contains("CharMgr/lblCAbil: 100\n", screen);
		Assert.Contains("SkillMgr/arLblSkillReuse1: 01:29\n", screen);
		Assert.False(skillMgr.arBtnSkillInvoke[1].isEnabled);

		// Ninety more seconds make 121 in all, past the two-minute cooldown.
		Program.Run("wait 90");
		Assert.True(skillMgr.arBtnSkillInvoke[1].isEnabled);
		Assert.False(skillMgr.arLblSkillReuse[1].gameObject.activeSelf);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void RunningSkillResumesAfterARestartWithTheTimeAwayTakenOff()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(SkillTests), nameof(UseAndLeave), save);
		GameProcess.Run(typeof(SkillTests), nameof(Resume), save);
	}

	static void UseAndLeave(string save)
	{
		Program.Start(save);
		Program.Run("click SkillMgr InvokeSkillCAbil");
		Program.Run("wait 5");
		Program.Run("pause");
		// ten seconds away before the restart
		TCDataMgr.playData.LatestConnect -= TimeSpan.FromSeconds(10);
		// The moved-back time is written through ConnectDBMgr so the restarted run reads it from
		// the save.
		SceneBuilder.Get<ConnectDBMgr>().UpdatePlayData(TCDataMgr.playData);
		Program.Run("quit");
	}

	static void Resume(string save)
	{
		Program.Start(save);
		// 30 s of effect, 5 played and 10 away: 15 left, less the real time the restart takes
		Assert.Contains("CharMgr/lblCAbil: 150\n", Program.Run("screen"));
		// 15.5 s covers the 15 s left plus a margin; the button stays off because the 120 s
		// cooldown is far from over.
		Program.Run("wait 15.5");
		Assert.Contains("CharMgr/lblCAbil: 100\n", Program.Run("screen"));
		Assert.False(SceneBuilder.Get<SkillMgr>().arBtnSkillInvoke[1].isEnabled);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void PassiveUpgradeSpendsDiamondsAndTooFewOpensTheDiamondShop()
	{
		string save = GameProcess.NewSave();
		// No money and 6 diamonds: enough for one passive upgrade but not for two.
		GameProcess.Run(typeof(SkillTests), nameof(Setup), save, "0", 6UL);
		GameProcess.Run(typeof(SkillTests), nameof(UpgradePassive), save);
	}

	static void UpgradePassive(string save)
	{
		Program.Start(save);
		var uiGame = SceneBuilder.Get<UIGame>();
		var badge = uiGame.arGoMenuBadge[(int)GAME_MENU.CERTIFICATE];
		var pasv = Singleton<TCDataMgr>.Instance.pasvDataList[0];
		Program.Run("tap 40");
		Program.Run("wait 1");
		// cook level 3 opens the first passive and its badge; the certificates panel clears it
		Assert.Equal(1, pasv.Level);
		Assert.True(badge.activeSelf);
		Program.Run("click UIGame BtnMenuPressed 7");
		Assert.False(badge.activeSelf);

		Program.Run("click CertMgr BtnUpgradePasv 0");
		Assert.Equal(2, pasv.Level);
		// The upgrade costs 5 diamonds, 6 down to 1, and the next price shown is 7.
		Assert.Equal(1UL, TCDataMgr.playData.GameDiamond);
		string screen = Program.Run("screen");
		Assert.Contains("/lblDesc: Every 10th tap +12%\n", screen);
		Assert.Contains("/lblPrice: 7\n", screen);
		Assert.Equal(2, SceneBuilder.Get<ConnectDBMgr>().GetPasvData()[0].Level);

		Program.Run("click CertMgr BtnUpgradePasv 0");
		// With 1 diamond against a price of 7, the level and diamonds stay the same and the
		// diamond shop popup opens instead.
		Assert.Equal(2, pasv.Level);
		Assert.Equal(1UL, TCDataMgr.playData.GameDiamond);
		Assert.True(uiGame.arGoPopup[(int)UIGame.ePopup.DiaBuy].activeSelf);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	/// <summary>A save with that money and those diamonds.</summary>
	static void Setup(string save, string money, ulong diamonds)
	{
		Program.Start(save);
		// Money comes in as decimal text for BigInteger, and both values are set after the start
		// has loaded the save, so the next run on the same save begins with them.
		TCDataMgr.playData.GameMoney = new BigInteger(money);
		TCDataMgr.playData.GameDiamond = diamonds;
		Program.Run("pause");
		Program.Run("quit");
	}
}
