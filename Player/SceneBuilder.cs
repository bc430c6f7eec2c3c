using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the game scene as Unity would load it from the scene file (which cannot exist here): one
/// object per manager, every serialized engine-object field still null filled, then Awake with
/// ConnectDBMgr first.
/// </summary>
public static class SceneBuilder
{
	/// <summary>The scene's managers, one object each: the types the code's cmp… fields name, and
	/// the ones the scene holds that nothing names.</summary>
	// Start runs in this order: the phone's plug-in is ready before ConnectDBMgr's Start cancels
	// the reminders of paid notification rewards.
	static readonly Type[] Managers =
	{
		typeof(TapChefPluginMgr), typeof(ConnectDBMgr), typeof(UIGame), typeof(CookMgr), typeof(CharMgr), typeof(SkillMgr), typeof(ManageMgr),
		typeof(CertMgr), typeof(KitchenMgr), typeof(CustomMgr), typeof(CardMgr), typeof(AchieveMgr), typeof(MissionMgr),
		typeof(AttendMgr), typeof(ResMgr), typeof(PrestigeMgr), typeof(ShopMgr), typeof(DrinkMgr), typeof(AdsMgr),
		typeof(SettingsMgr), typeof(TutoMgr), typeof(GetTouch), typeof(ATapMgr), typeof(UseTimeMgr), typeof(NotiRewMgr),
		typeof(BonusCookMgr), typeof(CharacterFSM), typeof(CharacterUIFSM), typeof(UICookBar),
		typeof(ClockFSM), typeof(FairyMgr), typeof(FairyFakeMgr), typeof(AnalyticsMgr), typeof(WorldTest),
		typeof(TutoSettingsReadMgr),
	};

	/// <summary>Lengths of the serialized arrays, as the scene file sets them ("Type.field").</summary>
	static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
	{
		// main screen: one per menu (GAME_MENU), badges with the nation-card one, one per popup
		// (UIGame.ePopup), card effects, card backgrounds (BGColor 0-4)
		{ "UIGame.arLblMenu", 11 }, { "UIGame.arGoMenuBadge", 12 }, { "UIGame.arGoPanel", 11 }, { "UIGame.arGoPopup", 14 },
		{ "UIGame.arLblCardEfc", 3 }, { "UIGame.arGoCardBG", 5 },
		// one per attendance day
		{ "AttendMgr.arAttendItem", 7 },
		// card tabs (achieve, food, city) and food-card steps
		{ "CardMgr.arSvCard", 3 }, { "CardMgr.arUi2dScroll", 3 }, { "CardMgr.arTglTab", 3 }, { "CardMgr.arTrfTab", 3 },
		{ "CardMgr.arTabBadge", 3 }, { "CardMgr.arTrfCardFood", 5 }, { "CardMgr.arAtlasCardFood", 5 },
		// clock sprites 0-3
		{ "ClockFSM.arSprClock", 4 },
		{ "CookMgr.arGoPtcCoinRain", 2 },
		// costume module types (CT.HAIR … CT.TOOLS) and their tabs with the complete-costume tab (CT.COMP)
		{ "CustomMgr.arTrfMDList", 6 }, { "CustomMgr.arSvModule", 7 }, { "CustomMgr.arGoBadge", 7 }, { "CustomMgr.arTglTab", 7 },
		{ "CustomMgr.arTrfTab", 7 }, { "CustomMgr.arGoModuleTapGrid", 7 }, { "CustomMgr.arAtlasIcon", 6 },
		{ "FairyMgr.arCourse", 2 }, { "FairyFakeMgr.arCourse", 2 },
		// one per kitchen tool type (KitchenMgr.arCamPos)
		{ "KitchenMgr.arAtlasToolIcon", 18 }, { "KitchenMgr.arCmpToolFSM", 18 },
		// languages of SettingsMgr.arStrLangName; BGM, effect and UI sound
		{ "SettingsMgr.arTglLanguage", 12 }, { "SettingsMgr.arLblMute", 3 }, { "SettingsMgr.arLblVolume", 3 },
		{ "ShopItem.arDragSV", 1 }, { "PrestigeItem.arDragSV", 1 },
		// shop tabs (ShopData.ShopType)
		{ "ShopMgr.arTblShop", 3 },
		// one mark per food step (FoodData.arCntStep)
		{ "CookCompEfc.arGoStep", 5 }, { "UIGame.arGoCookStep", 5 },
		// the four skills
		{ "SkillMgr.asSkillInvoke", 4 }, { "SkillMgr.arMethodSkillStart", 4 }, { "SkillMgr.arBtnSkillInvoke", 4 },
		{ "SkillMgr.arUi2dSkillIcon", 4 }, { "SkillMgr.arUi2dSkillReuse", 4 }, { "SkillMgr.arLblSkillReuse", 4 },
		// parts of a tool's image
		{ "ToolFSM.arSprendTool", 3 },
	};

	/// <summary>Layout values the scene file sets on the widgets (NGUI's defaults are 0).</summary>
	static readonly Dictionary<Type, Action<Component>> Inspector = new Dictionary<Type, Action<Component>>
	{
		{ typeof(UITable), c => ((UITable)c).columns = 2 },
		{ typeof(UIGrid), c => ((UIGrid)c).maxPerLine = 4 },
		// the kitchen's floor and walls, of the kind their fields name (toolFloor, toolWallLeft, toolWallRight)
		{ typeof(WallFloorSetting), c => Enum.TryParse(c.name.Substring(4), out ((WallFloorSetting)c).wallFloorType) },
	};

	static readonly Dictionary<Type, Component> managers = new Dictionary<Type, Component>();
	const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static T Get<T>() where T : Component { return (T)managers[typeof(T)]; }
	public static Component Find(string typeName)
	{
		return managers.Values.FirstOrDefault(c => c.GetType().Name == typeName) ?? (Component)EngineLoop.Find(Type.GetType(typeName + ", Game", false) ?? typeof(void));
	}

	public static void Build(string sceneName = null)
	{
		managers.Clear();
		EngineLoop.Deferred = true;
		EngineLoop.FillFields = Fill;
		EngineLoop.SceneBuilder = Build;
		foreach (var t in Managers)
			managers[t] = new GameObject(t.Name).AddComponent(t);
		foreach (var c in managers.Values)
		{
			c.gameObject.isBlank = true;
			Fill(c);
		}
		PlaceSounds();
		// The script order the game needs: the data first, then the language the others' texts use.
		EngineLoop.AwakeAll(new[] { (MonoBehaviour)managers[typeof(ConnectDBMgr)], (MonoBehaviour)managers[typeof(SettingsMgr)] });
	}

	/// <summary>The scene keeps the managers' sounds under the settings' wrappers (SettingsMgr): the
	/// music, the buttons' common sound, and every other sound with the effects.</summary>
	static void PlaceSounds()
	{
		var settings = Get<SettingsMgr>();
		foreach (var c in managers.Values)
			for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(FIELDS))
				{
					if (!EngineLoop.IsSerialized(f) || (f.FieldType != typeof(AudioSource) && f.FieldType != typeof(AudioSource[]))) continue;
					var wrapper = f.Name == "asBgm" ? settings.trfBGMWrapper : f.Name == "asCommon" ? settings.trfUIWrapper : settings.trfEFCWrapper;
					foreach (var a in f.GetValue(c) as AudioSource[] ?? new[] { (AudioSource)f.GetValue(c) })
						a.transform.SetParent(wrapper, false);
				}
	}

	/// <summary>Fills a component's serialized fields that are still null.</summary>
	static void Fill(Component c)
	{
		if (Inspector.TryGetValue(c.GetType(), out var set)) set(c);
		for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			foreach (var f in t.GetFields(FIELDS))
			{
				if (!EngineLoop.IsSerialized(f) || f.GetValue(c) != null) continue;
				var value = Make(f.FieldType, c, f.Name, t.Name + "." + f.Name);
				if (value != null) f.SetValue(c, value);
			}
	}

	static object Make(Type ft, Component owner, string name, string key)
	{
		if (ft == typeof(string)) return "";
		if (ft == typeof(UnityEvent)) return new UnityEvent();
		if (ft.IsArray)
		{
			var et = ft.GetElementType();
			if (!typeof(UnityEngine.Object).IsAssignableFrom(et) && et != typeof(UnityEvent)) return null;
			if (!ArrayLengths.TryGetValue(key, out int n))
			{
				Console.Error.WriteLine("Scene: no length for " + key);
				n = 0;
			}
			var arr = Array.CreateInstance(et, n);
			for (int i = 0; i < n; i++) arr.SetValue(Make(et, owner, name + i, key), i);
			return arr;
		}
		if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
		if (!typeof(UnityEngine.Object).IsAssignableFrom(ft)) return null;
		foreach (var m in managers.Values)
			if (ft.IsInstanceOfType(m)) return m;
		if (ft == typeof(GameObject))
		{
			if (name.StartsWith("prf")) return new GameObject(name) { isAsset = true, isBlank = true };
			var go = Child(owner, name);
			// the scene file holds the tutorial's overlay hidden: TutoMgr shows it when a step needs it
			go.SetActive(key != "TutoMgr.goGroupTuto");
			return go;
		}
		if (typeof(Transform).IsAssignableFrom(ft)) return Child(owner, name).transform;
		if (typeof(Component).IsAssignableFrom(ft))
			return ft.IsAbstract ? null : Child(owner, name).AddComponent(ft);
		var asset = (UnityEngine.Object)Activator.CreateInstance(ft);
		asset.name = name;
		return asset;
	}

	static GameObject Child(Component owner, string name)
	{
		var go = new GameObject(name) { isBlank = true };
		go.transform.SetParent(owner.transform, false);
		return go;
	}
}
