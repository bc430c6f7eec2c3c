using UnityEngine;
using ScottGarland;

/// <summary>
/// The current mission (TCDataMgr.curMissionData): counts what the other managers report, shows
/// its goal, progress and reward, pays the reward when the goal is met and draws the next mission
/// by the MissionData rates.
/// </summary>
public class MissionMgr : MonoBehaviour
{
	/// <summary>
	/// MssType of MissionData, also the index of TCDataMgr.iMssRateList. The level types count the
	/// level reached; the others count actions of their SubType (staff or skill index, 0 for drinks).
	/// </summary>
	public enum MissionType {
		C_LEVEL = 1,		// cook level (CookMgr)
		CH_LEVEL = 2,		// chef level (CharMgr)
		M_LEVEL = 3,		// staff level-ups (ManageMgr)
		E_DRINK = 4,		// drink events taken (DrinkMgr)
		S_USE = 5,			// skill uses (SkillMgr)
	}

	/* Reward Type (MissionData.RewType, NotiRewData.RewType) */
	public const int REW_MONEY = 0;
	public const int REW_DIA = 1;
	/* end */

	/// <summary>
	/// The reward of the current mission: money, or diamonds for REW_DIA. Kept by SetReward.
	/// </summary>
	protected BigInteger biReward;

	[Header("Mission UI")]
	public UILabel lblTitle;
	public UILabel lblDesc;
	public UILabel lblProgress;
	public UILabel lblReward;
	public GameObject goRewMoney;
	public GameObject goRewDia;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public AchieveMgr cmpAchieveMgr;
	public UIGame cmpUIGame;

	/// <summary>
	/// Also keeps SetReward off until the mission exists, since the bonus singletons call it while
	/// ConnectDBMgr loads.
	/// </summary>
	protected bool bLoading = true;

	void Awake()
	{
		bLoading = true;
		// A new save has no mission yet: the first one is drawn with no type excluded.
		if (Singleton<TCDataMgr>.Instance.curMissionData == null)
		{
			CurMissionData data = new CurMissionData();
			data.BefType1 = -1;
			data.BefType2 = -1;
			DrawMission(data);
			cmpConnectDBMgr.InsertCurMissionData(data);
			Singleton<TCDataMgr>.Instance.curMissionData = data;
		}
		bLoading = false;
	}

	// The texts are set once SettingsMgr has loaded the language.
	void Start()
	{
		ReloadLanguage(true);
		SetReward();
	}

	public void ReloadLanguage(bool bdetail)
	{
		lblTitle.text = LocalizationText.GetText("mission_title");
		if (!bdetail)
			return;
		SetMission();
	}

	/// <summary>
	/// Counts an action for the current mission when its type and sub type match. The level types
	/// get the level reached (ivalue), the others the number of actions to add.
	/// </summary>
	public void ProcessMission(int itype, int ivalue, int isubtype = 0)
	{
		CurMissionData data = Singleton<TCDataMgr>.Instance.curMissionData;
		if (data.GetRew != 0 || data.MssType != itype || data.SubType != isubtype)
			return;
		switch ((MissionType)itype)
		{
			case MissionType.C_LEVEL:
			case MissionType.CH_LEVEL:
				data.CurCond = ivalue;
				break;
			default:
				data.CurCond += ivalue;
				break;
		}
		// 1 = goal met: the reward is paid and the next mission drawn.
		if (data.CurCond >= data.MssCond)
		{
			data.GetRew = 1;
			GetReward();
			return;
		}
		SetMission();
	}

	/// <summary>
	/// Money rewards are MssReward cook rewards (CRewardMgr) times the mission and gold factors;
	/// diamond rewards are MssReward diamonds times the mission factor.
	/// </summary>
	public void SetReward()
	{
		if (bLoading)
			return;
		CurMissionData data = Singleton<TCDataMgr>.Instance.curMissionData;
		if (data.RewType == REW_DIA)
		{
			biReward = (long)(data.MssReward * Singleton<MSRewardMgr>.Instance.GetTotalPercent());
		}
		else
		{
			biReward = BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(false),
				data.MssReward * Singleton<MSRewardMgr>.Instance.GetTotalPercent() * Singleton<TGoldMgr>.Instance.GetTotalPercent());
		}
		lblReward.text = biReward.ToStringFormat();
		goRewMoney.SetActive(data.RewType != REW_DIA);
		goRewDia.SetActive(data.RewType == REW_DIA);
	}

	/// <summary>
	/// Pays the reward of the met mission, counts it (cards, achievement) and draws the next one,
	/// never of the last two types.
	/// </summary>
	protected void GetReward()
	{
		CurMissionData data = Singleton<TCDataMgr>.Instance.curMissionData;
		if (bLoading || data.GetRew != 1)
			return;
		bLoading = true;
		if (data.RewType == REW_DIA)
		{
			Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)biReward);
			cmpUIGame.SetGameDiamond();
		}
		else
		{
			Singleton<GameMoneyMgr>.Instance.AddMoney(biReward);
			cmpUIGame.SetGameMoney();
		}
		TCDataMgr.playData.MissionCount++;
		TCDataMgr.playData.MissionCountMax++;
		Singleton<TCDataMgr>.Instance.iMissionCountMax++;
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		Singleton<TCDataMgr>.Instance.CheckCard(22);
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Mission);

		data.BefType2 = data.BefType1;
		data.BefType1 = data.MssType;
		DrawMission(data);
		cmpConnectDBMgr.UpdateCurMissionData(data);
		bLoading = false;
		SetReward();
		SetMission();
	}

	/// <summary>
	/// Draws a MissionData row by MssRate among the types other than BefType1 and BefType2, which
	/// is choosing the type by its iMssRateList weight and then the row within it. A level mission
	/// asks for MssCond levels above the current one.
	/// </summary>
	protected void DrawMission(CurMissionData data)
	{
		int itotal = 0;
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.iMssRateList.Count; ++i)
		{
			if (i != data.BefType1 && i != data.BefType2)
				itotal += Singleton<TCDataMgr>.Instance.iMssRateList[i];
		}
		int iran = Random.Range(0, itotal);
		foreach (TapChefDataFormat.sMissionData mission in Singleton<TCDataMgr>.Instance.missionDataList)
		{
			if (mission.MssType == data.BefType1 || mission.MssType == data.BefType2)
				continue;
			iran -= mission.MssRate;
			if (iran >= 0)
				continue;
			data.Desc = mission.Desc;
			data.MssType = mission.MssType;
			data.SubType = mission.SubType;
			data.MssReward = mission.MssReward;
			data.RewType = mission.RewType;
			data.GetRew = 0;
			switch ((MissionType)mission.MssType)
			{
				case MissionType.C_LEVEL:
					data.CurCond = TCDataMgr.playData.CookLevel;
					break;
				case MissionType.CH_LEVEL:
					data.CurCond = TCDataMgr.playData.CharLevel;
					break;
				default:
					data.CurCond = 0;
					break;
			}
			data.MssCond = data.CurCond + mission.MssCond;
			return;
		}
	}

	/// <summary>
	/// The Desc text takes the goal as {0}: the level to reach or the number of actions.
	/// </summary>
	protected void SetMission()
	{
		CurMissionData data = Singleton<TCDataMgr>.Instance.curMissionData;
		lblDesc.text = string.Format(LocalizationText.GetText(data.Desc), data.MssCond);
		lblProgress.text = string.Format("{0:#,0}/{1:#,0}", data.CurCond, data.MssCond);
	}
}
