using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ScottGarland;

public class CharMgr : MonoBehaviour
{
	// Char Sounds
	[Header("Char Sound")]
	public AudioSource asUpgradeTool;

	[Header("Char UI")]
	protected PlayAudioSource plasBtnLevelUp;
	public GameObject goBtnLevelUp;
	public GameObject goBtnLevelUpFake;
	public TweenAlpha twaLevelUp;
	public UILabel lblCharLevel;
	public UILabel lblCAbil;
	public UILabel lblLevelUpPrice;
	public UILabel lblCAbilAdd;
	public UITable tblCharLevel;
	public UITable tblLevelUpPrice;
	public GameObject goGroupLvUp;
	public UILabel lblLvUp10;
	public UITable tblPrice10;
	public GameObject goBtnLv10;
	public GameObject goBtnLv10Fake;
	public UILabel lblLvUp100;
	public UITable tblPrice100;
	public GameObject goBtnLv100;
	public GameObject goBtnLv100Fake;
	[Header("Manager Component")]
	public MissionMgr cmpMissionMgr;
	public ConnectDBMgr cmpConnectDBMgr;
	public TutoMgr cmpTutoMgr;
	public UIGame cmpUIGame;
	/// <summary>
	/// Cached costs of 1, 10 and 100 level-ups from the current level. ReInitPrice refreshes the
	/// last two only while the group is open, but LevelUpChar always refreshes all three.
	/// </summary>
	protected BigInteger biLevelUpPrice;
	protected BigInteger biLevelUpPrice10;
	protected BigInteger biLevelUpPrice100;
	protected bool bMultiLvOpen;
	/// <summary>
	/// Paid presses in the current window while the group is closed; the third one opens it.
	/// </summary>
	protected int iMultiLvCnt;
	/// <summary>
	/// Seconds left in the press window; CheckMultiLv counts it down.
	/// </summary>
	protected float fMultiLvTick;
	[Header("Language UI")]
	public UILabel lblTitleCAbil;
	protected bool bMoveToFirst;
	/// <summary>
	/// True until Start and during each button handler, so presses before Start are ignored.
	/// </summary>
	protected bool bLoading = true;

	protected void Awake()
	{
		bLoading = true;
		// Must be set before the first CheckCharBadge, which Start reaches through
		// SetCurCAbilInfo.
		plasBtnLevelUp = goBtnLevelUp.GetComponent<PlayAudioSource>();
		// bMultiLvOpen is still false here, so only the single price is computed.
		ReInitPrice();
		ReloadLanguage(false);
	}

	// Use this for initialization
	void Start()
	{
		SetCurCAbilInfo();
		// Hides the multi group and clears its count before the countdown loop starts.
		CloseMultiLv();
		StartCoroutine(CheckMultiLv());
		bLoading = false;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
		} else
		{
			// On resume the labels and badge are rebuilt from current data.
			SetCurCAbilInfo();
		}
	}

	public void ReloadLanguage(bool bdetail)
	{
		// The title is set on every call; bdetail changes nothing further.
		lblTitleCAbil.text = LocalizationText.GetText("tool_cabil");
		if(!bdetail)
		{
			return;
		}
	}

	public void ResetChar()
	{
		TCDataMgr.playData.CharLevel = 1;
		// Fixed start values at level 1: ability 100 and price 1500, current and previous copies
		// alike.
		TCDataMgr.playData.CurCAbil = new BigInteger("100");
		TCDataMgr.playData.BefCAbil = new BigInteger("100");
		TCDataMgr.playData.CurCPrice = new BigInteger("1500");
		TCDataMgr.playData.BefCPrice = new BigInteger("1500");
		lblCharLevel.text = string.Format("Lv.{0:#,0}", TCDataMgr.playData.CharLevel);
		tblCharLevel.repositionNow = true;
		ReInitPrice();
	}

	public void ReInitPrice()
	{
		// A single level-up costs CurCPrice times TPriceMgr's total multiplier.
		biLevelUpPrice = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCPrice, Singleton<TPriceMgr>.Instance.GetTotalPercent());
		if(bMultiLvOpen)
		{
			biLevelUpPrice10 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 10);
			biLevelUpPrice100 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 100);
		}
		SetLvUpPrice();
		// The 10 and 100 buttons count as affordable only while the group is open.
		SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, bMultiLvOpen && TCDataMgr.playData.GameMoney >= biLevelUpPrice10,
		             bMultiLvOpen && TCDataMgr.playData.GameMoney >= biLevelUpPrice100);
	}

	public void SetMoveToFirst()
	{
		bMoveToFirst = true;
	}

	public void CheckMoveToFirst()
	{
		if(bMoveToFirst)
		{
			// Only clears the request; nothing scrolls here.
			bMoveToFirst = false;
		}
	}

	public void SetCurCAbilInfo()
	{
		lblCharLevel.text = string.Format("Lv.{0:#,0}", TCDataMgr.playData.CharLevel);
		tblCharLevel.repositionNow = true;
		lblCAbil.text = Singleton<CAbilMgr>.Instance.GetAbil().ToStringFormat();
		SetLvUpPrice();
		// Shows the gain of one more level: the next level's base ability from CalcOrgCAbil, times
		// CAbilMgr's multiplier, minus the current GetAbil value.
		lblCAbilAdd.text = string.Format("+{0}", (BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel, 
		                                                                                         TCDataMgr.playData.CharLevel + 1, TCDataMgr.playData.CurCAbil),
		                                                        Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
		CheckCharBadge();
	}

	/// <summary>
	/// Same as SetCurCAbilInfo without the level label and price refresh.
	/// </summary>
	public void SetCurCAbilInfoLite()
	{
		lblCAbil.text = Singleton<CAbilMgr>.Instance.GetAbil().ToStringFormat();
		lblCAbilAdd.text = string.Format("+{0}", (BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel, 
		                                                                                         TCDataMgr.playData.CharLevel + 1, TCDataMgr.playData.CurCAbil),
		                                                        Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
		CheckCharBadge();
	}

	/// <summary>
	/// Same as SetCurCAbilInfoLite without the badge update.
	/// </summary>
	public void SetCurCAbilLite()
	{
		lblCAbil.text = Singleton<CAbilMgr>.Instance.GetAbil().ToStringFormat();
		lblCAbilAdd.text = string.Format("+{0}", (BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.CalcOrgCAbil(TCDataMgr.playData.CharLevel, 
		                                                                                         TCDataMgr.playData.CharLevel + 1, TCDataMgr.playData.CurCAbil),
		                                                        Singleton<CAbilMgr>.Instance.GetTotalPercent()) - Singleton<CAbilMgr>.Instance.GetAbil()).ToStringFormat());
	}

	protected void SetLvUpPrice()
	{
		lblLevelUpPrice.text = biLevelUpPrice.ToStringFormat();
		tblLevelUpPrice.repositionNow = true;
		if(bMultiLvOpen)
		{
			lblLvUp10.text = biLevelUpPrice10.ToStringFormat();
			tblPrice10.repositionNow = true;
			lblLvUp100.text = biLevelUpPrice100.ToStringFormat();
			tblPrice100.repositionNow = true;
		}
	}

	/// <summary>
	/// Exactly one object of each real/fake pair is active.
	/// </summary>
	protected void SetLvUpAvail(bool blv1, bool blv10 = false, bool blv100 = false)
	{
		goBtnLevelUp.SetActive(blv1);
		goBtnLevelUpFake.SetActive(!blv1);
		goBtnLv10.SetActive(blv10);
		goBtnLv10Fake.SetActive(!blv10);
		goBtnLv100.SetActive(blv100);
		goBtnLv100Fake.SetActive(!blv100);
	}

	protected void LevelUpChar(int iaddlv)
	{
		// Any count other than 100 or 10 is charged at the single price, so only 1, 10 and 100
		// match a cached cost.
		if(iaddlv == 100)
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice100);
		} else if(iaddlv == 10)
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice10);
		} else
		{
			Singleton<GameMoneyMgr>.Instance.SubMoney(biLevelUpPrice);
		}
		cmpUIGame.SetGameMoney();
		int ibeflv = TCDataMgr.playData.CharLevel;
		int ialv = ibeflv + 1;
		// Each pass advances ability and price one level from the previous pass's result, so the
		// Bef values end one step behind; e.g. 10 levels from level 5 run the calculators for 5→6
		// through 14→15.
		for(int i = 0; i < iaddlv; i++)
		{
			BigInteger bitemp = TCDataMgr.playData.CurCAbil;
			TCDataMgr.playData.BefCAbil = TCDataMgr.playData.CurCAbil;
			TCDataMgr.playData.CurCAbil = Singleton<TCDataMgr>.Instance.CalcOrgCAbil(ibeflv, ialv, bitemp);
			bitemp = TCDataMgr.playData.CurCPrice;
			TCDataMgr.playData.BefCPrice = TCDataMgr.playData.CurCPrice;
			TCDataMgr.playData.CurCPrice = Singleton<TCDataMgr>.Instance.CalcOrgCPrice(ibeflv, ialv, bitemp);
			ibeflv++;
			ialv++;
		}
		// Added once after the loop; ibeflv has already reached the same new level.
		TCDataMgr.playData.CharLevel += iaddlv;
		Singleton<CAbilMgr>.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);
		Singleton<TCDataMgr>.Instance.CheckCard(17);
		if(TCDataMgr.playData.CharLevel > TCDataMgr.playData.CharLevelMax)
		{
			TCDataMgr.playData.CharLevelMax = TCDataMgr.playData.CharLevel;
		}

		biLevelUpPrice = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCPrice, Singleton<TPriceMgr>.Instance.GetTotalPercent());
		// The multi costs are recomputed even while the group is closed, so they are current when
		// it opens.
		biLevelUpPrice10 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 10);
		biLevelUpPrice100 = GetMultiLvUpPrice(TCDataMgr.playData.CharLevel, 100);
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		asUpgradeTool.Play();
		twaLevelUp.gameObject.SetActive(true);
		twaLevelUp.ResetToBeginning();
		twaLevelUp.PlayForward();
		cmpMissionMgr.ProcessMission((int)MISSION_TARGET.CHAR_LVUP, TCDataMgr.playData.CharLevel);
		cmpTutoMgr.SetTutoSubStep(TUTO_SUB_STEP.PLAY_UPGRADE, TUTO_SUB_STEP.DONE_UPGRADE_CHAR);
		SetCurCAbilInfo();
		// Here availability comes from money alone, not gated on the group being open.
		SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice,
		             TCDataMgr.playData.GameMoney >= biLevelUpPrice10,
		             TCDataMgr.playData.GameMoney >= biLevelUpPrice100);
	}

	public void EndLevelUpEfc()
	{
		twaLevelUp.gameObject.SetActive(false);
	}

	public void BtnLevelUpPressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;
		if(TCDataMgr.playData.GameMoney >= biLevelUpPrice)
		{
			// InputMultiLv runs first, so a press that opens the group has its multi labels
			// written by SetCurCAbilInfo inside LevelUpChar.
			InputMultiLv();
			LevelUpChar(1);
		} else
		{
			// Not affordable: every pair is switched to its fake object.
			SetLvUpAvail(false, false, false);
		}
		bLoading = false;
	}

	public void BtnLv10Pressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;
		if(TCDataMgr.playData.GameMoney >= biLevelUpPrice10)
		{
			InputMultiLv();
			LevelUpChar(10);
		} else
		{
			// The 10 and 100 buttons go fake; the single button is checked again against current
			// money.
			SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, false, false);
		}
		bLoading = false;
	}

	public void BtnLv100Pressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;
		if(TCDataMgr.playData.GameMoney >= biLevelUpPrice100)
		{
			InputMultiLv();
			LevelUpChar(100);
		} else
		{
			SetLvUpAvail(TCDataMgr.playData.GameMoney >= biLevelUpPrice, TCDataMgr.playData.GameMoney >= biLevelUpPrice10, false);
		}
		bLoading = false;
	}

	protected IEnumerator CheckMultiLv()
	{
		while(true)
		{
			// Ticks every 0.1 s of scaled time, so a 2.0 window lasts about 20 passes.
			yield return new WaitForSeconds(0.1f);
			if(fMultiLvTick > 0.0f)
			{
				fMultiLvTick -= 0.1f;
				// Window over: the press count restarts and an open group is hidden.
				if(fMultiLvTick <= 0.0f)
				{
					iMultiLvCnt = 0;
					if(bMultiLvOpen)
					{
						goGroupLvUp.SetActive(false);
						bMultiLvOpen = false;
					}
				}
			}
		}
	}

	public bool GetMultiOpen()
	{
		return bMultiLvOpen;
	}

	protected void InputMultiLv()
	{
		if(bMultiLvOpen)
		{
			// While open, each press only extends the window to 2 seconds.
			fMultiLvTick = 2.0f;
		} else
		{
			fMultiLvTick = 2.0f;
			iMultiLvCnt++;
			// The third press, each within 2 seconds of the one before, opens the group.
			if(iMultiLvCnt >= 3)
			{
				goGroupLvUp.SetActive(true);
				bMultiLvOpen = true;
			}
		}
	}

	public void CloseMultiLv()
	{
		fMultiLvTick = 0.0f;
		iMultiLvCnt = 0;
		bMultiLvOpen = false;
		goGroupLvUp.SetActive(false);
	}

	/// <summary>
	/// Sums the cost of iaddlv consecutive levels from ibeflv, stepping the raw price with
	/// CalcOrgCPrice as LevelUpChar does; e.g. iaddlv 3 adds CurCPrice, then the price after one
	/// step and after two steps.
	/// </summary>
	protected BigInteger GetMultiLvUpPrice(int ibeflv, int iaddlv)
	{
		// Every term, the first one too, is scaled by the TPriceMgr percentage.
		BigInteger bitemp = TCDataMgr.playData.CurCPrice;
		BigInteger bireturn = BigInteger.MultiplyFloat(bitemp, Singleton<TPriceMgr>.Instance.GetTotalPercent());
		int ialv = ibeflv + 1;
		// Starts at 1 because the first term is added above, so iaddlv 1 returns that term alone.
		for(int i = 1; i < iaddlv; i++)
		{
			bitemp = Singleton<TCDataMgr>.Instance.CalcOrgCPrice(ibeflv, ialv, bitemp);
			bireturn += BigInteger.MultiplyFloat(bitemp, Singleton<TPriceMgr>.Instance.GetTotalPercent());
			ibeflv++;
			ialv++;
		}
		return bireturn;
	}

	public void CheckCharBadge()
	{
		// The button and menu badge follow only whether a single level-up is affordable.
		bool bnew = TCDataMgr.playData.GameMoney >= biLevelUpPrice;
		goBtnLevelUp.SetActive(bnew);
		goBtnLevelUpFake.SetActive(!bnew);
		plasBtnLevelUp.enabled = bnew;
		cmpUIGame.SetMenuBadge((int)GAME_MENU.UPGRADE_TOOL, bnew);
	}
}
