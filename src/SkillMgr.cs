/*
 * Manages the game's skills. It builds one UI row for each entry of TCDataMgr's skillDataList and
 * works out each skill's effect, active time, cooldown and level-up prices. It keeps those rows
 * and the cast buttons in step with these values. Per-skill values live in parallel lists indexed
 * by skill position: Awake fills the cooldown lists, then CreateItems in Start fills the rest and
 * restores skills still running from saved cooldowns. Update ticks cooldowns every frame, while
 * the ReInit methods recompute one value after another manager's bonus changes. Casts and
 * level-ups are saved through ConnectDBMgr.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using ScottGarland;

public class SkillMgr : MonoBehaviour {
	protected const int VAR_EfcType = 0;
	protected const int VAR_BaseEfc = 1;
	protected const int VAR_AddEfc = 2;
	protected const int VAR_SkillTime = 3;
	protected const int VAR_ReuseTime = 4;
	protected const int VAR_PriceBase = 5;
	protected const int VAR_PriceLvUp = 6;

	[Header ("Tool Sound")]
	public AudioSource asUseGold;
	public AudioSource[] asSkillInvoke;

	[Header("Skill UI")]
	public GameObject prfSkillItem;
	public UITable tblSkill;
	public UIScrollView svSkill;
	protected UIPanel panelSkill;

	[Header("Skill Use UI")]
	public UnityEvent[] arMethodSkillStart;
	public UIButton[] arBtnSkillInvoke;
	public UISprite[] arUi2dSkillIcon;
	public UISprite[] arUi2dSkillReuse;
	public UILabel[] arLblSkillReuse;

	/// <summary>
	/// Every list below is indexed by skill position and must hold skillDataList.Count entries once
	/// Awake and CreateItems have run, since the methods index them with the same i.
	/// </summary>
	protected List<SkillItem> skillItemList;
	/// <summary>
	/// Effect from level alone, before the SPowerMgr bonus is added.
	/// </summary>
	protected List<float> fSkillEfcList;
	/// <summary>
	/// Effect actually used and shown: fSkillEfcList plus SPowerMgr's percent for that skill.
	/// </summary>
	protected List<float> fCurSkillEfcList;
	/// <summary>
	/// Whole seconds last written to a cooldown label; a label is rewritten only when the
	/// rounded-up seconds differ from this.
	/// </summary>
	protected List<int> iSkillReuseTimeBefList;
	/// <summary>
	/// Saved cooldown records loaded from ConnectDBMgr; SaveSkillUseInfo copies the live cooldowns
	/// back into them before writing.
	/// </summary>
	protected List<LeftTimeData> skillLeftTimeList;
	/// <summary>
	/// Seconds of cooldown left per skill; a value above 0 means the skill is still cooling down.
	/// </summary>
	protected List<float> fSkillReuseTimeList;
	/// <summary>
	/// Full cooldown per skill: base ReuseTime times SRTimeMgr's percent.
	/// </summary>
	protected List<float> fSkillReuseTimeTotalList;
	/// <summary>
	/// Active duration per skill: base SkillTime plus SUTimeMgr's points.
	/// </summary>
	protected List<int> iSkillUseTimeTotalList;
	/// <summary>
	/// Price of one level, with the SPriceMgr percent applied. The 10- and 100-level lists stay 0
	/// until the row's multi-buy option is open.
	/// </summary>
	protected List<BigInteger> biSkillPriceList;
	protected List<BigInteger> biSkillPrice10List;
	protected List<BigInteger> biSkillPrice100List;

	/// <summary>
	/// Number of skills currently cooling down, recounted by ProcessReuseSkill, CheckReuseSkill and
	/// DecreaseTime.
	/// </summary>
	protected int iSkillReuse;

	/// <summary>
	/// Re-entry guard: true from Awake until the end of Start and during each button handler, so
	/// clicks in those windows are ignored.
	/// </summary>
	protected bool bLoading = true;

	protected int iMaxCellCount = 1;
	protected float fCellHeight = 100f;
	protected float fSvOffset;

	[Header("Manager Component")]
	public CookMgr cmpCookMgr;
	public MissionMgr cmpMissionMgr;
	public AchieveMgr cmpAchieveMgr;
	public UIGame cmpUIGame;
	public UseTimeMgr cmpUTMgr;
	public TutoMgr cmpTutoMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public ATapMgr cmpATapMgr;

	//====================================================================
	// Non-public methods
	//====================================================================
	void Awake () {
		bLoading = true;

		// Row height comes from the prefab sprite. Example: a view 450 high with 100-high rows
		// gives 4 whole cells and a 50 offset.
		panelSkill = svSkill.GetComponent<UIPanel>();
		fCellHeight = prfSkillItem.GetComponent<UISprite>().height;

		fSvOffset = panelSkill.GetViewSize().y % fCellHeight;
		iMaxCellCount = (int)(panelSkill.GetViewSize().y / fCellHeight);

		skillItemList = new List<SkillItem>();
		fSkillEfcList = new List<float>();
		fCurSkillEfcList = new List<float>();
		biSkillPriceList = new List<BigInteger>();
		biSkillPrice10List = new List<BigInteger>();
		biSkillPrice100List = new List<BigInteger>();
		iSkillUseTimeTotalList = new List<int>();

		iSkillReuseTimeBefList = new List<int>();
		fSkillReuseTimeList = new List<float>();
		// The saved list is indexed by skill position in the loop below, so it needs at least as
		// many entries as skillDataList.
		skillLeftTimeList = cmpConnectDBMgr.GetLeftTimeData(7);
		fSkillReuseTimeTotalList = new List<float>();
		for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i) {
			iSkillReuseTimeBefList.Add(0);
			fSkillReuseTimeTotalList.Add(Singleton<TCDataMgr>.Instance.skillDataList[i].ReuseTime*Singleton<SRTimeMgr>.Instance.GetTotalPercent(i));
			fSkillReuseTimeList.Add((float)skillLeftTimeList[i].LeftTime);
			// A saved cooldown longer than the current full cooldown is cut down to it, so the
			// fill ratio never exceeds 1.
			if(fSkillReuseTimeList[i] > fSkillReuseTimeTotalList[i])
				fSkillReuseTimeList[i] = fSkillReuseTimeTotalList[i];
		}

		iSkillReuse = 4;

		// With false this returns at once; the row texts are set by CreateItems in Start.
		ReloadLanguage(false);
	}

	void Start() {
		// CreateItems must run first because it fills iSkillUseTimeTotalList, which the loop below
		// reads.
		CreateItems();

		// A skill used before a restart goes on for what is left of its time: its cooldown, from
		// which the time away is already taken off, tells how long ago it started.
		for(int i=1; i<fSkillReuseTimeList.Count; ++i) {
			// Example: use time 30, full cooldown 120, 100 left: 20 s have passed, so ileft is 10
			// and the skill resumes for 10 s. With 80 left, ileft is -10 and nothing resumes.
			// Index 0 is skipped because it is cast with no duration.
			int ileft = iSkillUseTimeTotalList[i] - (int)(fSkillReuseTimeTotalList[i] - fSkillReuseTimeList[i]);
			if(fSkillReuseTimeList[i] > 0 && ileft > 0) ResumeSkill(i, ileft);
		}

		bLoading = false;
	}

	void Update() {
		// Counts down every active cooldown by this frame's time and refreshes its UI.
		ProcessReuseSkill();
	}

	//====================================================================
	// Public methods
	//====================================================================
	public void ReloadLanguage(bool bdetail) {
		// Called with false from Awake, before the rows exist; only true rebuilds the texts.
		if(!bdetail) return;

		for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i) {
			skillItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Name));

			string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
			// Description format {0} is the effect and {1} the duration. Skill 2 shows its effect
			// as an integer; skill 3 shows a gold amount: CurCookRew times the CRewardMgr percent,
			// times the effect times the TGoldMgr percent.
			switch(i) {
			case 2:
				strEfc = string.Format(strEfc, (int)fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			case 3:
				strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
					Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
					fCurSkillEfcList[i]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[i]);
				break;
			default:
				strEfc = string.Format(strEfc, fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			}

			skillItemList[i].SetEffect(strEfc);
		}
	}

	protected void CreateItems() {
		// Clears all per-skill lists first so a rebuild does not append a second set after the
		// first.
		skillItemList.Clear ();
		fSkillEfcList.Clear();
		fCurSkillEfcList.Clear();
		iSkillUseTimeTotalList.Clear ();
		biSkillPriceList.Clear ();
		biSkillPrice10List.Clear ();
		biSkillPrice100List.Clear ();

		for (int i = 0; i < Singleton<TCDataMgr>.Instance.skillDataList.Count; i++) {
			GameObject goItem = Instantiate (prfSkillItem);
			goItem.transform.SetParent (tblSkill.transform);
			goItem.transform.localScale = Vector3.one;
			goItem.transform.localPosition = Vector3.zero;

			skillItemList.Add(goItem.GetComponent<SkillItem>());

			// Effect by EfcType. Type 0 is per-thousand: Base 50, Add 5, Level 3 gives (50 + 10) /
			// 1000 = 0.06. Type 1 is a plain value: Base 2, Add 1, Level 4 gives 5. Any other type
			// gives 0. Types 0 and 1 also add 0.00001.
			if (Singleton<TCDataMgr>.Instance.skillDataList [i].EfcType.Equals (0)) { //===== n/1,000, Max 99% Value Type
				fSkillEfcList.Add (0.00001f + (Singleton<TCDataMgr>.Instance.skillDataList [i].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList [i].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList [i].Level - 1)) / 1000f);
			} else if (Singleton<TCDataMgr>.Instance.skillDataList [i].EfcType.Equals (1)) { //===== n, No Limit Value Type
				fSkillEfcList.Add (0.00001f + Singleton<TCDataMgr>.Instance.skillDataList [i].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList [i].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList [i].Level - 1));
			} else { //===== n%, No Limit Percent Type
				fSkillEfcList.Add (0f);
			}

			fCurSkillEfcList.Add(fSkillEfcList[i]+Singleton<SPowerMgr>.Instance.GetTotalPercent(i));

			iSkillUseTimeTotalList.Add(Singleton<TCDataMgr>.Instance.skillDataList[i].SkillTime + Singleton<SUTimeMgr>.Instance.GetTotalPoint(i));

			////======== NGUI
			skillItemList[i].index = i;
			skillItemList[i].cmpSkillMgr = this;
			skillItemList [i].SetName (LocalizationText.GetText (Singleton<TCDataMgr>.Instance.skillDataList [i].Name));
			skillItemList [i].SetIcon (Singleton<TCDataMgr>.Instance.skillDataList [i].Path);
			skillItemList[i].SetSound (asUseGold);
			skillItemList [i].SetAddEffect (Singleton<TCDataMgr>.Instance.skillDataList [i].EfcType, Singleton<TCDataMgr>.Instance.skillDataList [i].AddEfc);

			string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
			switch(i) {
			case 2:
				strEfc = string.Format(strEfc, (int)fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			case 3:
				strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
					Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
					fCurSkillEfcList[i]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[i]);
				break;
			default:
				strEfc = string.Format(strEfc, fCurSkillEfcList[i], iSkillUseTimeTotalList[i]);
				break;
			}
			skillItemList[i].SetEffect(strEfc);

			biSkillPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[i].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent()));
			// Multi-level prices start at 0 and are only computed by ReInitPrice or
			// UpgradeSkillItem once the row's multi-buy option is open.
			biSkillPrice10List.Add(0);
			biSkillPrice100List.Add(0);

			skillItemList [i].SetPrice (biSkillPriceList[i].ToStringFormat(), "0", "0");
			// A level-up button is enabled only when GameMoney covers the price shown on it.
			skillItemList [i].SetLevelUpBtn (TCDataMgr.playData.GameMoney >= biSkillPriceList[i], false, false);
			skillItemList [i].SetLevel (Singleton<TCDataMgr>.Instance.skillDataList [i].Level);
		}

		// Asks the table to lay out the new rows again.
		tblSkill.repositionNow = true;
		// Brings the cast buttons, fill sprites and labels in line with the cooldowns restored in
		// Awake.
		CheckReuseSkill();
	}

	public void ReInitPrice() {
		// Returns without work until the data and the lists exist.
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null) return;

		for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i) {
			biSkillPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[i].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());

			// 10- and 100-level prices are only worked out for rows whose multi-buy option is
			// open; other rows show "0" and keep those buttons off.
			if(skillItemList[i].GetMultiOpen()) {
				biSkillPrice10List[i] = GetMultiLvUpPrice(i, 10);
				biSkillPrice100List[i] = GetMultiLvUpPrice(i, 100);
				skillItemList[i].SetPrice(biSkillPriceList[i].ToStringFormat(), 
					biSkillPrice10List[i].ToStringFormat(), biSkillPrice100List[i].ToStringFormat());
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], 
					TCDataMgr.playData.GameMoney >= biSkillPrice10List[i], TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]);
			}
			else {
				skillItemList[i].SetPrice(biSkillPriceList[i].ToStringFormat(), "0", "0");
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], false, false);
			}
		}
	}

	public void ReInitPower(int index) {
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null) return;

		// Recomputes the shown effect after the SPowerMgr bonus changes; the formatting matches
		// CreateItems.
		fCurSkillEfcList[index] = fSkillEfcList[index]+Singleton<SPowerMgr>.Instance.GetTotalPercent(index);
		string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		switch(index) {
		case 2:
			strEfc = string.Format(strEfc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case 3:
			strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
				Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
				fCurSkillEfcList[index]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		default:
			strEfc = string.Format(strEfc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		}
		skillItemList[index].SetEffect(strEfc);
	}

	public void ReInitUseTime(int index) {
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null) return;

		// Recomputes the active duration after SUTimeMgr's points change and reprints the
		// description, whose {1} is that duration.
		iSkillUseTimeTotalList[index] = Singleton<TCDataMgr>.Instance.skillDataList[index].SkillTime + Singleton<SUTimeMgr>.Instance.GetTotalPoint(index);
		string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		switch(index) {
		case 2:
			strEfc = string.Format(strEfc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case 3:
			strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
				Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
				fCurSkillEfcList[index]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		default:
			strEfc = string.Format(strEfc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		}
		skillItemList[index].SetEffect(strEfc);
	}

	public void ReInitReuseTime(int index) {
		if(Singleton<TCDataMgr>.Instance.skillDataList == null || skillItemList == null || biSkillPriceList == null) return;

		// Example: if the full cooldown drops from 120 to 90 while 100 s are left, the remaining
		// time is cut to 90.
		fSkillReuseTimeTotalList[index] = Singleton<TCDataMgr>.Instance.skillDataList[index].ReuseTime * Singleton<SRTimeMgr>.Instance.GetTotalPercent(index);
		if(fSkillReuseTimeList[index] > fSkillReuseTimeTotalList[index]) fSkillReuseTimeList[index] = fSkillReuseTimeTotalList[index];
		CheckReuseSkill();
	}
	
	public void ReInitItems() {
		for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i) {
			if(skillItemList[i].GetMultiOpen())
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], 
					TCDataMgr.playData.GameMoney >= biSkillPrice10List[i], TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]);
			else
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], false, false);

			// Only skill 3's text is rebuilt, because its shown gold amount depends on the current
			// cook reward and level.
			if(i != 3) continue;

			string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[i].Desc);
			strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
				Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
				fCurSkillEfcList[i]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[i]);
			// Uses the same gold-amount formula as ReloadLanguage and CreateItems.
			skillItemList[i].SetEffect(strEfc);
		}

		tblSkill.repositionNow = true;
	}

	/// <summary>
	/// Refreshes button affordability only, for example after GameMoney changes.
	/// </summary>
	public void ReInitIButtons() {
		for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i) {
			if(skillItemList[i].GetMultiOpen())
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], 
					TCDataMgr.playData.GameMoney >= biSkillPrice10List[i], TCDataMgr.playData.GameMoney >= biSkillPrice100List[i]);
			else
				skillItemList[i].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[i], false, false);
		}

		tblSkill.repositionNow = true;
	}

	public void SaveSkillUseInfo() {
		for(int i=0; i<skillLeftTimeList.Count; ++i) {
			// Remaining cooldown is saved in whole seconds, dropping the fraction (e.g. 12.8 is
			// saved as 12).
			skillLeftTimeList[i].LeftTime = (int)fSkillReuseTimeList[i];
			cmpConnectDBMgr.UpdateSkillUseCount(Singleton<TCDataMgr>.Instance.skillDataList[i].ID, Singleton<TCDataMgr>.Instance.skillDataList[i].UseCount);
		}

		cmpConnectDBMgr.UpdateLeftTimeData(skillLeftTimeList);
	}

	public void DecreaseTime(long totalsec) {
		// Time away is clamped to int.MaxValue; anything under one second changes nothing.
		int sec = int.MaxValue;
		if(totalsec < int.MaxValue) sec = (int)totalsec;
		if(sec < 1) return;

		iSkillReuse = 0;

		// The lists are first created in Awake; if they are still null here, they are built from
		// the saved data instead.
		if(skillLeftTimeList == null) skillLeftTimeList = cmpConnectDBMgr.GetLeftTimeData(7);
		if(fSkillReuseTimeList == null) {
			fSkillReuseTimeList = new List<float>();
			for(int i=0; i<Singleton<TCDataMgr>.Instance.skillDataList.Count; ++i)
				fSkillReuseTimeList.Add((float)skillLeftTimeList[i].LeftTime);
		}

		for(int i=0; i<fSkillReuseTimeList.Count; ++i) {
			// For each skill with a non-negative cooldown, time away longer than the cooldown ends
			// it (sec 150, left 100 gives 0). Otherwise it is subtracted and the skill still
			// counts as cooling (left 100, sec 30 gives 70).
			if(fSkillReuseTimeList[i] < 0) continue;

			if(sec > fSkillReuseTimeList[i]) fSkillReuseTimeList[i] = 0;
			else {
				fSkillReuseTimeList[i] -= sec;
				iSkillReuse++;
			}
		}

		// Refreshes the UI and, once the full-cooldown list exists, recounts iSkillReuse from the
		// new times; the cooldowns are then saved.
		CheckReuseSkill();

		SaveSkillUseInfo();
	}

	//===== Level Up Button Event
	protected void UpgradeSkillItem(int index, int iaddlv) {
		if(iaddlv == 100) Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPrice100List[index]);
		else if(iaddlv == 10) Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPrice10List[index]);
		else Singleton<GameMoneyMgr>.Instance.SubMoney(biSkillPriceList[index]);

		cmpUIGame.SetGameMoney();

		// GetLvUpPrice reads the old CurPrice, so this runs before CurPrice changes. Level rises
		// next, and the effect below is rebuilt from the new level.
		Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice = GetLvUpPrice(index, iaddlv);
		Singleton<TCDataMgr>.Instance.iSkillLvSum += iaddlv;
		Singleton<TCDataMgr>.Instance.skillDataList[index].Level += iaddlv;

		if (Singleton<TCDataMgr>.Instance.skillDataList [index].EfcType.Equals (0)) { //===== n/1,000, Max 99% Value Type
			fSkillEfcList [index] = 0.00001f + (Singleton<TCDataMgr>.Instance.skillDataList [index].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList [index].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList [index].Level - 1)) / 1000f;
		} else if (Singleton<TCDataMgr>.Instance.skillDataList [index].EfcType.Equals (1)) { //===== n, No Limit Value Type
			fSkillEfcList [index] = 0.00001f + Singleton<TCDataMgr>.Instance.skillDataList [index].BaseEfc + Singleton<TCDataMgr>.Instance.skillDataList [index].AddEfc * (Singleton<TCDataMgr>.Instance.skillDataList [index].Level - 1);
		} else { //===== n%, No Limit Percent Type
			fSkillEfcList [index] = 0;
		}

		fCurSkillEfcList[index] = fSkillEfcList[index]+Singleton<SPowerMgr>.Instance.GetTotalPercent(index);

		// Stores the new price as text along with the new level.
		cmpConnectDBMgr.UpdateSkillData(Singleton<TCDataMgr>.Instance.skillDataList[index].ID, 
			Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice.ToString(), Singleton<TCDataMgr>.Instance.skillDataList[index].Level);

		Singleton<TCDataMgr>.Instance.CheckCard(19);

		string strEfc = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Desc);
		// Besides formatting the text, skills 0 and 2 also run their own card checks. Any index
		// above 3 keeps the description unformatted.
		switch(index) {
		case 0:
			Singleton<TCDataMgr>.Instance.CheckCard(6);
			strEfc = string.Format(strEfc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case 1:
			strEfc = string.Format(strEfc, fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case 2:
			Singleton<TCDataMgr>.Instance.CheckCard(4);
			strEfc = string.Format(strEfc, (int)fCurSkillEfcList[index], iSkillUseTimeTotalList[index]);
			break;
		case 3:
			strEfc = string.Format(strEfc, BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
				Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), false)),
				fCurSkillEfcList[index]*Singleton<TGoldMgr>.Instance.GetTotalPercent()).ToStringFormat(), iSkillUseTimeTotalList[index]);
			break;
		default:
			break;
		}
		skillItemList[index].SetEffect(strEfc);

		// All shown prices are recomputed from the new CurPrice.
		biSkillPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());
		if(skillItemList[index].GetMultiOpen()) {
			biSkillPrice10List[index] = GetMultiLvUpPrice(index, 10);
			biSkillPrice100List[index] = GetMultiLvUpPrice(index, 100);
			skillItemList[index].SetPrice(biSkillPriceList[index].ToStringFormat(), 
				biSkillPrice10List[index].ToStringFormat(), biSkillPrice100List[index].ToStringFormat());
		}
		else {
			skillItemList[index].SetPrice(biSkillPriceList[index].ToStringFormat(), "0", "0");
		}
		skillItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.skillDataList[index].Level);

		// Money has dropped, so every row's level-up buttons and skill 3's gold text are
		// refreshed.
		ReInitItems();

		skillItemList[index].ShowLevelUpEfc();
	}
	public void BtnLvUpPressed(int index){
		if(bLoading) return;
		bLoading = true;

		// Casting a single level needs GameMoney to cover the single price; otherwise all three
		// buttons of the row are turned off.
		if (TCDataMgr.playData.GameMoney >= biSkillPriceList[index]) {
			UpgradeSkillItem(index, 1);
		} else {
			skillItemList[index].SetLevelUpBtn(false, false, false);
		}

		bLoading = false;
	}
	public void BtnLvUp10Pressed(int index){
		if(bLoading) return;
		bLoading = true;

		if (TCDataMgr.playData.GameMoney >= biSkillPrice10List[index]) {
			UpgradeSkillItem(index, 10);
		} else {
			// When 10 levels cannot be paid, the single button stays on only if that price is
			// still affordable.
			skillItemList[index].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[index], false, false);
		}

		bLoading = false;
	}
	public void BtnLvUp100Pressed(int index){
		if(bLoading) return;
		bLoading = true;

		if (TCDataMgr.playData.GameMoney >= biSkillPrice100List[index]) {
			UpgradeSkillItem(index, 100);
		} else {
			// When 100 levels cannot be paid, the cheaper buttons stay on only as far as GameMoney
			// covers them.
			skillItemList[index].SetLevelUpBtn(TCDataMgr.playData.GameMoney >= biSkillPriceList[index], 
				TCDataMgr.playData.GameMoney >= biSkillPrice10List[index], false);
		}

		bLoading = false;
	}

	/// <summary>
	/// Starts a full cooldown and hands the active time to UseTimeMgr. Example: 90.4 s rounds up to
	/// 91, shown as 01:31. The button is disabled and the fill set full. Use counts, achievements
	/// and the skill-use mission are then updated.
	/// </summary>
	protected void InvokeSkill(int index, int itime) {
		asSkillInvoke[index].Play();

		fSkillReuseTimeList[index] = fSkillReuseTimeTotalList[index];
		// The saved record is updated at once so the cooldown survives a restart.
		skillLeftTimeList[index].LeftTime = (int)fSkillReuseTimeList[index];

		cmpUTMgr.SetSkillTime(index, itime);

		iSkillReuseTimeBefList[index] = (int)(fSkillReuseTimeList[index]+0.99f);
		int m = iSkillReuseTimeBefList[index]/60;
		int s =  iSkillReuseTimeBefList[index] % 60;
		arLblSkillReuse[index].text = string.Format ("{0:00}:{1:00}", m, s);
		arLblSkillReuse[index].gameObject.SetActive(true);

		arBtnSkillInvoke[index].isEnabled = false;
		arUi2dSkillIcon[index].color = Global.CLR_SkillDisable;
		arUi2dSkillReuse [index].fillAmount = 1;

		Singleton<TCDataMgr>.Instance.iSkillCount++;
		Singleton<TCDataMgr>.Instance.skillDataList[index].UseCount++;
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Skill);

		switch(index) {
		case 0:
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			Singleton<TCDataMgr>.Instance.CheckCard(12);
			break;
		default:
			break;
		}

		cmpMissionMgr.ProcessMission((int)MissionMgr.MissionType.S_USE, 1, index);
	}

	/// <summary>
	/// Skill 1 raises the ability percent through CAbilMgr for its active time, using the current
	/// effect.
	/// </summary>
	public void InvokeSkillCAbil() {
		if(bLoading) return;
		bLoading = true;

		int index = 1;

		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse++;
		SaveSkillUseInfo();

		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		// The same StartPercentAdd call is made by ResumeSkill after a restart, with only the time
		// left.
		Singleton<CAbilMgr>.Instance.StartPercentAdd(iSkillUseTimeTotalList[index], fCurSkillEfcList[index] );

		arMethodSkillStart[index].Invoke();

		bLoading = false;
	}

	/// <summary>
	/// Restarts only a skill's lasting effect for itime seconds without a new cooldown. Skill 0 has
	/// no case because it has no lasting effect.
	/// </summary>
	protected void ResumeSkill(int index, int itime) {
		cmpUTMgr.SetSkillTime(index, itime);

		switch(index) {
		case 1:
			Singleton<CAbilMgr>.Instance.StartPercentAdd(itime, fCurSkillEfcList[index]);
			break;
		case 2:
			cmpATapMgr.StartAutoTap(itime);
			break;
		case 3:
			Singleton<GTapMgr>.Instance.StartPercentAdd(itime, fCurSkillEfcList[index]);
			break;
		}
	}

	public float GetSkillCAbil() {
		return fCurSkillEfcList[1];
	}

	/// <summary>
	/// Skill 2 starts auto-tapping for its active time and also marks the skill tutorial sub-step.
	/// </summary>
	public void InvokeSkillAutoTap() {
		if(bLoading) return;
		bLoading = true;

		int index = 2;

		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse++;
		SaveSkillUseInfo();

		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		cmpATapMgr.StartAutoTap(iSkillUseTimeTotalList[index]);

		arMethodSkillStart[2].Invoke();

		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Skill, true);

		bLoading = false;
	}

	public int GetSkillAutoTap() {
		// The auto-tap effect is used as a whole number: 3.00001 rounds to 3.
		return (int)Mathf.Round(fCurSkillEfcList[2]);
	}

	/// <summary>
	/// Skill 3 raises the gold-tap percent through GTapMgr for its active time.
	/// </summary>
	public void InvokeSkillGoldTap() {
		if(bLoading) return;
		bLoading = true;

		int index = 3;

		InvokeSkill(index, iSkillUseTimeTotalList[index]);
		iSkillReuse++;
		SaveSkillUseInfo();

		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		Singleton<GTapMgr>.Instance.StartPercentAdd(iSkillUseTimeTotalList[index], fCurSkillEfcList[index]);

		arMethodSkillStart[3].Invoke();

		bLoading = false;
	}

	public float GetSkillGoldTap() {
		return fCurSkillEfcList[3];
	}

	/// <summary>
	/// Skill 0 is instant: it passes 0 as its active time and deals its damage once.
	/// </summary>
	public void InvokeSkillCookDamage() {
		if(bLoading) return;
		bLoading = true;

		int index = 0;

		InvokeSkill(index, 0);
		iSkillReuse++;
		SaveSkillUseInfo();

		cmpUIGame.ShowUseSkillName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.skillDataList[index].Name));
		// Damage is CurCAbil times CAbilMgr's percent times the effect cut to an integer, so an
		// effect of 3.7 counts as 3.
		BigInteger biSkillDamage = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil,
			Singleton<CAbilMgr>.Instance.GetTotalPercent()*(int)fCurSkillEfcList[index]);
		cmpCookMgr.ProcessCook(biSkillDamage);

		arMethodSkillStart[index].Invoke();

		bLoading = false;
	}

	public float GetSkillCookDamage() {
		return fCurSkillEfcList[0];
	}

	/// <summary>
	/// New base price after iaddlv levels: CurPrice times MulPrice, iaddlv times. CurPrice 100,
	/// MulPrice 1.5 and iaddlv 2 give 225. It has no SPriceMgr percent, which is applied when
	/// prices are shown.
	/// </summary>
	protected BigInteger GetLvUpPrice(int index, int iaddlv) {
		BigInteger biPrice = Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice;

		for(int i=0; i<iaddlv; ++i)
			biPrice = BigInteger.MultiplyFloat(biPrice, Singleton<TCDataMgr>.Instance.skillDataList[index].MulPrice);

		return biPrice;
	}

	/// <summary>
	/// Sums the next iaddlv level prices, each with the SPriceMgr percent. With CurPrice 100,
	/// MulPrice 2, percent 1 and iaddlv 3 it gives 100 + 200 + 400 = 700.
	/// </summary>
	protected BigInteger GetMultiLvUpPrice(int index, int iaddlv) {
		BigInteger biPrice = Singleton<TCDataMgr>.Instance.skillDataList[index].CurPrice;
		BigInteger biTotalPrice = BigInteger.MultiplyFloat(biPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());

		// The first term is already in the total, so the loop adds the remaining iaddlv - 1
		// levels. GetLvUpPrice then gives the next level's base (800 in the summary's example).
		for(int i=1; i<iaddlv; ++i) { 
			biPrice = BigInteger.MultiplyFloat(biPrice, Singleton<TCDataMgr>.Instance.skillDataList[index].MulPrice);
			biTotalPrice += BigInteger.MultiplyFloat(biPrice, Singleton<SPriceMgr>.Instance.GetTotalPercent());
		}

		return biTotalPrice;
	}

	public int GetReuseSkillCount() {
		return iSkillReuse;
	}

	public void ProcessReuseSkill() {
		// iSkillReuse is recounted from scratch each frame.
		iSkillReuse = 0;

		for(int i=0; i<fSkillReuseTimeList.Count; ++i) {
			if(fSkillReuseTimeList[i] > 0) {
				iSkillReuse++;

				fSkillReuseTimeList[i] -= Time.deltaTime;

				// Fill shows the share of the cooldown left: 30 of 120 gives 0.25.
				arUi2dSkillReuse[i].fillAmount  = fSkillReuseTimeList[i]/fSkillReuseTimeTotalList[i];

				int itime = (int)(fSkillReuseTimeList[i]+0.99f);
				if(!itime.Equals(iSkillReuseTimeBefList[i])) {
					int m = itime/60;
					int s =  itime%60;
					arLblSkillReuse[i].text = string.Format ("{0:00}:{1:00}", m, s);
				}

				// When the cooldown crosses zero, the button is re-enabled only if UseTimeMgr
				// reports the skill is no longer active. The time may end slightly below 0, after
				// which this loop skips it.
				if(fSkillReuseTimeList[i] <= 0) {
					arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
					arUi2dSkillIcon[i].color = (arBtnSkillInvoke[i].isEnabled) ? Color.white : Global.CLR_SkillDisable;
					arLblSkillReuse[i].gameObject.SetActive(false);
					iSkillReuse--;
				}
				else {
					arBtnSkillInvoke[i].isEnabled = false;
					arUi2dSkillIcon[i].color = Global.CLR_SkillDisable;
				}
			}
		}
	}

	/// <summary>
	/// Same UI refresh as ProcessReuseSkill but without ticking time. It covers every skill,
	/// including those not cooling, so buttons are set right after loading or a cooldown change.
	/// </summary>
	protected void CheckReuseSkill() {
		if(fSkillReuseTimeTotalList == null || fSkillReuseTimeList == null) return;

		iSkillReuse = 0;

		for(int i=0; i<fSkillReuseTimeList.Count; ++i) {
			arUi2dSkillReuse[i].fillAmount  = fSkillReuseTimeList[i]/fSkillReuseTimeTotalList[i];

			int itime = (int)(fSkillReuseTimeList[i]+0.99f);
			if(!itime.Equals(iSkillReuseTimeBefList[i])) {
				int m = itime/60;
				int s =  itime%60;
				arLblSkillReuse[i].text = string.Format ("{0:00}:{1:00}", m, s);
			}

			if(fSkillReuseTimeList[i] <= 0) {
				arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
				arUi2dSkillIcon[i].color = (arBtnSkillInvoke[i].isEnabled) ? Color.white : Global.CLR_SkillDisable;
				arLblSkillReuse[i].gameObject.SetActive(false);
			}
			else {
				iSkillReuse++;
				arBtnSkillInvoke[i].isEnabled = false;
				arUi2dSkillIcon[i].color = Global.CLR_SkillDisable;
			}
		}
	}

	/// <summary>
	/// Ends all running cooldowns at once, shows 00:00, re-enables buttons for skills not still
	/// active, then saves.
	/// </summary>
	public void ResetReuseSkill() {
		iSkillReuse = 0;
		
		for(int i=0; i<fSkillReuseTimeList.Count; ++i) {
			if(fSkillReuseTimeList[i] > 0) {
				fSkillReuseTimeList[i] = 0;
				arUi2dSkillReuse[i].fillAmount  = 0;
				arLblSkillReuse[i].text = string.Format ("{0:00}:{1:00}", 0, 0);
				arBtnSkillInvoke[i].isEnabled = !cmpUTMgr.GetSkillUsing(i);
				arUi2dSkillIcon[i].color = (arBtnSkillInvoke[i].isEnabled) ? Color.white : Global.CLR_SkillDisable;
				arLblSkillReuse[i].gameObject.SetActive(false);
			}
		}

		SaveSkillUseInfo();
	}

	/// <summary>
	/// Enables the cast button only when the skill's cooldown is over, and tints the icon to match.
	/// </summary>
	public void SetUsableSkill(int index) {
		arBtnSkillInvoke[index].isEnabled = (fSkillReuseTimeList[index] <= 0);
		arUi2dSkillIcon[index].color = (arBtnSkillInvoke[index].isEnabled) ? Color.white : Global.CLR_SkillDisable;
	}
}
