/*
 * Plays the settings panel, the language switch, the tutorial and the WorldTest level changer
 * through text commands. It checks audio sources, labels, PlayerPrefs and play data. Tests that
 * cross a restart use two methods on one save through GameProcess.Run, so the second phase checks
 * only what the game loads back at Program.Start. Tutorial progress is read from the "tutofirst"
 * PlayerPrefs key: TapUntilStep polls it, and LeaveCostumeIntro seeds it by writing
 * PlayerPrefs.txt into the save directory before starting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings, the tutorial and the test map changer, played as the Player plays them.
/// </summary>
public class SettingsTests
{
	static SettingsMgr Settings { get { return SceneBuilder.Get<SettingsMgr>(); } }
	static TutoMgr Tuto { get { return SceneBuilder.Get<TutoMgr>(); } }

	/// <summary>
	/// Returns the AudioSources found under the wrapper, so that a volume or mute can be checked on
	/// each sound of a group.
	/// </summary>
	static AudioSource[] Under(Transform wrapper) { return wrapper.GetComponentsInChildren<AudioSource>(); }

	/// <summary>Taps five at a time until the tutorial has saved that step.</summary>
	static void TapUntilStep(int istep)
	{
		// Runs at most 20 rounds of five taps and stops once the step is saved. The assert fails
		// both when the step is never reached and when the tutorial has already moved past it.
		for (int i = 0; i < 20 && PlayerPrefs.GetInt("tutofirst", 0) < istep; i++)
			Program.Run("tap 5");
		Assert.Equal(istep, PlayerPrefs.GetInt("tutofirst", 0));
	}

	/// <summary>
	/// Types both levels into the WorldTest labels and presses change; the 0.1 s wait lets the
	/// reload finish before the caller reads the scene.
	/// </summary>
	static void ChangeLevels(string strchar, string strcook)
	{
		Program.Run("type WorldTest lblCharLv " + strchar);
		Program.Run("type WorldTest lblCookLv " + strcook);
		Program.Run("click WorldTest BtnChangePressed");
		Program.Run("wait 0.1");
	}

	[Fact]
	public void SoundAndNotificationSettingsReachTheGameAndAreKeptAcrossARestart()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(SettingsTests), nameof(SaveSoundSettings), save);
		GameProcess.Run(typeof(SettingsTests), nameof(SoundSettingsKept), save);
	}

	static void SaveSoundSettings(string save)
	{
		Program.Start(save);
		// Menu 10 opens settings. Each set command only moves the control, and the matching Change
		// call applies it to the sounds.
		Program.Run("click UIGame BtnMenuPressed 10");
		Program.Run("set SettingsMgr sldVolumeBGM 0.3");
		Program.Run("click SettingsMgr ChangeBGMVolume");
		Program.Run("set SettingsMgr tglMuteEFC True");
		Program.Run("click SettingsMgr ChangeEFCMute");
		Program.Run("set SettingsMgr sldVolumeUI 0.2");
		Program.Run("click SettingsMgr ChangeUIVolume");
		Assert.Equal(0.3f, SceneBuilder.Get<CookMgr>().asBgm.volume);
		Assert.All(Under(Settings.trfEFCWrapper), a => Assert.True(a.mute));
		Assert.All(Under(Settings.trfUIWrapper), a => Assert.Equal(0.2f, a.volume));
		// Keeps the mute check above from passing on an empty group.
		Assert.NotEmpty(Under(Settings.trfEFCWrapper));

		Program.Run("set SettingsMgr tglNotification False");
		// With notifications off, saving closes the panel, and the pause that follows leaves
		// "notirew" unset.
		Program.Run("click SettingsMgr SaveSettings");
		Assert.True(SceneBuilder.Get<UIGame>().GetIsPanelNone());
		Program.Run("pause");
		Assert.Equal(-1, PlayerPrefs.GetInt("notirew", -1));    // no reminder was sent
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	static void SoundSettingsKept(string save)
	{
		Program.Start(save);
		// After the restart, the saved values reach sources owned by different managers and the
		// controls themselves.
		Assert.Equal(0.3f, SceneBuilder.Get<CookMgr>().asBgm.volume);
		Assert.True(SceneBuilder.Get<CookMgr>().asCookFail.mute);
		Assert.Equal(0.2f, SceneBuilder.Get<ShopMgr>().asCommon.volume);
		Assert.Equal(0.3f, Settings.sldVolumeBGM.value);
		Assert.True(Settings.tglMuteEFC.value);
		Assert.False(Settings.tglNotification.value);
		Program.Run("pause");
		Assert.Equal(-1, PlayerPrefs.GetInt("notirew", -1));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void LanguageChangeReloadsTheTextsAndIsKept()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(SettingsTests), nameof(ChangeToKorean), save);
		GameProcess.Run(typeof(SettingsTests), nameof(KoreanKept), save);
	}

	static void ChangeToKorean(string save)
	{
		Program.Start(save);
		Program.Run("click UIGame BtnMenuPressed 10");
		// Toggle 1 selects Korean, but the language only changes on SaveSettingsLang. That call
		// reloads labels across managers, including shop items built from a prefab and the
		// tutorial text.
		Program.Run("click SettingsMgr TglLanguageSelected 1 True");
		Program.Run("click SettingsMgr SaveSettingsLang");
		Assert.Equal(SettingsMgr.LANG_KO, Global.iLanguage);
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/arLblMenu4: 상점\n", screen);
		Assert.Contains("SettingsMgr/lblBGM: 배경음\n", screen);
		Assert.Contains("ShopMgr/arTblShop0/prfShopItem(Clone)/lblName: 힘 x3\n", screen);
		Assert.Contains("TutoMgr/lblTutoCon: 어서 오세요, 셰프! 레스토랑을 열어 볼까요?\n", screen);
		// No label may still read the English "Shop".
		Assert.DoesNotContain(": Shop\n", screen);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	static void KoreanKept(string save)
	{
		Program.Start(save);
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/arLblMenu4: 상점\n", screen);
		Assert.Contains("TutoMgr/lblTutoCon2: 새 레스토랑은 얻은 명성과 함께 처음부터 시작합니다.\n", screen);
		Assert.True(Settings.arTglLanguage[SettingsMgr.LANG_KO].value);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TutorialWalksItsStepsOnAFreshSave()
	{
		GameProcess.Run(typeof(SettingsTests), nameof(WalkTutorial), GameProcess.NewSave());
	}

	static void WalkTutorial(string save)
	{
		Program.Start(save);
		// A fresh save opens inside the tutorial. Each BtnCheckTutoStart moves to the next text,
		// and the second one shows the tap pointer.
		Assert.True(Tuto.IsOnTuto());
		Assert.Equal("Welcome, chef! Let's open the restaurant.", Tuto.lblTutoCon.text);
		Program.Run("click TutoMgr BtnCheckTutoStart");
		Assert.Equal("Tap the dish to cook it.", Tuto.lblTutoCon.text);
		Program.Run("click TutoMgr BtnCheckTutoStart");
		Assert.True(Tuto.tutoPointTap.goGroup.activeSelf);
		// Ten taps finish the tap step and save TUTO_Chef.
		Program.Run("tap 10");
		Assert.Equal(TutoMgr.TUTO_Chef, PlayerPrefs.GetInt("tutofirst", 0));
		Assert.True(Tuto.tutoPoint.goGroup.activeSelf);    // at the chef menu

		Program.Run("click UIGame BtnMenuPressed 0");
		Assert.Equal("Level up the chef to cook harder.", Tuto.lblTutoCon.text);
		Assert.True(Tuto.tutoPointChef.goGroup.activeSelf);
		Program.Run("tap 5");
		// After the level-up, TapUntilStep keeps tapping until TUTO_Manage is saved.
		Program.Run("click CharMgr BtnLevelUpPressed");
		TapUntilStep(TutoMgr.TUTO_Manage);

		Program.Run("click UIGame BtnMenuPressed 1");
		Assert.Equal("Hire staff: they earn money for you.", Tuto.lblTutoCon.text);
		Assert.True(Tuto.tutoPointManage.goGroup.activeSelf);
		// Staff item 0 is levelled with gold, and the staff menu is pressed again before tapping
		// on to the skill step.
		Program.Run("click ManageMgr BtnMarketStaffLevelUpGoldPressed 0");
		Program.Run("click UIGame BtnMenuPressed 1");
		TapUntilStep(TutoMgr.TUTO_Skill);
		Assert.Equal("Use a skill for a boost.", Tuto.lblTutoCon.text);
		Program.Run("click SkillMgr InvokeSkillAutoTap");
		Program.Run("wait 31");    // the step ends once the auto taps are over
		Assert.Equal(TutoMgr.TUTO_Kitchen, PlayerPrefs.GetInt("tutofirst", 0));

		Program.Run("click UIGame BtnMenuPressed 5");
		Assert.Equal("Dress up the chef!", Tuto.lblTutoCon.text);
		Program.Run("click UIGame BtnMenuPressed 8");
		Assert.Equal("Cards give lasting bonuses.", Tuto.lblTutoCon.text);
		Program.Run("click TutoMgr BtnCheckTutoCard");
		Assert.Equal(1, PlayerPrefs.GetInt("tutocard", 0));
		Program.Run("click UIGame BtnMenuPressed 8");

		ChangeLevels("20", "15");    // the kitchen step waits for cook level 15
		// Ten diamonds pay for tool 1 of tool menu 0. Buying it, putting it to use and going back
		// saves TUTO_Boss.
		TCDataMgr.playData.GameDiamond = 10;
		Program.Run("click UIGame BtnMenuPressed 6");
		Assert.Equal("Pick a tool for the kitchen.", Tuto.lblTutoCon.text);
		Program.Run("click KitchenMgr BtnToolMenuPressed 0");
		Program.Run("click KitchenMgr BtnSelectToolItem 0 1");
		Assert.Equal("Buy the tool with diamonds.", Tuto.lblTutoCon.text);
		Program.Run("click KitchenMgr BtnBuyToolPressed");
		Program.Run("click UIGame BtnCBuyUsePressed");
		Assert.Equal("Put the tool to use.", Tuto.lblTutoCon.text);
		Program.Run("click KitchenMgr BtnBackPressed");
		Assert.Equal(TutoMgr.TUTO_Boss, PlayerPrefs.GetInt("tutofirst", 0));

		Program.Run("click UIGame BtnMenuPressed 6");
		// Cook level 99 leaves one level before the course dish at 100. The taps stop once 100 is
		// reached, after at most 20 rounds.
		ChangeLevels("20", "99");
		for (int i = 0; i < 20 && TCDataMgr.playData.CookLevel < 100; i++)
			Program.Run("tap 5");
		Assert.Equal("A course dish! Finish it in time.", Tuto.lblTutoCon.text);
		// The course-dish intro holds time at a scale of 0. The second BtnCheckTutoBoss brings it
		// back to 1 and saves TUTO_Res.
		Assert.Equal(0f, Time.timeScale);
		Program.Run("click TutoMgr BtnCheckTutoBoss");
		Assert.Equal("Failed? Try the course again.", Tuto.lblTutoCon.text);
		Program.Run("click TutoMgr BtnCheckTutoBoss");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(TutoMgr.TUTO_Res, PlayerPrefs.GetInt("tutofirst", 0));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void AfterTheTutorialLeavingTheCostumePanelHidesItsIntroUntilALaterVisit()
	{
		string save = GameProcess.NewSave();
		// Writes "tutofirst" as 8 into the save's PlayerPrefs.txt before start. The game then
		// opens with no tutorial showing until the costume panel, menu 5, is opened.
		System.IO.File.WriteAllText(System.IO.Path.Combine(save, "PlayerPrefs.txt"), "tutofirst\t8\n");
		GameProcess.Run(typeof(SettingsTests), nameof(LeaveCostumeIntro), save);
	}

	static void LeaveCostumeIntro(string save)
	{
		Program.Start(save);
		Assert.False(Tuto.IsOnTuto());
		Program.Run("click UIGame BtnMenuPressed 5");
		Assert.True(Tuto.IsOnTuto());
		Assert.Equal("Dress up the chef!", Tuto.lblTutoCon.text);
		// Closing the panel or switching to another menu hides the intro, and the next visit shows
		// it again.
		Program.Run("click UIGame BtnMenuClosePressed");
		Assert.False(Tuto.IsOnTuto());
		Program.Run("click UIGame BtnMenuPressed 5");
		Assert.True(Tuto.IsOnTuto());
		Program.Run("click UIGame BtnMenuPressed 1");
		Assert.False(Tuto.IsOnTuto());
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void MapChangerSetsTheLevelsAndReloadsTheScene()
	{
		GameProcess.Run(typeof(SettingsTests), nameof(ChangeMap), GameProcess.NewSave());
	}

	static void ChangeMap(string save)
	{
		Program.Start(save);
		var before = SceneBuilder.Get<UIGame>();
		ChangeLevels("50", "55");
		// The change reloads the scene: a new UIGame is found, and the destroyed old one compares
		// equal to null through Unity's overloaded ==.
		Assert.NotSame(before, SceneBuilder.Get<UIGame>());
		Assert.True(before == null);    // the old scene is gone
		string screen = Program.Run("screen");
		Assert.Contains("UIGame/lblCookLevel: Lv.55\n", screen);
		Assert.Contains("CharMgr/lblCharLevel: Lv.50\n", screen);

		// Lowering the levels sets the current ones, but CharLevelMax and CookLevelMax stay at the
		// earlier 50 and 55.
		ChangeLevels("10", "20");    // the maxima stay
		Assert.Equal(10, TCDataMgr.playData.CharLevel);
		Assert.Equal(50, TCDataMgr.playData.CharLevelMax);
		Assert.Equal(55, TCDataMgr.playData.CookLevelMax);
		Assert.Contains("CharMgr/lblCharLevel: Lv.10\n", Program.Run("screen"));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void CancelKeepsTheSavedSettings()
	{
		GameProcess.Run(typeof(SettingsTests), nameof(CancelSettings), GameProcess.NewSave());
	}

	static void CancelSettings(string save)
	{
		Program.Start(save);
		Program.Run("click UIGame BtnMenuPressed 10");
		Program.Run("set SettingsMgr sldVolumeBGM 0.9");
		Program.Run("click SettingsMgr ChangeBGMVolume");
		Assert.Equal(0.9f, SceneBuilder.Get<CookMgr>().asBgm.volume);    // heard while moving
		Program.Run("set SettingsMgr tglNotification False");
		// Cancel puts the BGM volume and slider back to 0.7 and the notification toggle back on,
		// and writes no "fvolumebgm" key.
		Program.Run("click SettingsMgr CancelSettings");
		Assert.Equal(0.7f, SceneBuilder.Get<CookMgr>().asBgm.volume);
		Assert.Equal(0.7f, Settings.sldVolumeBGM.value);
		Assert.True(Settings.tglNotification.value);
		Assert.False(PlayerPrefs.HasKey("fvolumebgm"));

		Program.Run("click SettingsMgr TglLanguageSelected 1 True");
		// Cancelling the Korean toggle before saving leaves English in place, in both the toggles
		// and the labels.
		Program.Run("click SettingsMgr CancelSettingsLang");
		Program.Run("click SettingsMgr SaveSettingsLang");
		Assert.Equal(SettingsMgr.LANG_EN, Global.iLanguage);
		Assert.True(Settings.arTglLanguage[SettingsMgr.LANG_EN].value);
		Assert.False(Settings.arTglLanguage[SettingsMgr.LANG_KO].value);
		Assert.Contains("UIGame/arLblMenu4: Shop\n", Program.Run("screen"));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void TutorialResumesAtTheSavedStepAfterARestart()
	{
		string save = GameProcess.NewSave();
		GameProcess.Run(typeof(SettingsTests), nameof(FinishTapStep), save);
		GameProcess.Run(typeof(SettingsTests), nameof(ResumeAtChefStep), save);
	}

	static void FinishTapStep(string save)
	{
		Program.Start(save);
		Program.Run("click TutoMgr BtnCheckTutoStart");
		Program.Run("click TutoMgr BtnCheckTutoStart");
		// Two BtnCheckTutoStart presses and ten taps reach TUTO_Chef, and quit leaves that step in
		// the save for the next phase.
		Program.Run("tap 10");
		Program.Run("quit");
	}

	static void ResumeAtChefStep(string save)
	{
		Program.Start(save);
		// On restart, the start button and intro stay hidden and only the chef-menu pointer shows;
		// opening that menu gives the chef-step text.
		Assert.False(Tuto.goBtnStart.activeSelf);
		Assert.False(Tuto.IsOnTuto());
		Assert.True(Tuto.tutoPoint.goGroup.activeSelf);    // at the chef menu
		Program.Run("click UIGame BtnMenuPressed 0");
		Assert.Equal("Level up the chef to cook harder.", Tuto.lblTutoCon.text);
		Assert.Equal(TutoMgr.TUTO_Chef, PlayerPrefs.GetInt("tutofirst", 0));
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	[Fact]
	public void MapChangerWithAnEmptyLabelChangesNothing()
	{
		GameProcess.Run(typeof(SettingsTests), nameof(ChangeWithEmptyLabel), GameProcess.NewSave());
	}

	static void ChangeWithEmptyLabel(string save)
	{
		Program.Start(save);
		var before = SceneBuilder.Get<UIGame>();
		// An empty label on either side makes the change do nothing: the same UIGame stays and
		// both levels remain 1.
		ChangeLevels("50", "");
		ChangeLevels("", "50");
		Assert.Same(before, SceneBuilder.Get<UIGame>());
		Assert.Equal(1, TCDataMgr.playData.CharLevel);
		Assert.Equal(1, TCDataMgr.playData.CookLevel);
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}
}
