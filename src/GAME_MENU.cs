/// <summary>
/// The main screen's menus. Each value is both a menu button (with its badge) and the panel that
/// button opens: chef to shop are half panels over the bottom bar, costume to settings are full
/// panels opened from the side menu.
/// </summary>
public enum GAME_MENU
{
	UPGRADE_TOOL = 0,	// chef level-up (CharMgr)
	MANAGEMENT,			// staff (ManageMgr)
	SKILL,				// SkillMgr
	RESTAURANT,			// restaurants and prestige (ResMgr, PrestigeMgr)
	SHOP,				// ShopMgr
	COSTUME,			// CustomMgr
	KITCHEN,			// KitchenMgr
	CERTIFICATE,		// passives (CertMgr)
	CARD,				// CardMgr
	ACHIEVEMENT,		// AchieveMgr
	SETTINGS,			// SettingsMgr
	MAX
}
