/// <summary>
/// Step and sub-step of the chef tutorial that CharMgr forces after a chef level-up.
/// </summary>
public static class TUTO_SUB_STEP
{
	public const int PLAY_UPGRADE = TutoMgr.TUTO_Chef;
	public const int DONE_UPGRADE_CHAR = 2;
}
