/// <summary>
/// Ids the drink event (DrinkMgr) reports to the achievements and the missions.
/// </summary>
public static class BuyMgr
{
	public enum Achievement
	{
		EventDly = AchieveMgr.TYPE_Drink,
	}

	public enum Mission
	{
		EventTime = (int)MissionMgr.MissionType.E_DRINK,
	}
}
