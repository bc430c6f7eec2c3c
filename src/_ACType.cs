/// <summary>
/// Achievement kinds within a group, reported through LBACGCMgr.SaveACScore.
/// </summary>
public static class _ACType
{
	public const int REQ_RESTAURANT = 1;
}
