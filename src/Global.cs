using UnityEngine;
using ScottGarland;

/// <summary>
/// Game-wide settings and constant tables shared by the managers.
/// </summary>
public static class Global
{
	/// <summary>
	/// Kitchen camera presets; the value indexes arV3CamPos, and 0 is the normal view.
	/// </summary>
	public enum eCamPos
	{
		Center,
		Top,
		Bottom,
	}

	public static readonly Vector3[] arV3CamPos = new Vector3[]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 1.2f, 0f),
		new Vector3(0f, -1.2f, 0f),
	};

	// settings (SettingsReadMgr, SettingsMgr)
	public static int iLanguage = 0;
	public static bool bNotification = true;

	/// <summary>
	/// True when this connect is the first of a new day (ConnectDBMgr.CheckLatestConnect).
	/// </summary>
	public static bool bFirstConnect = false;

	/// <summary>
	/// Prestige paid for a food card, by card step.
	/// </summary>
	public static readonly BigInteger[] CARDF_RewPrs = new BigInteger[] { 10, 20, 40, 80, 160 };

	public static readonly Color CLR_SkillDisable = new Color(0.4f, 0.4f, 0.4f, 1f);

	// skin colours and their shadows, same length
	public static readonly Color[] AR_CLR_SKIN = new Color[]
	{
		new Color32(255, 224, 196, 255), new Color32(241, 194, 155, 255), new Color32(224, 172, 105, 255),
		new Color32(198, 134, 66, 255), new Color32(141, 85, 36, 255),
	};
	public static readonly Color[] AR_CLR_SKIN_DARK = new Color[]
	{
		new Color32(235, 196, 166, 255), new Color32(219, 166, 125, 255), new Color32(199, 145, 80, 255),
		new Color32(170, 108, 48, 255), new Color32(112, 64, 24, 255),
	};

	// wall and floor colours (CustomizeData.WallColor, FloorColor), each table the same length
	public static readonly Color[] AR_CLR_WallLeft = new Color[]
	{
		new Color32(250, 236, 210, 255), new Color32(214, 234, 248, 255), new Color32(220, 245, 220, 255),
		new Color32(248, 220, 230, 255), new Color32(235, 235, 235, 255), new Color32(255, 244, 190, 255),
	};
	public static readonly Color[] AR_CLR_WallLeftBG = new Color[]
	{
		new Color32(230, 214, 186, 255), new Color32(190, 212, 228, 255), new Color32(196, 225, 196, 255),
		new Color32(228, 196, 208, 255), new Color32(212, 212, 212, 255), new Color32(235, 222, 166, 255),
	};
	public static readonly Color[] AR_CLR_WallRight = new Color[]
	{
		new Color32(240, 224, 196, 255), new Color32(200, 222, 240, 255), new Color32(206, 236, 206, 255),
		new Color32(240, 206, 218, 255), new Color32(222, 222, 222, 255), new Color32(248, 234, 176, 255),
	};
	public static readonly Color[] AR_CLR_WallRightBG = new Color[]
	{
		new Color32(220, 202, 172, 255), new Color32(176, 200, 220, 255), new Color32(182, 214, 182, 255),
		new Color32(220, 182, 196, 255), new Color32(200, 200, 200, 255), new Color32(226, 212, 152, 255),
	};
	public static readonly Color[] AR_CLR_Floor = new Color[]
	{
		new Color32(196, 150, 104, 255), new Color32(160, 120, 84, 255), new Color32(210, 210, 210, 255),
		new Color32(120, 140, 160, 255), new Color32(222, 184, 135, 255), new Color32(90, 90, 90, 255),
	};
	public static readonly Color[] AR_CLR_FloorBG = new Color[]
	{
		new Color32(172, 128, 84, 255), new Color32(136, 98, 64, 255), new Color32(186, 186, 186, 255),
		new Color32(98, 118, 138, 255), new Color32(198, 160, 112, 255), new Color32(70, 70, 70, 255),
	};
}
