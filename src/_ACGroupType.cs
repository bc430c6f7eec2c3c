/// <summary>
/// Achievement groups reported through LBACGCMgr.SaveACScore.
/// </summary>
public static class _ACGroupType
{
	public const int AC_GROUP_CHEF = 1;
}
