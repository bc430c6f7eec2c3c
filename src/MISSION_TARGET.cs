/// <summary>
/// Mission types as CharMgr reports them; values are MissionMgr.MissionType (MssType).
/// </summary>
public enum MISSION_TARGET
{
	CHAR_LVUP = (int)MissionMgr.MissionType.CH_LEVEL,
}
