using UnityEngine;

/// <summary>
/// Sends achievement progress and leaderboard scores to the platform's game service through the
/// engine's Social API. Nothing is sent while no user is signed in.
/// </summary>
public class LBACGCMgr : Singleton<LBACGCMgr>
{
	public const string LB_COOKLEVEL = "lb_cooklevel";

	/// <summary>
	/// Reports a running count (connects, costumes, ads, restaurants…) to the achievement of that
	/// group and kind.
	/// </summary>
	public void SaveACScore(int igroup, int iscore, int itype = 0)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		Social.ReportProgress(Singleton<StringCombineMgr>.Instance.CombineAllString("ac_", igroup.ToString(), "_", itype.ToString()), iscore, null);
	}

	public void SaveLBScoreCookLv(int icooklv)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		Social.ReportScore(icooklv, LB_COOKLEVEL, null);
	}
}
