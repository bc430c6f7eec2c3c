using System;
using UnityEngine;
using ScottGarland;

/// <summary>
/// Notification rewards. At pause one NotiRewData row is sent as a short and a long reminder;
/// coming back after the short one pays its RewCntS, after the long one its RewCntL.
/// </summary>
public class NotiRewMgr : MonoBehaviour
{
	/// <summary>
	/// Delays of the two reminders, in seconds.
	/// </summary>
	public const long L_TimeShort = 3 * 3600;
	public const long L_TimeLong = 24 * 3600;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public UIGame cmpUIGame;
	public TapChefPluginMgr cmpTapChefPluginMgr;

	/// <summary>
	/// Sends the reminders of the row paid least often (lowest ICount), whose index and send time
	/// are kept until the next CheckNotiRew.
	/// </summary>
	public void SendNotiRew()
	{
		if (!Global.bNotification)
			return;
		int index = 0;
		for (int i = 1; i < Singleton<TCDataMgr>.Instance.notiRewDataList.Count; ++i)
		{
			if (Singleton<TCDataMgr>.Instance.notiRewDataList[i].ICount < Singleton<TCDataMgr>.Instance.notiRewDataList[index].ICount)
				index = i;
		}
		TapChefDataFormat.sNotiRewData data = Singleton<TCDataMgr>.Instance.notiRewDataList[index];
		string strmsg = LocalizationText.GetText(data.Desc);
		// Delays go to the plug-in in milliseconds, as ManageMgr sends its own.
		cmpTapChefPluginMgr.SendNotification(L_TimeShort * 1000, strmsg, LocalizationText.GetText("tapchef_title"), strmsg, true, true, false, data.Path, "notifyicon_small");
		cmpTapChefPluginMgr.SendNotification(L_TimeLong * 1000, strmsg, LocalizationText.GetText("tapchef_title"), strmsg, true, true, false, data.Path, "notifyicon_small");
		PlayerPrefs.SetInt("notirew", index);
		PlayerPrefs.SetString("notirewtime", TimeUtils.NowInstant().Ticks.ToString());
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Clears the notifications still waiting, then pays the sent row by the time away: nothing
	/// before the short reminder, RewCntS after it, RewCntL after the long one. Money rewards count
	/// in cook rewards (CRewardMgr, TGoldMgr), diamonds as they are.
	/// </summary>
	public void CheckNotiRew()
	{
		cmpTapChefPluginMgr.CancelNotificationAll();
		int index = PlayerPrefs.GetInt("notirew", -1);
		if (index < 0)
			return;
		PlayerPrefs.SetInt("notirew", -1);
		PlayerPrefs.Save();

		double dsec = (TimeUtils.NowInstant() - new DateTime(long.Parse(PlayerPrefs.GetString("notirewtime")))).TotalSeconds;
		TapChefDataFormat.sNotiRewData data = Singleton<TCDataMgr>.Instance.notiRewDataList[index];
		int icnt;
		if (dsec >= L_TimeLong)
			icnt = data.RewCntL;
		else if (dsec >= L_TimeShort)
			icnt = data.RewCntS;
		else
			return;

		string strrew;
		if (data.RewType == MissionMgr.REW_DIA)
		{
			Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)icnt);
			cmpUIGame.SetGameDiamond();
			strrew = string.Format("{0:#,0}", icnt);
		}
		else
		{
			BigInteger bimoney = BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false), icnt * Singleton<TGoldMgr>.Instance.GetTotalPercent());
			Singleton<GameMoneyMgr>.Instance.AddMoney(bimoney);
			cmpUIGame.SetGameMoney();
			strrew = bimoney.ToStringFormat();
		}
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		data.ICount++;
		cmpConnectDBMgr.UpdateNotiRewData(data.ID, data.ICount);
		cmpUIGame.OpenPanelMessage(string.Format(LocalizationText.GetText(data.RewType == MissionMgr.REW_DIA ? "msg_notirewdia" : "msg_notirewmoney"), strrew));
	}
}
