/// <summary>
/// State kept for the whole run. B_MainTime is true until the first away-time pass
/// (ConnectDBMgr.CalcApplicationTime): that pass measures the gap from the saved last connect,
/// later ones from the real-time mark.
/// </summary>
public static class MainMgr
{
	public static bool B_MainTime = true;
}
