/*
 * Runs a list of buyable staff items that each pay a money bonus on a repeating timer, and handles
 * buying levels for them. For each entry in TCDataMgr's manageDataList it keeps a UI row
 * (ManageItem), a timer object (ManagementItemgr) and parallel lists of scaled bonus, price and
 * cycle time, all indexed by the same position. Items unlock in order: only the first item still
 * below level 1 (iNewItemIndex) and the owned items before it can be bought. Buying levels charges
 * GameMoneyMgr, updates the data entry, saves it through ConnectDBMgr and refreshes the cached
 * lists and rows, while DecreaseTime pays out the cycles that elapsed while away. The ReInit
 * methods recompute the cached values from the data and the multiplier managers and refresh the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ScottGarland;
using UnityEngine;

public class ManageMgr : MonoBehaviour {
	/// <summary>
	/// Per-level price factor: a single level costs BasePrice times this times the current level
	/// (see LevelUpMarketStaff), and GetMultiLvUpPrice applies the same factor to a run of levels.
	/// </summary>
	public const double D_LvUpPrice = 0.10526315789473684;
	/// <summary>
	/// Fraction of BaseBonus used for the per-level increase; LevelUpMarketStaff sets AddBonus to
	/// BaseBonus times this, cut to a multiple of 100, so BaseBonus 1234 gives about 493, which
	/// becomes 400.
	/// </summary>
	public const double D_LvUpBonus = 0.4;

	/// <summary>
	/// Set by SetMoveToFirst and consumed once by CheckMoveToFirst, so the scroll reset waits until
	/// the next check.
	/// </summary>
	protected bool bMoveToFirst;

	/// <summary>
	/// Keeps ProcessAtQuit from scheduling the notification more than once; it is cleared in Start
	/// and whenever the app resumes.
	/// </summary>
	protected bool bNotify;
	/// <summary>
	/// Cash box capacity in milliseconds and in seconds; both are written only by CalcCashBoxTime
	/// and stay 0 until it runs.
	/// </summary>
	protected long lCashBoxTime;
	protected int iCashBoxTimeSec;

	[Header("MarketStaff Sound")]
	public AudioSource asUseGold;
	public AudioSource asUpgradeMS;

	[Header("MarketStaff Item UI")]
	public GameObject prfMarketStaffItem;
	public GameObject prfManageItemgr;
	public UITable tblMarketStaff;
	public UIScrollView svMarketStaff;
	protected UIPanel panelMarketStaff;
	/// <summary>
	/// Filled in CreateItems; this list and the ones below are indexed by the item's position in
	/// manageDataList, so they must keep the same length and order.
	/// </summary>
	protected List<ManageItem> msItemList;
	protected List<ManagementItemgr> manageItemgrList;
	/// <summary>
	/// Bonus per cycle after the MMoneyMgr and TGoldMgr multipliers.
	/// </summary>
	protected List<BigInteger> biCurBonusList;
	/// <summary>
	/// Price of the next level after MPriceMgr, plus the 10-level and 100-level totals, which hold
	/// 0 until they are computed while an item's multi-level panel is open.
	/// </summary>
	protected List<BigInteger> biMSPriceList, biMSPrice10List, biMSPrice100List;
	/// <summary>
	/// Cycle length in seconds per item after the MTimeMgr multiplier.
	/// </summary>
	protected List<float> fMSTimeList;
	/// <summary>
	/// iNewItemIndex is the first item below level 1, or -1 when every item has a level; it bounds
	/// buying, payouts and random picks.
	/// </summary>
	protected int iNewItemIndex, iCurAdsLevelUp;
	/// <summary>
	/// Leftover height of the view after its whole rows, used by the scroll correction after a
	/// level-up.
	/// </summary>
	protected float fSvOffset;

	[Header("Manager Component")]
	public MissionMgr cmpMissionMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public TutoMgr cmpTutoMgr;
	public UIGame cmpUIGame;
	public TapChefPluginMgr cmpTapChefPluginMgr;

	/// <summary>
	/// Blocks the level-up buttons while true; it stays true from Awake until Start and during each
	/// button handler.
	/// </summary>
	protected bool bLoading = true;
	/// <summary>
	/// Number of whole rows that fit in the view, set in Awake.
	/// </summary>
	protected int iMaxCellCount = 1;
	protected float fCellHeight = 100.0f;

#region - Unity Function -
	/// <summary>
	/// Measures the row prefab and the view, then creates the lists before CreateItems fills them.
	/// For example, a 540-high view with 100-high rows gives 5 whole rows and 40 left over.
	/// </summary>
	void Awake () {
		bLoading = true;
		panelMarketStaff = svMarketStaff.GetComponent<UIPanel>();
		fCellHeight = prfMarketStaffItem.GetComponent<UISprite>().height;
		fSvOffset = panelMarketStaff.GetViewSize().y % fCellHeight;
		iMaxCellCount = (int)(panelMarketStaff.GetViewSize().y / fCellHeight);
		msItemList = new List<ManageItem>();
		manageItemgrList = new List<ManagementItemgr>();
		biCurBonusList = new List<BigInteger>();
		biMSPriceList = new List<BigInteger>();
		biMSPrice10List = new List<BigInteger>();
		biMSPrice100List = new List<BigInteger>();
		fMSTimeList = new List<float>();
		CreateItems();
		ReloadLanguage(false);
	}

	/// <summary>
	/// Enables the buttons only after Awake has built the rows.
	/// </summary>
	void Start () {
		bNotify = false;
		bLoading = false;
	}

	/// <summary>
	/// Only a resume matters here: it clears bNotify so the next ProcessAtQuit can schedule the
	/// notification again.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {//Pause
        } else {//Resume
            bNotify = false;
        }
	}

	public void ProcessAtQuit() {
		// Schedules the cash-box-full notification only if notifications are on, none is pending
		// and the first item has been bought, passing lCashBoxTime as last set by CalcCashBoxTime.
		if (Global.bNotification && !bNotify && (Singleton<TCDataMgr>.Instance.manageDataList[0].Level > 0)) {
	        bNotify = true;
	        cmpTapChefPluginMgr.SendNotification(lCashBoxTime, LocalizationText.GetText("noti_maxtime"), LocalizationText.GetText("tapchef_title"), LocalizationText.GetText("noti_maxtime"), true, true, false, "notifyicongg", "notifyicon_small");
		}
	}

	public void ReloadLanguage(bool bdetail) {
		// With bdetail false nothing is refreshed, which is how Awake calls it right after
		// CreateItems has already set the texts.
		if (!bdetail) {
			return;
		}
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			msItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
			msItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
			// Unowned rows get the buy prompt; owned rows keep their existing bonus-add text.
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0) {
				msItemList[i].SetBonusAdd(LocalizationText.GetText("all_buyitem"));
			}
		}
	}
#endregion

	/// <summary>
	/// Pays out the bonus cycles completed during totalsec seconds away, capped at the cash box
	/// capacity, and moves each timer forward by the same amount.
	/// </summary>
	public void DecreaseTime(long totalsec) {
		CalcCashBoxTime();
		// CalcCashBoxTime runs first, so the cap is current even when this check fails and nothing
		// is paid.
		if (!TimeUtils.IsNetworkTime()) {
			return;
		}
		int time = iCashBoxTimeSec;
		// For example, a 2-hour box caps 10000 seconds away to 7200.
		if (totalsec < iCashBoxTimeSec) {
			time = (int)totalsec;
		}

		BigInteger biBonusNum = new BigInteger(0);
		int icount = iNewItemIndex;
		// Only the items before the first unowned one are owned, so only they run; -1 means every
		// item runs.
		if (iNewItemIndex < 0) {
			icount = Singleton<TCDataMgr>.Instance.manageDataList.Count;
		}
		for (int i = 0; i < icount; i++) {
			float fTime = (float)time;
			int iBonusNum = 0;
			float fRemainTime = 0.0f;
			float fMRemainTime = manageItemgrList[i].GetRemainTime();
			// Traced: with 5 s remaining, a 10 s cycle and 27 s elapsed, fTime becomes 22, giving
			// two full cycles and a new remaining time of 10 - 2 = 8. The increment then adds the
			// cycle that the remaining time finished, so there are 3 payouts.
			if (fTime < fMRemainTime) {
				fRemainTime = fMRemainTime - fTime;
			} else {
				fTime -= fMRemainTime;
				iBonusNum = (int)(fTime / fMSTimeList[i]);
				fRemainTime = fMSTimeList[i] - (fTime - iBonusNum * fMSTimeList[i]);
				(iBonusNum)++;

				// Each completed cycle pays the item's cached bonus, so a multiplier change only
				// counts here after ReInitBonus has run.
				biBonusNum += biCurBonusList[i] * iBonusNum;
			}
			manageItemgrList[i].SetRemainTime(fRemainTime);
		}
		Singleton<GameMoneyMgr>.Instance.AddTimeBonus(biBonusNum);
		cmpUIGame.SetGameMoney();

		// The summary panel opens only for at least 300 counted seconds with a nonzero payout;
		// smaller payouts are added without it.
		if (time >= 300 && !biBonusNum.IsZero) {
			cmpUIGame.OpenTimeBonusPanel(biBonusNum.ToStringFormat());
		}
	}

	/// <summary>
	/// inum is one-based; pays one cycle of that item's cached bonus and shows it with the item's
	/// localized name.
	/// </summary>
	public void GetTimeBonus(int inum) {
		int newinum = inum - 1;
		cmpUIGame.ShowGetTimeMoney(biCurBonusList[newinum].ToStringFormat(), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[newinum].Name));
		Singleton<GameMoneyMgr>.Instance.AddTimeBonus(biCurBonusList[newinum]);
		cmpUIGame.SetGameMoney();
	}

	/// <summary>
	/// Builds one row under the table and one timer under this object for each data entry, wires
	/// both back to this manager and fills every cached list from the data.
	/// </summary>
	protected void CreateItems() {
		msItemList.Clear();
		manageItemgrList.Clear();
		biCurBonusList.Clear();
		biMSPriceList.Clear();
		biMSPrice10List.Clear();
		biMSPrice100List.Clear();
		fMSTimeList.Clear();
		// Reset here and set again inside the loop at the first item below level 1.
		iNewItemIndex = -1;
		bool unlock = true;
		// Item List
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			GameObject g = Instantiate(prfMarketStaffItem);
			g.transform.SetParent(tblMarketStaff.transform);
			g.transform.localScale = Vector3.one;
			g.transform.localPosition = Vector3.zero;
			msItemList.Add(g.GetComponent<ManageItem>());
			GameObject gm = Instantiate(prfManageItemgr);
			gm.transform.SetParent(this.transform);
			gm.transform.localScale = Vector3.one;
			gm.transform.localPosition = Vector3.zero;
			manageItemgrList.Add(gm.GetComponent<ManagementItemgr>());
			msItemList[i].index = i;
			msItemList[i].cmpManageMgr = this;
			msItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
			msItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
			msItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.manageDataList[i].Path);
			msItemList[i].SetSound(asUseGold);
			manageItemgrList[i].index = Singleton<TCDataMgr>.Instance.manageDataList[i].ID;
			manageItemgrList[i].cmpManageMgr = this;
			manageItemgrList[i].msItem = msItemList[i];

			// Bonus and price are the data values scaled by the per-item multiplier, and the bonus
			// also by the TGoldMgr total; for example, CurBonus 1000 with multipliers 1.5 and 2
			// gives 3000.
			biCurBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()));
			biMSPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i)));
			// Multi-level prices stay placeholders until ReInitPrice or a level-up computes them.
			biMSPrice10List.Add(0);
			biMSPrice100List.Add(0);
			// unlock is still true for the first unowned item, so it can be bought if affordable,
			// while every item after it is disabled. For example, levels 3, 0, 0 enable items 0
			// and 1 when affordable and never item 2.
			bool bunlock = unlock && (TCDataMgr.playData.GameMoney >= biMSPriceList[i]);
			// An unowned row shows what its first level would pay (BaseBonus) and the buy prompt
			// instead of a per-level increase.
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0) {
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0");
				msItemList[i].SetLevelUpBtn(bunlock, false, false);
				msItemList[i].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
				msItemList[i].SetBonusAdd(LocalizationText.GetText("all_buyitem"));
			} else {
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0");
				msItemList[i].SetLevelUpBtn(bunlock, false, false);
				msItemList[i].SetBonus(biCurBonusList[i].ToStringFormat());
				msItemList[i].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
			}
			msItemList[i].SetBadge(bunlock);
			msItemList[i].SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);

			fMSTimeList.Add(Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i));
			// Adding 0.5 before truncating rounds to the nearest second, so 29.6 shows 30.
			msItemList[i].SetTimeLabel((int)(fMSTimeList[i] + 0.5f));
			// The timer runs only for owned items.
			manageItemgrList[i].SetTime(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0, fMSTimeList[i]);

			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && unlock) {
				iNewItemIndex = i;
				unlock = false;
			}
		}
		// The rows were added under the table, so it is told to lay them out again.
		tblMarketStaff.repositionNow = true;
		CheckNewMS();
	}

	/// <summary>
	/// Resets CurManage, reloads the data from TCDataMgr and rebuilds the cached lists over the
	/// existing rows and timers. It creates no objects, so the reloaded list must be no longer than
	/// the rows built by CreateItems.
	/// </summary>
	public void ResetItems() {
		iNewItemIndex = -1;
		TCDataMgr.playData.CurManage = 0;
		Singleton<TCDataMgr>.Instance.ReloadManageData();
		biCurBonusList.Clear();
		biMSPriceList.Clear();
		biMSPrice10List.Clear();
		biMSPrice100List.Clear();
		fMSTimeList.Clear();
		bool unlock = true;
		// Item List
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			msItemList[i].index = i;
			msItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[i].Name));
			msItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[i].Level);
			msItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.manageDataList[i].Path);
			manageItemgrList[i].index = Singleton<TCDataMgr>.Instance.manageDataList[i].ID;
			manageItemgrList[i].msItem = msItemList[i];

			biCurBonusList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()));
			biMSPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i)));
			biMSPrice10List.Add(0);
			biMSPrice100List.Add(0);
			bool bunlock = unlock && (TCDataMgr.playData.GameMoney >= biMSPriceList[i]);
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0) {
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0");
				msItemList[i].SetLevelUpBtn(bunlock, false, false);
				msItemList[i].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
				msItemList[i].SetBonusAdd(LocalizationText.GetText("all_buyitem"));
			} else {
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0");
				msItemList[i].SetLevelUpBtn(bunlock, false, false);
				msItemList[i].SetBonus(biCurBonusList[i].ToStringFormat());
				msItemList[i].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
			}
			msItemList[i].SetBadge(bunlock);
			msItemList[i].SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);
			// Every multi-level panel is closed, matching the 0 placeholders in the 10-level and
			// 100-level lists.
			msItemList[i].CloseMultiLv();

			fMSTimeList.Add(Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i));
			msItemList[i].SetTimeLabel((int)(fMSTimeList[i] + 0.5f));
			manageItemgrList[i].SetTime(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0, fMSTimeList[i]);

			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && unlock) {
				iNewItemIndex = i;
				unlock = false;
			}
		}
		tblMarketStaff.repositionNow = true;
		CheckNewMS();
	}

	/// <summary>
	/// Recomputes the cached bonus of every owned item from the current multipliers and refreshes
	/// its texts; an unowned item only updates its displayed first-level bonus and keeps its buy
	/// prompt.
	/// </summary>
	public void ReInitBonus() {
		if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biCurBonusList == null) {
			return;
		}
		for (int i =0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level <= 0) {
				msItemList[i].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
			} else {
				biCurBonusList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
				msItemList[i].SetBonus(biCurBonusList[i].ToStringFormat());
				msItemList[i].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(i) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
			}
		}
	}

	/// <summary>
	/// Same as the parameterless overload for one item; index must be a valid zero-based position.
	/// </summary>
	public void ReInitBonus(int index) {
		if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biCurBonusList == null) {
			return;
		}
		if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level <= 0) {
			msItemList[index].SetBonus(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat());
		} else {
			biCurBonusList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
			msItemList[index].SetBonus(biCurBonusList[index].ToStringFormat());
			msItemList[index].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
		}
	}

	/// <summary>
	/// Recomputes every single-level price, and the 10-level and 100-level totals for rows whose
	/// panel is open, then updates the buttons and badges with the same in-order lock as
	/// CreateItems. It does not move iNewItemIndex.
	/// </summary>
	public void ReInitPrice () {
		if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || biMSPriceList == null) {
			return;
		}
		bool bunlock = true;
		for (int i =0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			biMSPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[i].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(i));
			bool blunlockprice = bunlock && (TCDataMgr.playData.GameMoney >= biMSPriceList[i]);
			if (msItemList[i].GetMultiOpen()) {
				biMSPrice10List[i] = GetMultiLvUpPrice(i, 10);
				biMSPrice100List[i] = GetMultiLvUpPrice(i, 100);
				// The 10-level and 100-level buttons depend only on affordability, not on the
				// in-order lock.
				msItemList[i].SetLevelUpBtn(blunlockprice, biMSPrice10List[i] <= TCDataMgr.playData.GameMoney, biMSPrice100List[i] <= TCDataMgr.playData.GameMoney);
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), biMSPrice10List[i].ToStringFormat(), biMSPrice100List[i].ToStringFormat());
			} else {
				msItemList[i].SetLevelUpBtn(blunlockprice, false, false);
				msItemList[i].SetPrice(biMSPriceList[i].ToStringFormat(), "0", "0");
				msItemList[i].CloseMultiLv();
			}
			msItemList[i].SetBadge(blunlockprice);
			// The tutorial sub-step is updated once per pass, on the first item.
			if (i.Equals(0)) {
				cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, false);
			}
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bunlock) {
				bunlock = false;
			}
		}
	}

	/// <summary>
	/// Recomputes each cycle length from BonusTime and the MTimeMgr multiplier and hands it to the
	/// item's timer through its ReInitTime.
	/// </summary>
	public void ReInitTime() {
		if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || manageItemgrList == null || fMSTimeList == null) {
			return;
		}
		for (int i =0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			fMSTimeList[i] = Singleton<TCDataMgr>.Instance.manageDataList[i].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(i);
			msItemList[i].SetTimeLabel((int)(fMSTimeList[i] + 0.5f));
			manageItemgrList[i].ReInitTime(fMSTimeList[i]);
		}
	}

	public void ReInitTime(int index) {
		if (Singleton<TCDataMgr>.Instance.manageDataList == null || msItemList == null || manageItemgrList == null || fMSTimeList == null) {
			return;
		}
		fMSTimeList[index] = Singleton<TCDataMgr>.Instance.manageDataList[index].BonusTime * Singleton<MTimeMgr>.Instance.GetTotalPercent(index);
		msItemList[index].SetTimeLabel((int)(fMSTimeList[index] + 0.5f));
		manageItemgrList[index].ReInitTime(fMSTimeList[index]);
	}

	/// <summary>
	/// Refreshes buttons, lock state and badges from the cached prices without recomputing them,
	/// and finds iNewItemIndex again. LevelUpMarketStaff calls it after rebuilding the cached
	/// prices of the bought item.
	/// </summary>
	public void ReInitItems() {
		iNewItemIndex = -1;
		bool bunlock = true;
		for (int i =0; i < Singleton<TCDataMgr>.Instance.manageDataList.Count; i++) {
			bool blunlockprice = bunlock && (TCDataMgr.playData.GameMoney >= biMSPriceList[i]);
			if (msItemList[i].GetMultiOpen()) {
				msItemList[i].SetLevelUpBtn(blunlockprice, biMSPrice10List[i] <= TCDataMgr.playData.GameMoney, biMSPrice100List[i] <= TCDataMgr.playData.GameMoney);
			} else {
				msItemList[i].SetLevelUpBtn(blunlockprice, false, false);
			}
			msItemList[i].SetAvailableLock(Singleton<TCDataMgr>.Instance.manageDataList[i].Level > 0);
			msItemList[i].SetBadge(blunlockprice);
			if (i.Equals(0)) {
				cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, false);
			}
			if (Singleton<TCDataMgr>.Instance.manageDataList[i].Level < 1 && bunlock) {
				iNewItemIndex = i;
				bunlock = false;
			}
		}
	}

	// For Click Competitors Manage
	public void SetMoveToFirst() {
		bMoveToFirst = true;
	}

	/// <summary>
	/// Resets the scroll view once for each SetMoveToFirst.
	/// </summary>
	public void CheckMoveToFirst() {
		if (bMoveToFirst) {
			bMoveToFirst = false;
			svMarketStaff.ResetPosition();
		}
	}

	//Function
	protected void LevelUpMarketStaff(int index, int iaddlv) {
		// Charges the cached price that matches iaddlv. Any value other than 10 or 100 is charged
		// the single-level price while still adding iaddlv levels, so callers pass 1, 10 or 100.
		if (iaddlv == 100) {
			Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPrice100List[index]);
		} else if (iaddlv == 10) {
			Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPrice10List[index]);
		} else {
			Singleton<GameMoneyMgr>.Instance.SubMoney(biMSPriceList[index]);
		}
		// The running level sum and the item level both grow by iaddlv before the card checks run.
		Singleton<TCDataMgr>.Instance.iManageLevelSum += iaddlv;
		Singleton<TCDataMgr>.Instance.manageDataList[index].Level += iaddlv;
		Singleton<TCDataMgr>.Instance.CheckCard(CardMgr.CardType.C_LEVEL);
		Singleton<TCDataMgr>.Instance.CheckCard(CardMgr.CardType.C_TIP);

		// CurBonus uses AddBonus as stored before the lines below recompute it: BaseBonus 1000,
		// AddBonus 400 and a new level of 3 give 1000 + 400 * 2 = 1800. CurPrice is BasePrice
		// times D_LvUpPrice times the new level, so each level costs more in a straight line.
		Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus = Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus + (Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus * (Singleton<TCDataMgr>.Instance.manageDataList[index].Level - 1));
		Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice = BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BasePrice, D_LvUpPrice) * Singleton<TCDataMgr>.Instance.manageDataList[index].Level;
		Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus = BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BaseBonus, D_LvUpBonus) / 100 * 100;

		cmpUIGame.SetGameMoney();
		// Saves the new level, bonus and price as strings after the money label is updated.
		cmpConnectDBMgr.UpdateManageData(Singleton<TCDataMgr>.Instance.manageDataList[index].ID, Singleton<TCDataMgr>.Instance.manageDataList[index].Level, Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus.ToString(), Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice.ToString());

		msItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.manageDataList[index].Level);

		// The cached bonus and price are rebuilt from the new data with the current multipliers
		// before ReInitItems reads them.
		biCurBonusList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent());
		msItemList[index].SetBonus(biCurBonusList[index].ToStringFormat());
		biMSPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].CurPrice, Singleton<MPriceMgr>.Instance.GetTotalPercent(index));
		// The 10-level and 100-level totals are recomputed only when the panel is open; otherwise
		// the row shows 0 for them.
		if (msItemList[index].GetMultiOpen()) {
			biMSPrice10List[index] = GetMultiLvUpPrice(index,10);
			biMSPrice100List[index] = GetMultiLvUpPrice(index,100);
			msItemList[index].SetPrice(biMSPriceList[index].ToStringFormat(), biMSPrice10List[index].ToStringFormat(), biMSPrice100List[index].ToStringFormat());
			msItemList[index].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
		} else {
			msItemList[index].SetPrice(biMSPriceList[index].ToStringFormat(), "0", "0");
			msItemList[index].SetBonusAdd(String.Format("+{0}", BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.manageDataList[index].AddBonus, Singleton<MMoneyMgr>.Instance.GetTotalPercent(index) * Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat()));
		}
		ReInitItems();
		CheckNewMS();
		msItemList[index].ShowLevelUpEfc();

		// Mission progress counts one per purchase, whatever iaddlv is.
		cmpMissionMgr.ProcessMission((int)MissionMgr.MissionType.M_LEVEL, 1, index);
		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Manage, 3);

		// Keeps the clip offset between checkMax and checkoffset, moving the view by the
		// overshoot. Traced: 100-high rows, 5 visible, 40 left over and index 6 give checkoffset
		// -160 and checkMax -600, so a clip offset of 0 is above -160 and the view moves by 160.
		float checkoffset = ((index - iMaxCellCount + 1) * (fCellHeight * -1.0f)) + fSvOffset;
		float cur = panelMarketStaff.clipOffset.y;
		float checkMax = index * fCellHeight * -1.0f;
		if (cur > checkoffset) {
			// To next.
			svMarketStaff.MoveRelative(new Vector3(0, cur - checkoffset));
		} else if (cur < checkMax) {
			// Overlap item.
			svMarketStaff.MoveRelative(new Vector3(0, cur - checkMax));
		}

		// Only a first level (level now at most 1) starts the item's timer and shows the new-item
		// toast.
		if (Singleton<TCDataMgr>.Instance.manageDataList[index].Level <= 1) {
			manageItemgrList[index].SetTime(Singleton<TCDataMgr>.Instance.manageDataList[index].Level > 0, fMSTimeList[index]);
			cmpUIGame.OpenToastMsg(String.Format(LocalizationText.GetText("msg_newitem"), LocalizationText.GetText(Singleton<TCDataMgr>.Instance.manageDataList[index].Name)), false);
		}

		asUpgradeMS.Play();
	}

	// Button Functon
	public void BtnMarketStaffLevelUpGoldPressed (int index) {
		// bLoading blocks a second press while a level-up is running and before Start.
		if (bLoading) {
			return;
		}
		bLoading = true;
		// Affordability is checked against the cached price; if the check fails, every button on
		// the row is disabled until the next refresh.
		if (TCDataMgr.playData.GameMoney >= biMSPriceList[index]) {
			LevelUpMarketStaff(index, 1);
		} else {
			msItemList[index].SetLevelUpBtn(false, false, false);
		}
		bLoading = false;
	}

	public void BtnLvUp10Pressed (int index) {
		if (bLoading) {
			return;
		}
		bLoading = true;
		// If the 10-level total is not affordable, only the single-level button can stay enabled.
		if (TCDataMgr.playData.GameMoney >= biMSPrice10List[index]) {
			LevelUpMarketStaff(index,10);
		} else {
			msItemList[index].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biMSPriceList[index], false,false);
		}
		bLoading = false;
	}

	public void BtnLvUp100Pressed (int index) {
		if (bLoading) {
			return;
		}
		bLoading = true;
		// If the 100-level total is not affordable, the single-level and 10-level buttons are
		// re-enabled by affordability alone.
		if (TCDataMgr.playData.GameMoney >= biMSPrice100List[index]) {
			LevelUpMarketStaff(index,100);
		} else {
			msItemList[index].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biMSPriceList[index], TCDataMgr.playData.GameMoney >= biMSPrice10List[index],false);
		}
		bLoading = false;
	}

	/// <summary>
	/// Converts the cash box hours to seconds and milliseconds; for example, 2 hours gives 7200 s
	/// and 7200000 ms. The long multiplier keeps the millisecond product out of int range limits.
	/// </summary>
	public void CalcCashBoxTime() {
		iCashBoxTimeSec = Singleton<TCDataMgr>.Instance.GetCashBoxHour() * 3600;
		lCashBoxTime = iCashBoxTimeSec * 1000L;
	}

	/// <summary>
	/// Total cost of the next iaddlv levels: the sum of the integers from ic+1 through ic+iaddlv,
	/// times BasePrice * D_LvUpPrice, then scaled by MPriceMgr. Traced: level 2 with 10 levels
	/// gives n = 12 and (12 + 144 - 2 - 4) / 2 = 75 = 3 + 4 + ... + 12. The numerator is always
	/// even, so the int division is exact.
	/// </summary>
	protected BigInteger GetMultiLvUpPrice(int index, int iaddlv) {
		int ic = Singleton<TCDataMgr>.Instance.manageDataList[index].Level;
		iaddlv += ic;
		return BigInteger.MultiplyFloat(((iaddlv+(iaddlv*iaddlv)-ic-(ic*ic))/2) * (BigInteger.MultiplyDouble(Singleton<TCDataMgr>.Instance.manageDataList[index].BasePrice, D_LvUpPrice)), Singleton<MPriceMgr>.Instance.GetTotalPercent(index));
	}

	/// <summary>
	/// The menu badge is lit only when an unowned item exists and the next item in order is
	/// affordable.
	/// </summary>
	public void CheckNewMS() {
		bool bn = (iNewItemIndex >= 0) && (TCDataMgr.playData.GameMoney >= biMSPriceList[iNewItemIndex]);
		cmpUIGame.SetMenuBadge((int)UIGame.MenuType.MGR, bn);
	}

	/// <summary>
	/// Maps a level to a tier: 0 below 1, 1 for 1-10, 2 for 11-20 and 3 from 21 up.
	/// </summary>
	protected int GetMSStep(int ilevel) {
		if (ilevel < 1) {
			return 0;
		} else if (ilevel < 11) {
			return 1;
		} else if ( ilevel < 21) {
			return 2;
		}
		return 3;
	}
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound. So iNewItemIndex 4 yields 0, 1 or 2,
	/// -1 (all owned) yields any index but the last, 1 yields 0, and 0 (nothing owned) returns -1.
	/// </summary>
	public int GetRandAvailIndex() {
		int ir = -1;
		if (iNewItemIndex > 1) {
			ir = UnityEngine.Random.Range(0, iNewItemIndex - 1);
		} else if (iNewItemIndex < 0) {
			ir = UnityEngine.Random.Range(0, Singleton<TCDataMgr>.Instance.manageDataList.Count - 1);
		} else if (iNewItemIndex == 1) {
			ir = 0;
		}
		return ir;
	}

	/// <summary>
	/// Returns the stored Name, which the rows pass through LocalizationText before display.
	/// </summary>
	public string GetNameByIndex(int index) {
		return Singleton<TCDataMgr>.Instance.manageDataList[index].Name;
	}
}
