/*
 * Runs a repeating drink event on a cooldown. A LeftTimeData record from ConnectDBMgr holds the
 * seconds left. LoopShowEvent counts it down once a second, and DecreaseTime lowers it by an
 * elapsed span in one step. SetEventInfo and its siblings redraw the label, fill bar and button
 * from that count. At 0 the button unlocks; pressing it restarts the count, draws three distinct
 * reward types and hands them to UIGame's drink panel. EventRewardOpen and EventRewardReopen show
 * a chosen type's amounts in UIGame panels, GetEventReward grants it, and SaveBuyTime writes the
 * count back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrinkMgr : MonoBehaviour
{
	public const int GET_NONE = 0;
	public const int GET_ADS = 1;
	public const int GET_DIA = 2;
	
	/// <summary>
	/// Event type ids drawn by GetNewEvent and matched by the switch in each reward method; any
	/// other value skips the switch.
	/// </summary>
	public const int I_CABIL = 0;
	public const int I_AUTOTAP = 1;
	public const int I_CRTRATE = 2;
	public const int I_GOLD = 3;
	
	/// <summary>
	/// Size of the full type pool; GetNewEvent refills the pool whenever it holds fewer entries
	/// than this.
	/// </summary>
	public const int I_MAX = 4;
	
	/// <summary>
	/// Reward tables indexed by the iget argument, so iget must be 0 to 2. EventRewardOpen shows
	/// entries 0 and 1 side by side. For I_CABIL and I_CRTRATE an entry is the strength and the
	/// duration comes from the iRwTime fields; for I_AUTOTAP the entry is itself the duration.
	/// </summary>
	protected readonly int[] arIRewardCAbil = new int[] {
		2, 4, 4
	};
	protected readonly int[] arIRewardAutoTap = new int[] {
		30, 60, 60
	};
	protected readonly int[] arIRewardCrtRate = new int[] {
		25, 50, 50
	};
	protected readonly int[] arIRewardGold = new int[] {
		10, 30, 30
	};

	/// <summary>
	/// Fixed durations for I_CABIL and I_CRTRATE rewards, passed to UseTimeMgr and the effect
	/// managers and shown in the ad panel text.
	/// </summary>
	protected readonly int iRwTimeCAbil = 30;
	protected readonly int iRwTimeCrtRate = 30;
	
	/// <summary>
	/// Seconds until the event button unlocks; every UI method here reads it, so it must be loaded
	/// before the first of them runs.
	/// </summary>
	protected LeftTimeData leftTime;
	
	/// <summary>
	/// Busy flag checked in this class only by BtnEventPressed; the reward methods raise and clear
	/// it within one synchronous call.
	/// </summary>
	protected bool bLoading = true;
	
	/// <summary>
	/// Pool of types not yet drawn; iCurEventList holds the three drawn for the current panel.
	/// </summary>
	protected List<int> iEventTypeList;
	protected List<int> iCurEventList;
	
	[Header("Event UI")]
	public UIButton btnEvent;
	public UISprite sprEventTime;
	public UISprite sprEventIcon;
	public TweenRotation twrEventIcon;
	public UILabel lblEventTime;
	
	[Header("Manager Component")]
	public CookMgr cmpCookMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public AchieveMgr cmpAchieveMgr;
	public UIGame cmpUIGame;
	public UseTimeMgr cmpUTMgr;
	public SkillMgr cmpSkillMgr;
	public MissionMgr cmpMissionMgr;
	public ATapMgr cmpATapMgr;

	#region Unity Methods

	/// <summary>
	/// Order matters: leftTime must exist before SetEventInfo reads it, and the lists must be
	/// created before ResetEventList fills them.
	/// </summary>
	protected void Awake()
	{
		bLoading = true;
		
		// Load Left Time
		if (leftTime == null) {
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(8);
		}

		SetEventInfo();
		
		iEventTypeList = new List<int>();
		iCurEventList = new List<int>();
		
		ResetEventList();

		StartCoroutine(LoopShowEvent());
		
		bLoading = false;
	}
	
	#endregion
	
	// Take total seconds from UTMgr
	public void DecreaseTime(long totalsec)
	{
		// Clamps the elapsed long into int: a gap of 5,000,000,000 seconds becomes Int32.MaxValue,
		// which still drives any positive count to 0 below.
		int itotal = System.Int32.MaxValue;
		if (totalsec < System.Int32.MaxValue) {
			itotal = (int)totalsec;
		}
		
		if (leftTime == null) {
			leftTime = cmpConnectDBMgr.GetLeftTimeDataOne(8);
		}
		
		// Only a running countdown is changed and redrawn; at 0 nothing happens.
		if (leftTime.LeftTime > 0) {
			leftTime.LeftTime -= itotal;
			if (leftTime.LeftTime < 0) {
				leftTime.LeftTime = 0;
			}
			
			// Update Event Panel
			SetEventInfo();
		}
	}
	
	public void SaveBuyTime()
	{
		// Persists the in-memory count; ResetEventInfo, DecreaseTime and the coroutine change it
		// only in memory.
		cmpConnectDBMgr.UpdateLeftTimeData(leftTime);
	}
	
	#region Other Methods
	
	protected void ResetEventList()
	{
		// Refills the pool with all four ids in order; GetNewEvent's random picks supply the
		// shuffle.
		iEventTypeList.Clear();
		iEventTypeList.Add(DrinkMgr.I_CABIL);
		iEventTypeList.Add(DrinkMgr.I_AUTOTAP);
		iEventTypeList.Add(DrinkMgr.I_CRTRATE);
		iEventTypeList.Add(DrinkMgr.I_GOLD);
	}
	
	protected void GetNewEvent()
	{
		// A draw removes three of four entries, so only the first draw after Awake finds a full
		// pool and every later call refills it here. Each panel therefore offers three distinct
		// types out of four.
		if (iEventTypeList.Count < I_MAX) {
			ResetEventList();
		}
		
		iCurEventList.Clear();
		for (int i = 0; i < 3; i++) {
			// Random.Range with int bounds excludes the max, so idx is a valid index; removing the
			// pick prevents duplicates within one draw.
			int idx = Random.Range(0, iEventTypeList.Count);
			iCurEventList.Add (iEventTypeList[idx]);
			iEventTypeList.RemoveAt(idx);
		}
	}
	
	#endregion
	
	#region Coroutines
	
	// Update Left Time
	protected IEnumerator LoopShowEvent()
	{
		// Ticks once a second for the object's lifetime. Example: LeftTime 125 becomes 124, label
		// "02:04", fill 124/300, about 0.41. On the tick that reaches 0, SetNewEventInfo, which
		// returns early while time remains, switches to the ready state.
		while (true)
		{
			yield return new WaitForSeconds(1f);
			
			// Subtract Left Time
			if (leftTime.LeftTime > 0) {
				leftTime.LeftTime--;
				
				// Write On Time Text
				int imin = leftTime.LeftTime / 60;
				int isec = leftTime.LeftTime % 60;
				lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);
				
				// Write on Fill Amount
				sprEventTime.fillAmount = leftTime.LeftTime / 300f;
				
				// Restart Tap Howard
				SetNewEventInfo();
			}
		}
	}
	
	#endregion
	
	// Set Event UI Information (From DB Start)
	public void SetEventInfo()
	{
		// Write On Time Text
		int imin = leftTime.LeftTime / 60;
		int isec = leftTime.LeftTime % 60;
		// {0:00} pads to two digits, so 65 seconds shows as "01:05"; the fill divides by 300, the
		// full length set by ResetEventInfo, in floating point.
		lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		
		// Write on Fill Amount
		sprEventTime.fillAmount = leftTime.LeftTime / 300f;
		
		// Change Tap Howard State
		if (leftTime.LeftTime < 1) {
			// Ready state when under 1 second is left: button on, icon lit, rotation tween
			// playing; otherwise the tween is rewound and disabled so the grey icon stays still.
			btnEvent.isEnabled = true;
			sprEventIcon.color = Color.white;
			twrEventIcon.PlayForward();
		} else {
			btnEvent.isEnabled = false;
			sprEventIcon.color = Color.gray;
			twrEventIcon.ResetToBeginning();
			twrEventIcon.enabled = false;
		}
		
		// Set Sprite and Time Active
		lblEventTime.gameObject.SetActive(leftTime.LeftTime > 0);
	}
	
	// Set Event UI Information (New Try when 0 left)
	public void SetNewEventInfo()
	{
		// Returning while time remains lets the coroutine call this every tick; unlike
		// SetEventInfo it leaves the label text as is and just hides it.
		if (leftTime.LeftTime > 0)
			return;
		
		// Write on Fill Amount
		sprEventTime.fillAmount = 0f;
		
		// Change Tap Howard State
		btnEvent.isEnabled = true;
		sprEventIcon.color = Color.white;
		twrEventIcon.PlayForward();
		
		// Set Sprite and Time Active
		lblEventTime.gameObject.SetActive(false);
	}
	
	// Reset Event UI and DB Information
	protected void ResetEventInfo()
	{
		// Restarts the cooldown at 300 seconds, shown as "05:00" with a full bar.
		leftTime.LeftTime = 300;
		
		// Write On Time Text
		int imin = leftTime.LeftTime / 60;
		int isec = leftTime.LeftTime % 60;
		lblEventTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		
		// Write on Fill Amount
		sprEventTime.fillAmount = 1f;
		
		// Change Tap Howard State
		
		btnEvent.isEnabled = false;
		sprEventIcon.color = Color.gray;
		twrEventIcon.ResetToBeginning();
		twrEventIcon.enabled = false;
		
		// Set Sprite and Time Active
		lblEventTime.gameObject.SetActive(true);
	}
	
	public void ResetNewEventInfo()
	{
		// Ends the cooldown at once and gives the same ready UI that SetNewEventInfo shows when
		// the count runs out.
		leftTime.LeftTime = 0;
		
		// Write on Fill Amount
		sprEventTime.fillAmount = 0f;
		
		// Change Tap Howard State
		btnEvent.isEnabled = true;
		sprEventIcon.color = Color.white;
		twrEventIcon.PlayForward();
		
		// Set Sprite and Time Active
		lblEventTime.gameObject.SetActive(false);
	}

	// Event Button Pressed
	public void BtnEventPressed()
	{		
		// Ignores presses during Awake or while another press is being handled.
		if (bLoading == true) {
			Debug.Log ("DrinkMgr - BtnEventPressed - bLoading");
			return;
		}
		bLoading = true;
		
		// The timer is reset first, so the button is disabled before the panel opens with the
		// freshly drawn list.
		ResetEventInfo ();
		GetNewEvent();
		cmpUIGame.OpenPanelDrink(iCurEventList);

		// Counts the drink, calls CheckCard for cards 0 and 10, then refreshes the EventDly
		// achievement item.
		TCDataMgr.playData.DrinkCount++;
		TCDataMgr.Instance.CheckCard(0);
		TCDataMgr.Instance.CheckCard(10);
		
		cmpAchieveMgr.ReInitItem((int)BuyMgr.Achievement.EventDly);
		
		bLoading = false;
	}
	
	public void EventRewardOpen(int itype)
	{
		// Negative types are ignored; types above I_GOLD reach the default branch and open
		// nothing.
		if (itype < 0) {
			return;
		}
		
		bLoading = true;
		
		switch (itype) {
		case I_CABIL:
			cmpUIGame.OpenPanelSurprise(itype,
										arIRewardCAbil[0], iRwTimeCAbil,
										arIRewardCAbil[1],
										null, null);
			break;
		case I_AUTOTAP:
			// Here the auto tap skill value comes second and table entries 0 and 1 follow, where
			// other types pass entry 0 then a fixed duration.
			cmpUIGame.OpenPanelSurprise(itype,
										cmpSkillMgr.GetSkillAutoTap(), arIRewardAutoTap[0],
										arIRewardAutoTap[1],
										null, null);
			break;
		case I_CRTRATE:
			cmpUIGame.OpenPanelSurprise(itype,
										arIRewardCrtRate[0], iRwTimeCrtRate,
										arIRewardCrtRate[1],
										null, null);
			break;
		case I_GOLD:
			// Gold amounts are computed: CurCookRew is scaled through MultiplyFloat by
			// CRewardMgr's percent for the current level, food and bonus times TGoldMgr's percent,
			// then multiplied by 10 for the first string and 30 for the second.
			cmpUIGame.OpenPanelSurprise(itype,
										arIRewardGold[0], 0,
										arIRewardGold[1],
										(ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
										  CRewardMgr.Instance.GetTotalPercent(
															TCDataMgr.playData.CookLevel, 
															CookMgr.GetFoodIndex(),
															TCDataMgr.playData.BonusCook)
										  * TGoldMgr.Instance.GetTotalPercent())
										 * (ScottGarland.BigInteger)arIRewardGold[0]).ToStringFormat(),
										(ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
										  CRewardMgr.Instance.GetTotalPercent(
															TCDataMgr.playData.CookLevel, 
															CookMgr.GetFoodIndex(),
															TCDataMgr.playData.BonusCook)
										  * TGoldMgr.Instance.GetTotalPercent())
										 * (ScottGarland.BigInteger)arIRewardGold[1]).ToStringFormat());
			break;
		default:
			break;
		}
		
		bLoading = false;
	}
	
	public void EventRewardReopen(int itype, int iget)
	{
		if (itype < 0) {
			return;
		}
		
		bLoading = true;
		
		switch (itype) {
		case I_CABIL:
			// The text takes duration then strength for entry iget; -1 fills the slot the gold
			// case sets to 0.
			cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_SURPRISE, 
									  string.Format(LocalizationText.GetText("surprise_rwd_energy"),
									  				iRwTimeCAbil, arIRewardCAbil[iget])
										, -1, itype, iget);
			break;
		case I_AUTOTAP:
			// For auto tap the template takes the table duration first and the skill value second.
			cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_SURPRISE, 
									  string.Format(LocalizationText.GetText("surprise_rwd_coffee"),
									  				arIRewardAutoTap[iget], cmpSkillMgr.GetSkillAutoTap())
										, -1, itype, iget);
			break;
		case I_CRTRATE:
			cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_SURPRISE, 
									  string.Format(LocalizationText.GetText("surprise_rwd_cola"),
									  				iRwTimeCrtRate, arIRewardCrtRate[iget])
										, -1, itype, iget);
			break;
		case I_GOLD:
			// Same formula as EventRewardOpen's gold case, with the multiplier chosen by iget.
			string str = (ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
						   CRewardMgr.Instance.GetTotalPercent(
							 					TCDataMgr.playData.CookLevel, 
							 					CookMgr.GetFoodIndex(),
							 					TCDataMgr.playData.BonusCook)
						   * TGoldMgr.Instance.GetTotalPercent())
						   * (ScottGarland.BigInteger)arIRewardGold[iget]).ToStringFormat();
			cmpUIGame.OpenPanelAdsRew(AdsMgr.ADS_TYPE_SURPRISE,
			                          str, 0, itype, iget);
			break;
		default:
			break;
		}
		
		bLoading = false;
	}
	
	public void GetEventReward(int itype, int iget)
	{
		if (itype < 0) {
			return;
		}
		
		bLoading = true;
		
		switch (itype) {
		case I_CABIL:
			// The drink timer is registered with UseTimeMgr before the effect starts; I_CABIL and
			// I_CRTRATE pair a fixed duration with the table entry as strength.
			cmpUTMgr.SetDrinkTime(itype, iRwTimeCAbil);
			CAbilMgr.Instance.StartPercentMultiple(iRwTimeCAbil, arIRewardCAbil[iget]);
			break;
		case I_AUTOTAP:
			cmpUTMgr.SetDrinkTime(itype, arIRewardAutoTap[iget]);
			cmpATapMgr.StartAutoTap(arIRewardAutoTap[iget]);
			break;
		case I_CRTRATE:
			cmpUTMgr.SetDrinkTime(itype, iRwTimeCrtRate);
			CCRateMgr.Instance.StartPointAdd(iRwTimeCrtRate, arIRewardCrtRate[iget]);
			break;
		case I_GOLD:
			// Pays at once with the same formula the panels show, then refreshes the money
			// display.
			GameMoneyMgr.Instance.AddMoney(ScottGarland.BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
											 CRewardMgr.Instance.GetTotalPercent(
																TCDataMgr.playData.CookLevel, 
																CookMgr.GetFoodIndex(),
																TCDataMgr.playData.BonusCook)
											 * TGoldMgr.Instance.GetTotalPercent())
										    * (ScottGarland.BigInteger)arIRewardGold[iget]);
			cmpUIGame.SetGameMoney();
			break;
		default:
			break;
		}
		

		// Mission progress is recorded for every non-negative type, and the drawn list is emptied
		// once a reward is granted.
		cmpMissionMgr.ProcessMission((int)BuyMgr.Mission.EventTime, 1, 0);
		iCurEventList.Clear();
		bLoading = false;
	}
}
