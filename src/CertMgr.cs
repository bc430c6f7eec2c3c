/*
 * Builds and drives the passive skill list. On Awake it creates one PasvItem for each entry of
 * TCDataMgr's pasvDataList, keeping the same index in pasvItemList, and fills in the entry's name,
 * icon, effect, price and level. OpenPasv unlocks the next entry in list order once the cook level
 * reaches its OpenLv. BtnUpgradePasv spends diamonds to raise an entry's level. Both then redraw
 * that row, reconfigure the timed tap objects, register the bonus and save through ConnectDBMgr.
 * Entries with ID 2, 4 and 6 configure secTap7, secTap5 and secTap3, and ProcessSecTap passes a
 * tap's value to CookMgr and shows it on one of three pooled effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ScottGarland;

public class CertMgr : MonoBehaviour
{
	[Header("Cert Sound")]
	public AudioSource asUseDia;
	[Header("Cert UI")]
	public GameObject prfPasvItem;
	public UITable tblPasv;
	public UIScrollView svPasv;
	public GameObject prfEfcSecTap;
	public Transform trfEfcWrapper;
	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public CookMgr cmpCookMgr;
	public UIGame cmpUIGame;
	protected UIPanel panelPasv;
	/// <summary>
	/// Parallel to pasvDataList: element i displays entry i, so one index addresses both lists in
	/// OpenPasv and BtnUpgradePasv.
	/// </summary>
	protected List<PasvItem> pasvItemList;
	public SecTapItemgr secTap7;
	public SecTapItemgr secTap5;
	public SecTapItemgr secTap3;
	/// <summary>
	/// Pool of three effects built in CreateSecTapEfc; ProcessSecTap reuses whichever one is idle.
	/// </summary>
	protected List<SecTapEfc> secTapEfcList;
	/// <summary>
	/// Set when OpenPasv unlocks an entry and cleared by CheckedNewPasv; CheckCertBadge copies it
	/// to the menu badge.
	/// </summary>
	protected bool bNewPasv;
	/// <summary>
	/// Deferred request: SetMoveToFirst only records it, and the scroll reset happens on the next
	/// CheckMoveToFirst.
	/// </summary>
	protected bool bMoveToFirst;
	/// <summary>
	/// True from Awake until Start and during each BtnUpgradePasv call, so upgrade presses before
	/// Start or during another upgrade are dropped.
	/// </summary>
	protected bool bLoading = true;

	// Use this for initialization
	protected void Awake()
	{
		bLoading = true;
		// Items must exist before anything touches pasvItemList; ReloadLanguage(false) then
		// returns at once, so the text set in CreateItems stands.
		CreateItems();
		CreateSecTapEfc();
		ReloadLanguage(false);
	}

	void Start()
	{
		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		// Only a detailed reload rewrites the rows.
		if(!bdetail)
		{
			return;
		}
		for(int i = 0; i < pasvItemList.Count; i++)
		{
			pasvItemList[i].ChangeLanguage();
			pasvItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[i].Name));
			pasvItemList[i].SetOpenLv(Singleton<TCDataMgr>.Instance.pasvDataList[i].OpenLv);
			// As in CreateItems, a locked skill (level 0) shows its level 1 effect.
			string sefc = string.Format("{0}", (Singleton<TCDataMgr>.Instance.pasvDataList[i].BaseEfc + Singleton<TCDataMgr>.Instance.pasvDataList[i].AddEfc * Mathf.Max(0, Singleton<TCDataMgr>.Instance.pasvDataList[i].Level - 1)) / 10f);
			// The localized Desc is a format string whose {0} receives the effect; e.g. BaseEfc
			// 50, AddEfc 5, Level 3 gives (50 + 5*2)/10 = 6.
			pasvItemList[i].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[i].Desc), sefc));
			pasvItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.pasvDataList[i].Level);
		}
	}

	public void SetMoveToFirst()
	{
		bMoveToFirst = true;
	}

	public void CheckMoveToFirst()
	{
		if(bMoveToFirst)
		{
			bMoveToFirst = false;
			svPasv.ResetPosition();
		}
	}

	protected void CreateItems()
	{
		pasvItemList = new List<PasvItem>();
		for(int i = 0; i < Singleton<TCDataMgr>.Instance.pasvDataList.Count; i++)
		{
			GameObject go = Instantiate(prfPasvItem);
			// Rows are parented under the table with unit scale and zero position; the table lays
			// them out once repositionNow is set after the loop.
			go.transform.SetParent(tblPasv.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			pasvItemList.Add(go.GetComponent<PasvItem>());
			pasvItemList[i].index = i;
			pasvItemList[i].cmpCertMgr = this;
			pasvItemList[i].ChangeLanguage();
			pasvItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[i].Name));
			pasvItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.pasvDataList[i].Path);
			pasvItemList[i].SetSound(asUseDia);
			// Effect and price use level minus one, clamped at 0, so a locked entry (level 0) and
			// a level 1 entry show the same level 1 values.
			int iefflv = Singleton<TCDataMgr>.Instance.pasvDataList[i].Level - 1;
			if(iefflv < 0)
			{
				iefflv = 0;
			}
			pasvItemList[i].SetAddEffect(Singleton<TCDataMgr>.Instance.pasvDataList[i].EfcType, Singleton<TCDataMgr>.Instance.pasvDataList[i].AddEfc);
			pasvItemList[i].SetOpenLv(Singleton<TCDataMgr>.Instance.pasvDataList[i].OpenLv);
			string sefc = string.Format("{0}", (Singleton<TCDataMgr>.Instance.pasvDataList[i].BaseEfc + Singleton<TCDataMgr>.Instance.pasvDataList[i].AddEfc * iefflv) / 10f);
			pasvItemList[i].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[i].Desc), sefc));
			// Price grows linearly, BasePrice + AddPrice * iefflv, with digit grouping; e.g.
			// BasePrice 1000, AddPrice 500 at Level 4 gives 2500, shown as 2,500.
			pasvItemList[i].SetPrice(string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.pasvDataList[i].BasePrice + Singleton<TCDataMgr>.Instance.pasvDataList[i].AddPrice * iefflv));
			pasvItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.pasvDataList[i].Level);
			// The first flag marks the entry as unlocked; the second becomes true from level 20
			// up.
			pasvItemList[i].SetItemEnable(Singleton<TCDataMgr>.Instance.pasvDataList[i].Level > 0, Singleton<TCDataMgr>.Instance.pasvDataList[i].Level >= 20);
			// Called for every entry; SetSecTap ignores IDs other than 2, 4 and 6.
			SetSecTap(Singleton<TCDataMgr>.Instance.pasvDataList[i].ID, Singleton<TCDataMgr>.Instance.pasvDataList[i].Level,
					  Singleton<TCDataMgr>.Instance.pasvDataList[i].BaseEfc, Singleton<TCDataMgr>.Instance.pasvDataList[i].AddEfc);
		}

		tblPasv.repositionNow = true;
	}

	protected void CreateSecTapEfc()
	{
		secTapEfcList = new List<SecTapEfc>();
		// With three effects, at most three tap values can be on screen at once.
		for(int i = 0; i < 3; i++)
		{
			GameObject go = Instantiate(prfEfcSecTap);
			go.transform.SetParent(trfEfcWrapper);
			go.transform.localScale = Vector3.one;
			secTapEfcList.Add(go.GetComponent<SecTapEfc>());
			go.SetActive(false);
		}
	}

	protected void SetSecTap(int itemid, int level, int baseefc, int addefc)
	{
		// Any other ID falls through with no change.
		switch(itemid)
		{
			case 2:
				secTap7.SetCertMgr(this);
				// Each tap gets its on state, the time matching its field name and the effect
				// (base + add*(level-1))/10; e.g. base 20, add 2, level 5 gives 2.8.
				secTap7.SetTimeEfc(level > 0, 7.0f, (baseefc + addefc * (level - 1)) / 10.0f);
				break;
			case 4:
				secTap5.SetCertMgr(this);
				secTap5.SetTimeEfc(level > 0, 5.0f, (baseefc + addefc * (level - 1)) / 10.0f);
				break;
			case 6:
				secTap3.SetCertMgr(this);
				secTap3.SetTimeEfc(level > 0, 3.0f, (baseefc + addefc * (level - 1)) / 10.0f);
				break;
		}
	}

	public void ProcessSecTap(BigInteger bicabil)
	{
		// The cook is processed even when all three effects are busy; only the visual is skipped
		// then.
		cmpCookMgr.ProcessCook(bicabil);
		for(int i = 0; i < secTapEfcList.Count; i++)
		{
			// Takes the first idle effect in list order and stops, so one tap uses at most one
			// effect.
			if(!secTapEfcList[i].IsPlaying())
			{
				secTapEfcList[i].PlayEffect(bicabil.ToStringFormat());
				break;
			}
		}
	}

	public void OpenPasv()
	{
		// iLastPasv is the index of the last unlocked entry; each call unlocks at most the next
		// one.
		if(Singleton<TCDataMgr>.Instance.iLastPasv >= Singleton<TCDataMgr>.Instance.pasvDataList.Count - 1)
		{
			return;	// no more pasv
		}
		int inextpasv = Singleton<TCDataMgr>.Instance.iLastPasv + 1;
		// Waits until the cook level reaches OpenLv, and skips an entry that already has a level,
		// so this path never raises it twice.
		if(TCDataMgr.playData.CookLevel < Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].OpenLv || Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level > 0)
		{
			return;
		}
		Singleton<TCDataMgr>.Instance.iLastPasv = inextpasv;
		// Level goes from 0 to 1 here, so iefflv is 0 and the row shows the base effect and base
		// price.
		Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level++;
		int iefflv = Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level - 1;
		if(iefflv < 0)
		{
			iefflv = 0;
		}
		string sefc = string.Format("{0}", (Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].BaseEfc + Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].AddEfc * iefflv) / 10f);
		pasvItemList[inextpasv].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Desc), sefc));
		pasvItemList[inextpasv].SetPrice(string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].BasePrice + Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].AddPrice * iefflv));
		pasvItemList[inextpasv].SetLevel(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level);
		pasvItemList[inextpasv].SetItemEnable(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level > 0, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level >= 20);
		SetSecTap(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].ID, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level,
				  Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].BaseEfc, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].AddEfc);
		Singleton<TCDataMgr>.Instance.SetPasvBonus(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].ID, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level,
		                                           Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].EfcType, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].BaseEfc,
		                                           Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].AddEfc);
		cmpConnectDBMgr.UpdatePasvData(Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].ID, Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Level);
		bNewPasv = true;
		CheckCertBadge();
		cmpUIGame.OpenToastMsgMid(LocalizationText.GetText("msg_newpasv"), true);
		// The first argument is true only when the entry at index 0 unlocks.
		TrackMgr.Instance.HaveExperience(inextpasv.Equals(0), "UpgradePasv", Singleton<TCDataMgr>.Instance.pasvDataList[inextpasv].Name);
	}

	public void BtnUpgradePasv(int index)
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;
		// Cost is the price at the current level, the same BasePrice + AddPrice*(Level-1) the row
		// shows; e.g. BasePrice 10, AddPrice 5, Level 3 costs 20.
		ulong uprice = (ulong)Singleton<TCDataMgr>.Instance.pasvDataList[index].BasePrice + (ulong)(Singleton<TCDataMgr>.Instance.pasvDataList[index].AddPrice * (Singleton<TCDataMgr>.Instance.pasvDataList[index].Level - 1));
		// A positive result means too few diamonds; cost 20 with 25 diamonds gives -5, so the
		// upgrade goes ahead.
		long lleft = (long)uprice - (long)TCDataMgr.playData.GameDiamond;
		if(lleft > 0)
		{
			// Not enough diamonds: only the buy panel opens, and nothing is changed.
			cmpUIGame.OpenDiaBuyPanel();
		} else
		{
			// The row is redrawn at the new level, so after going from 3 to 4 it shows the next
			// price 10 + 5*3 = 25.
			Singleton<TCDataMgr>.Instance.pasvDataList[index].Level++;
			int iefflv = Singleton<TCDataMgr>.Instance.pasvDataList[index].Level - 1;
			if(iefflv < 0)
			{
				iefflv = 0;
			}
			string sefc = string.Format("{0}", (Singleton<TCDataMgr>.Instance.pasvDataList[index].BaseEfc + Singleton<TCDataMgr>.Instance.pasvDataList[index].AddEfc * iefflv) / 10f);
			pasvItemList[index].SetDesc(string.Format(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.pasvDataList[index].Desc), sefc));
			pasvItemList[index].SetPrice(string.Format("{0:#,0}", Singleton<TCDataMgr>.Instance.pasvDataList[index].BasePrice + Singleton<TCDataMgr>.Instance.pasvDataList[index].AddPrice * iefflv));
			pasvItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.pasvDataList[index].Level);
			pasvItemList[index].SetItemEnable(Singleton<TCDataMgr>.Instance.pasvDataList[index].Level > 0, Singleton<TCDataMgr>.Instance.pasvDataList[index].Level >= 20);
			SetSecTap(Singleton<TCDataMgr>.Instance.pasvDataList[index].ID, Singleton<TCDataMgr>.Instance.pasvDataList[index].Level,
					  Singleton<TCDataMgr>.Instance.pasvDataList[index].BaseEfc, Singleton<TCDataMgr>.Instance.pasvDataList[index].AddEfc);
			Singleton<TCDataMgr>.Instance.SetPasvBonus(Singleton<TCDataMgr>.Instance.pasvDataList[index].ID,
			                                           Singleton<TCDataMgr>.Instance.pasvDataList[index].Level,
			                                           Singleton<TCDataMgr>.Instance.pasvDataList[index].EfcType,
			                                           Singleton<TCDataMgr>.Instance.pasvDataList[index].BaseEfc,
			                                           Singleton<TCDataMgr>.Instance.pasvDataList[index].AddEfc);
			cmpConnectDBMgr.UpdatePasvData(Singleton<TCDataMgr>.Instance.pasvDataList[index].ID, Singleton<TCDataMgr>.Instance.pasvDataList[index].Level);
			// Diamonds are taken after level, bonus and pasv data are updated; the balance label
			// is then refreshed and play data saved.
			Singleton<GameMoneyMgr>.Instance.SubDiamond(uprice);
			cmpUIGame.SetGameDiamond();
			AnalyticsMgr.EventUseDia(Singleton<TCDataMgr>.Instance.pasvDataList[index].Name, (int)uprice);
			cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
			TrackMgr.Instance.HaveExperience(false, "UpgradePasv", Singleton<TCDataMgr>.Instance.pasvDataList[index].Name);
		}
		// Cleared on both paths so the next press is accepted.
		bLoading = false;
	}

	public void CheckedNewPasv()
	{
		bNewPasv = false;
		CheckCertBadge();
	}

	public void CheckCertBadge()
	{
		cmpUIGame.SetMenuBadge((int)GAME_MENU.CERTIFICATE, bNewPasv);
	}
}
