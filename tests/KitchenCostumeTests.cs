/*
 * Checks buying kitchen tools and costume items with diamonds: the price shown, the diamonds
 * taken, the ownership and in-use flags in TCDataMgr's lists, and the sprites and colours in the
 * scene. Each Fact gets its save from SaveWithDiamonds, which writes the bundled database with a
 * set diamond count before the game first starts. The buying scenarios pause and quit, and a
 * second load on the same folder checks that the choices came back from the save. Rules runs in
 * one load and walks the refusals: too few diamonds, a spice tool with no counter, and taking a
 * counter out of use.
 */
using System.IO;
using ScottGarland;
using UnityEngine;
using Xunit;

/// <summary>Kitchen tools and costumes, bought with diamonds set in the save beforehand.</summary>
public class KitchenCostumeTests
{
	[Fact]
	public void KitchenToolBoughtWithDiamondsIsOwnedUsedAndShown()
	{
		string save = SaveWithDiamonds(100);
		GameProcess.Run(typeof(KitchenCostumeTests), nameof(BuyCounter), save);
		// A second load on the same save, so what BuyCounter bought and put in use must come back
		// from the save.
		GameProcess.Run(typeof(KitchenCostumeTests), nameof(CounterKept), save);
	}

	[Fact]
	public void CostumePartAndCompleteCostumeBoughtAndWorn()
	{
		string save = SaveWithDiamonds(100);
		GameProcess.Run(typeof(KitchenCostumeTests), nameof(BuyCostumes), save);
		GameProcess.Run(typeof(KitchenCostumeTests), nameof(CostumeKept), save);
	}

	[Fact]
	public void TooFewDiamondsCounterRequiredAndInUseSwitch()
	{
		// 25 diamonds: too few for complete costume 3; the spice tool takes 10 (25 to 15), step 2
		// is then out of reach, and the counter takes 10 more (15 to 5).
		GameProcess.Run(typeof(KitchenCostumeTests), nameof(Rules), SaveWithDiamonds(25));
	}

	static void BuyCounter(string save)
	{
		Program.Start(save);
		var data = Singleton<TCDataMgr>.Instance;
		var kitchen = SceneBuilder.Get<KitchenMgr>();
		// The cook reward before buying, to show that the tool's 2% raises it.
		BigInteger reward = Singleton<CRewardMgr>.Instance.GetReward(false);
		Program.Run("click UIGame BtnMenuPressed 6");
		Program.Run("click KitchenMgr BtnToolMenuPressed 4");
		// Selecting tool 4, step 1 only previews it: the tool's FSM shows step 1 while nothing is
		// owned yet.
		Program.Run("click KitchenMgr BtnSelectToolItem 4 1");
		string screen = Program.Run("screen");
		Assert.Contains("KitchenMgr/lblDesc: Cook reward 2%\n", screen);
		Assert.Contains("KitchenMgr/lblBtnBuyDia: 10\n", screen);
		Assert.Equal(1, kitchen.arCmpToolFSM[4].iSelectedStep);    // previewed

		Program.Run("click KitchenMgr BtnBuyToolPressed");
		// 100 − 10 = 90 diamonds after the purchase.
		Assert.Equal(90UL, TCDataMgr.playData.GameDiamond);
		// IHave 2 marks the step owned, the same value that marks a won card below.
		Assert.Equal(2, data.kitchenDataWList[4][1].IHave);
		Assert.True(Singleton<CRewardMgr>.Instance.GetReward(false) > reward);
		Assert.Equal(1, data.achieveDataList[6].IHave);              // 6 tools: the kitchen achievement is ready
		Assert.Equal(2, data.cardDataList[18].IHave);                // and the card of 6 tools is won
		// The use button after a purchase puts the bought step in use for that tool slot.
		Program.Run("click UIGame BtnCBuyUsePressed");
		Assert.Equal(1, data.kitchenSelDataList[4].SELECTED);

		Program.Run("click KitchenMgr BtnBackPressed");
		// These two colour presses set the wall and floor colours that AssertWallAndFloor checks
		// as entries 1 and 5.
		Program.Run("click KitchenMgr BtnChangeColorPressed 8");
		Program.Run("click KitchenMgr BtnChangeColorPressed 13");
		AssertWallAndFloor(kitchen, 1, 5);
		// "pause" writes the purchase, the in-use flag and the colours to the save before "quit".
		Program.Run("pause");
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	static void CounterKept(string save)
	{
		Program.Start(save);
		Assert.Equal(1, Singleton<TCDataMgr>.Instance.kitchenSelDataList[4].SELECTED);
		Assert.Equal(1, SceneBuilder.Get<KitchenMgr>().arCmpToolFSM[4].iSelectedStep);
		AssertWallAndFloor(SceneBuilder.Get<KitchenMgr>(), 1, 5);
	}

	static void AssertWallAndFloor(KitchenMgr kitchen, int wall, int floor)
	{
		// Every sprite under each wall and floor root must carry the colour-table entry for that
		// index.
		Assert.All(kitchen.toolWallLeft.GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(Global.AR_CLR_WallLeft[wall], s.color));
		Assert.All(kitchen.toolWallRight.GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(Global.AR_CLR_WallRight[wall], s.color));
		Assert.All(kitchen.toolFloor.GetComponentsInChildren<SpriteRenderer>(), s => Assert.Equal(Global.AR_CLR_Floor[floor], s.color));
	}

	static void BuyCostumes(string save)
	{
		Program.Start(save);
		var data = Singleton<TCDataMgr>.Instance;
		// The scene's character and the costume menu's preview are separate; the preview shows a
		// selection before it is bought or worn.
		var character = SceneBuilder.Get<CharacterFSM>();
		var preview = SceneBuilder.Get<CharacterUIFSM>();
		// Strength before buying, to show that the hair's 1% raises it.
		BigInteger abil = Singleton<CAbilMgr>.Instance.GetAbil();
		Program.Run("click UIGame BtnMenuPressed 5");
		// Item 0 (hair), step 1, which the menu names Hair 2.
		Program.Run("click CustomMgr BtnSelectItem 0 1");
		string screen = Program.Run("screen");
		Assert.Contains("CustomMgr/lblCustomName: Hair 2\n", screen);
		Assert.Contains("CustomMgr/lblCustomDesc: Strength 1%\n", screen);
		Assert.Contains("CustomMgr/lblBtnBuyDia: 10\n", screen);
		Assert.Equal("hair_2", preview.sprendHair.sprite2D.name);

		Program.Run("click CustomMgr BtnBuyDiaPressed");
		// 100 − 10 = 90 diamonds.
		Assert.Equal(90UL, TCDataMgr.playData.GameDiamond);
		Assert.Equal(2, data.customPDataWList[0][1].IHave);
		Assert.True(Singleton<CAbilMgr>.Instance.GetAbil() > abil);
		Assert.Equal(1, data.achieveDataList[5].IHave);              // 6 styles: the costume achievement is ready
		Program.Run("click UIGame BtnCBuyUsePressed");
		// Only after the use button does the worn hair in customizeData and on the scene character
		// change.
		Assert.Equal(2, TCDataMgr.customizeData.Hair);
		Assert.Equal("hair_2", character.sprendHair.sprite.name);

		// Switches the skin colour to table entry 1, which CostumeKept later finds as SkinColor 1.
		Program.Run("click CustomMgr BtnChangeCharClrPressed");
		Assert.Equal(Global.AR_CLR_SKIN[1], character.sprendFace.color);
		Program.Run("click CustomMgr BtnSelectItem 1 1");
		Assert.Equal("eyes_2", preview.sprendEyes.sprite2D.name);
		// Returning resets the preview to what is worn, undoing the unbought eyes_2 selection.
		Program.Run("click CustomMgr BtnReturnCharPressed");
		Assert.Equal("eyes_1", preview.sprendEyes.sprite2D.name);

		// Menu 1 lists complete costumes; item 6, step 0 is bought and put on.
		Program.Run("click CustomMgr BtnModuleMenuPressed 1");
		Program.Run("click CustomMgr BtnSelectItem 6 0");
		Program.Run("click CustomMgr BtnBuyDiaPressed");
		Program.Run("click UIGame BtnCBuyUsePressed");
		// 90 − 60 leaves 60, so complete costume 0 cost 30 diamonds.
		Assert.Equal(60UL, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, TCDataMgr.customizeData.ModuleC);
		Assert.Equal("eyes_2", character.sprendEyes.sprite.name);
		Program.Run("pause");
		Program.Run("quit");
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	static void CostumeKept(string save)
	{
		Program.Start(save);
		Assert.Equal(2, TCDataMgr.customizeData.Hair);
		Assert.Equal(1, TCDataMgr.customizeData.SkinColor);
		// The eyes of the complete costume are still drawn after the restart.
		Assert.Equal("eyes_2", SceneBuilder.Get<CharacterFSM>().sprendEyes.sprite.name);
	}

	static void Rules(string save)
	{
		Program.Start(save);
		var data = Singleton<TCDataMgr>.Instance;
		var popups = SceneBuilder.Get<UIGame>().arGoPopup;
		// The popup that opens when the diamonds are too few, checked rather than a failed
		// purchase.
		GameObject diaBuy = popups[(int)UIGame.ePopup.DiaBuy];

		Program.Run("click UIGame BtnMenuPressed 5");
		Program.Run("click CustomMgr BtnModuleMenuPressed 1");
		Program.Run("click CustomMgr BtnSelectItem 6 3");
		Program.Run("click CustomMgr BtnBuyDiaPressed");
		Assert.True(diaBuy.activeSelf);
		// With 25 diamonds complete costume 3 is not bought: the popup opens and nothing is owned.
		Assert.Equal(0, data.customCDataList[3].IHave);
		Program.Run("click UIGame BtnPopupClosePressed 1");

		// A spice tool with no counter owned asks first; in use it waits for a counter in use.
		Program.Run("click UIGame BtnMenuPressed 6");
		Program.Run("click KitchenMgr BtnToolMenuPressed 6");
		Program.Run("click KitchenMgr BtnSelectToolItem 6 1");
		Program.Run("click KitchenMgr BtnBuyToolPressed");
		// The tool is not bought before the confirmation; the confirm popup opens first.
		Assert.True(popups[(int)UIGame.ePopup.ToolConfirm].activeSelf);
		Assert.Equal(0, data.kitchenDataWList[6][1].IHave);
		Program.Run("click UIGame BtnToolConfirmPressed");
		// After confirming, the spice step is owned and 10 diamonds are gone (25 to 15).
		Assert.Equal(2, data.kitchenDataWList[6][1].IHave);
		Program.Run("click UIGame BtnCBuyUsePressed");
		// The use button refuses with a message and leaves the spice out of use, since no counter
		// is in use.
		Assert.Equal("Buy a counter first.", SceneBuilder.Get<UIGame>().lblMessage.text);
		Assert.Equal(0, data.kitchenSelDataList[6].SELECTED);

		Program.Run("click KitchenMgr BtnSelectToolItem 6 2");
		Program.Run("click KitchenMgr BtnBuyToolPressed");
		Assert.True(diaBuy.activeSelf);
		// Step 2 costs more than the 15 left, so the popup opens and the balance stays at 15.
		Assert.Equal(15UL, TCDataMgr.playData.GameDiamond);

		// With a counter in use the spice goes on it; counter 0 takes both off again.
		Program.Run("click KitchenMgr BtnBackPressed");
		Program.Run("click KitchenMgr BtnToolMenuPressed 4");
		Program.Run("click KitchenMgr BtnSelectToolItem 4 1");
		// Counter 4, step 1 is bought here for 10 diamonds, leaving the 5 checked at the end.
		Program.Run("click KitchenMgr BtnBuyToolPressed");
		Program.Run("click KitchenMgr BtnInUsePressed");
		Program.Run("click KitchenMgr BtnBackPressed");
		Program.Run("click KitchenMgr BtnToolMenuPressed 6");
		Program.Run("click KitchenMgr BtnSelectToolItem 6 1");
		Program.Run("click KitchenMgr BtnInUsePressed");
		Assert.Equal(1, data.kitchenSelDataList[6].SELECTED);
		Program.Run("click KitchenMgr BtnBackPressed");
		Program.Run("click KitchenMgr BtnToolMenuPressed 4");
		// Putting counter step 0 in use takes the counter out of use, and with it the spice that
		// needed it.
		Program.Run("click KitchenMgr BtnSelectToolItem 4 0");
		Program.Run("click KitchenMgr BtnInUsePressed");
		Assert.Equal(0, data.kitchenSelDataList[4].SELECTED);
		Assert.Equal(0, data.kitchenSelDataList[6].SELECTED);
		Assert.Equal(0, SceneBuilder.Get<KitchenMgr>().arCmpToolFSM[4].iSelectedStep);
		Assert.Equal(5UL, TCDataMgr.playData.GameDiamond);
		Assert.Equal(0, EngineLoop.ExceptionCount);
	}

	/// <summary>A new save (the empty database, as the first start copies it) holding that many diamonds.</summary>
	static string SaveWithDiamonds(int diamonds)
	{
		// The game's database file inside the save folder, so the copy below is what the first
		// start finds.
		string save = GameProcess.NewSave(), file = Path.Combine(save, "CookingDatabase.db");
		// The bundled database asset is written before any Program.Start, so the diamond change is
		// made on a save the game has not yet created itself.
		File.WriteAllBytes(file, Resources.Load<TextAsset>("CookingDatabase").bytes);
		using (var db = new SQLite.SQLiteConnection(file))
			db.Execute("UPDATE PlayData SET GameDiamond = ?", diamonds.ToString());
		return save;
	}
}
