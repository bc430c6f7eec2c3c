/*
 * Runs the cooking loop level by level. ProcessCook subtracts damage from the remaining HP stored
 * in TCDataMgr.playData. When that HP reaches zero, FinishCookRewardGet pays the reward, advances
 * CookLevel, recomputes HP and reward, saves the play data and calls BeginCook to set up the next
 * dish. Levels divisible by 20 are timed by the UpdateBossTime coroutine, and levels divisible by
 * 100 also call ResMgr.GetRes when cleared. A timeout or cancel goes through FailCook, which drops
 * back one level, restores the previous HP and reward bases and sets a saved retry flag that holds
 * the level in place until BtnBossRetryPressed is used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;

public class CookMgr : MonoBehaviour
{
	protected const int	I_MaxFoodStep	= 4;
	/// <summary>
	/// Levels that are multiples of this are boss levels; since 100 is a multiple of 20, every boss
	/// level is also a timed sub-boss level.
	/// </summary>
	protected const int	I_CookImageUnit	= 100;
	
	/// <summary>
	/// Diamonds paid on clearing a bonus dish, and shown in goGetDia while that dish is active.
	/// </summary>
	protected const int	I_BonusDia	= 1;	
	/// <summary>
	/// Diamonds paid on clearing a boss level, only when that level is at or above CookLevelMax, so
	/// a boss replayed below the record pays none.
	/// </summary>
	protected const int I_BossDia	= 5;
	
	/// <summary>
	/// True from Awake until Start and while a button handler runs; the button handlers return
	/// early while it is set.
	/// </summary>
	protected bool 	bLoading	= true;
	protected bool	bCalcCook;
	
	/// <summary>
	/// Seconds left on the sub-boss timer, loaded from leftTimeBoss in BeginCook and counted down
	/// in UpdateBossTime.
	/// </summary>
	protected float		fBossTime	= 180.0f;
	
	//	Cook Sound
	[Header("Cook Sound")]
	public AudioSource	asBgm;
	public AudioSource	asGoldDrop;
	public AudioSource	asCookFail;
	public AudioSource	asBossRetry;
	
	//	Cook UI
	[Header("Cook UI")]
	public GameObject	goGetDia;
	public UILabel		lblGetDiaCnt;
	public GetDiaEfc	getDiaEfc;
	
	public GameObject	goBtnBossRetry;
	public GameObject	goBtnBossCancel;
	
	public GameObject	goBossTime;
	public GameObject	goBossTime2;
	public UILabel		lblBossTime;
	public UIProgressBar prgBossTime;
	
	public CookCompEfc	efcCookComp;
	public BossStartEfc	efcBossStart;
	public CookFailEfc	efcCookFail;
	public UILabel		lblCookFail;
	
	public TweenScale	twsFoodImg;
	public TweenRotation twrFoodImg;
	
	public GameObject	goBossEfc;
	public TweenAlpha	twaBossEfc;
	
	//	for Cooking
	protected BigInteger	biCookReward;
	/// <summary>
	/// Full HP of the current dish from ReCalcCookHP, never below 1, so dividing the remaining HP
	/// by it for the bar never divides by zero.
	/// </summary>
	protected BigInteger	biCookHP;
	
	/// <summary>
	/// Product of the CRewardMgr percentage for level, food and bonus with the TGoldMgr percentage,
	/// set in ReCalcCookReward.
	/// </summary>
	protected float			fCookRewardRate;
	
	/// <summary>
	/// Mirrors the PlayerPrefs key "bossretry" (1 for true). FailCook sets it, while clearing a
	/// sub-boss or ResetCook clears it. While it is set, FinishCookRewardGet pays for the dish but
	/// leaves CookLevel unchanged.
	/// </summary>
	protected bool			bBossRetry;
	
	/// <summary>
	/// Set in BeginCook for levels divisible by 20; bBossCook also needs divisibility by 100, so it
	/// is never true without this one.
	/// </summary>
	protected bool			bSubBossCook;
	protected bool			bBossCook;
	/// <summary>
	/// Whole seconds left on the timer, so the countdown can resume later; SaveBossTime writes it
	/// through ConnectDBMgr.
	/// </summary>
	protected LeftTimeData	leftTimeBoss;

	//	Manager Component
	[Header("Manager Component")]
	
	public CertMgr			cmpCertMgr;
	public KitchenMgr       cmpKitchenMgr;
	public ResMgr			cmpResMgr;
	
	public PrestigeMgr		cmpPrestigeMgr;
	public ShopMgr			cmpShopMgr;
	
	public ConnectDBMgr		cmpConnectDBMgr;
	
	public AchieveMgr		cmpAchieveMgr;
	
	public TutoMgr			cmpTutoMgr;
	
	public UIGame			cmpUIGame;
	public UICookBar		cmpUICookBar;
	public CharacterFSM     cmpCharacterFSM;
	public SkillMgr			cmpSkillMgr;
	public MissionMgr		cmpMissionMgr;
	
	public BonusCookMgr     cmpBonusCookMgr;
	
	/// <summary>
	/// Pool of coin-rain particle objects; ShowCoinRainEfc turns on the first inactive one.
	/// </summary>
	public GameObject[]		arGoPtcCoinRain;

	protected int			iCookIDCount = 1;
	protected BigInteger	biCookOnePercent = new BigInteger(10);
	
	//	METHODS

	void     Awake()
	{
		bLoading = true;
		
		// The retry flag is restored before BeginCook runs in Start, so the retry button still
		// shows after a failed sub-boss.
		bBossRetry = PlayerPrefs.GetInt("bossretry", 0).Equals(1);
		
		if (leftTimeBoss == null)
		{
			// Fetched in Awake because BeginCook, called from Start, reads its LeftTime.
			leftTimeBoss = cmpConnectDBMgr.GetLeftTimeDataOne(0);
		}
		
		// Computes biCookHP from the saved level and food so it is ready before BeginCook caps
		// CookLeftHP against it.
		ReCalcCookHP();
		iCookIDCount = TCDataMgr.Instance.foodDataList.Count;
		
		ReloadLanguage(false);
	}
	
	void	Start()
	{
		bLoading = false;
		
		// With inext 0, BeginCook only fills in the display, plays no completion or failure effect
		// and keeps the saved timer value.
		BeginCook();
		StartCoroutine(UpdateBossTime());
	}
	
	public void	ReloadLanguage( bool	bdetail )
	{
		lblCookFail.text 	= LocalizationText.GetText("all_boss_fail");
		
		if (!bdetail)
		{
			return;
		}
	}
	
	/// <summary>
	/// Ticks about every 0.04 seconds for the life of the component, counting fBossTime down only
	/// on sub-boss levels whose dish still has HP.
	/// </summary>
	protected IEnumerator	UpdateBossTime()
	{
		float	ftime	= Time.time;
		while(true)
		{
			yield return new WaitForSeconds(0.04f);
			float	fdelta	= Time.time - ftime;
			// ftime advances even on skipped ticks, so time spent on normal levels or waiting for
			// a reward is never subtracted later.
			ftime			= Time.time;
			
			// A cleared dish waits for its reward with the timer held.
			if (!bSubBossCook || TCDataMgr.playData.CookLeftHP.IsZero)
			{
				continue;
			}
			
			// The timer subtracts the time that really passed since the last tick.
			fBossTime		-= fdelta;
			if (fBossTime <= 0)
			{
				// FailCook lowers the level off a multiple of 20, so its BeginCook call clears
				// bSubBossCook and the following ticks stop counting.
				FailCook();
			}
			else
			{
				// Rounds up for storage: 12.3 becomes 13.29 and truncates to 13, while 12.0
				// becomes 12.99 and stays 12. The value is written only when the whole second
				// changes.
				int		i	= (int)(fBossTime + 0.99f);
				if (!i.Equals(leftTimeBoss.LeftTime))
				{
					leftTimeBoss.LeftTime	= i;
				}
				
				lblBossTime.text	= string.Format("{0:#,0.00}", fBossTime);
				// The bar is scaled to the 30-second full timer that BeginCook sets on entering a
				// sub-boss.
				prgBossTime.value	= fBossTime / 30.0f;
				
				// Under ten seconds the warning tween starts looping; the activeSelf check starts
				// it only once per activation.
				if (fBossTime <= 10.0f && !goBossEfc.activeSelf)
				{
					goBossEfc.SetActive(true);
					twaBossEfc.style		= UITweener.Style.Loop;
					twaBossEfc.ResetToBeginning();
					twaBossEfc.PlayForward();
				}
			}
		}
	}
	
	public void		ShowCoinRainEfc()
	{
		// If every pooled object is already active, only the sound plays.
		asGoldDrop.Play();
		
		for (int i = 0; i < arGoPtcCoinRain.Length; i++)
		{
			if (!arGoPtcCoinRain[i].activeSelf)
			{
				arGoPtcCoinRain[i].SetActive(true);
				break;
			}
		}
	}
	
	public void		FoodImgPressed()
	{
		// On timed levels a tap only plays the press tweens. Otherwise it opens the card panel for
		// the current food at its current step, read from cardFoodDataWList[step][food index].
		if (bSubBossCook)
		{
			twsFoodImg.PlayForward();
			twrFoodImg.PlayForward();
		}
		else
		{
			int			i =	GetFoodIndex();
			int			iStep	= GetCookStep();
			
			string[]	arstrEfcText	= new string[3];
			
			int			iCondType		= -1;
			string		strCond			= null;
			string		strNext			= null;
			string		strCond3		= null;
			
			arstrEfcText[0]	= StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcType1, TCDataMgr.Instance.cardFoodDataWList[iStep][i].SubType1, TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcValue1);
			arstrEfcText[1]	= StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcType2, TCDataMgr.Instance.cardFoodDataWList[iStep][i].SubType2, TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcValue2);
			arstrEfcText[2]	= StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcType3, TCDataMgr.Instance.cardFoodDataWList[iStep][i].SubType3, TCDataMgr.Instance.cardFoodDataWList[iStep][i].EfcValue3);
			
			iCondType		= TCDataMgr.Instance.cardFoodDataWList[iStep][i].CondType2;
			strCond			= StringCombineMgr.Instance.GetFoodCondText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].CondValue, TCDataMgr.Instance.foodDataList[i].arCntStep[iStep], iStep, i);
			
			// A second condition exists only when CondType2 is zero or more; then a line break and
			// its text follow the first condition, and otherwise both parts stay null in the
			// combined string.
			if (iCondType >= 0)
			{
				strNext		= "\n";
				strCond3	= StringCombineMgr.Instance.GetCondText(iCondType, TCDataMgr.Instance.cardFoodDataWList[iStep][i].CondValue2);
			}
			
			string		strPath			= StringCombineMgr.Instance.CombineCardPath(TCDataMgr.Instance.cardFoodDataWList[iStep][i].Path, CardMgr.Index_Food, iStep);
			
			cmpUIGame.OpenPanelCardInfo(CardMgr.Index_Food, TCDataMgr.Instance.cardFoodDataWList[iStep][i].IHave,
										TCDataMgr.Instance.cardFoodDataWList[iStep][i].BGColor,
										strPath,
										LocalizationText.GetText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].Name),
										LocalizationText.GetText(TCDataMgr.Instance.cardFoodDataWList[iStep][i].Desc),
										Global.CARDF_RewPrs[iStep].ToStringFormatComma(),
										StringCombineMgr.Instance.CombineAllString(new string[]{
																					strCond,
																					strNext,
																					strCond3}),
										arstrEfcText);
		}
	}
	
	/// <summary>
	/// inext picks the effects. Positive, after a clear, retry or reset, plays the completion or
	/// boss-start effect. Negative, after a failure, plays the fail effect. Zero, at start-up, only
	/// fills in the cook info.
	/// </summary>
	public void		BeginCook(int		inext = 0)
	{
		int				ifoodindex	= GetFoodIndex();
		// An out-of-range FoodID falls back to the first food for the lookups in this method.
		if (ifoodindex < 0 || ifoodindex >= TCDataMgr.Instance.foodDataList.Count)
		{
			ifoodindex				= 0;
		}
		
		if (TCDataMgr.playData.BonusCook)
		{
			goGetDia.SetActive(true);
			lblGetDiaCnt.text		= I_BonusDia.ToString();
		}
		else
		{
			goGetDia.SetActive(false);
		}
		
		// Level 40 gives sub-boss only, level 200 gives both, level 41 neither.
		bSubBossCook				= (TCDataMgr.playData.CookLevel % 20).Equals(0);
		bBossCook					= bSubBossCook && (TCDataMgr.playData.CookLevel % I_CookImageUnit).Equals(0);
		
		goBossTime.SetActive(bSubBossCook);
		goBossTime2.SetActive(bSubBossCook);
		
		if (bSubBossCook)
		{
			//	setting left time
			if (inext != 0)
			{
				// Entering a timed level resets the timer to 30 seconds; at start-up the saved
				// value is used, so a timer left at 17 resumes at 17.
				leftTimeBoss.LeftTime		= 30;
			}
			
			fBossTime						= leftTimeBoss.LeftTime;
			lblBossTime.text				= string.Format("{0:#,0.00}", fBossTime);
			prgBossTime.value				= 1.0f;
			
			goBtnBossCancel.SetActive(true);
			goBtnBossRetry.SetActive(false);
			
			if (bBossCook)
			{
				//	add Gem
				if (TCDataMgr.playData.CookLevel >= TCDataMgr.playData.CookLevelMax)
				{
					goGetDia.SetActive(true);
					lblGetDiaCnt.text		= I_BossDia.ToString();
				}
				
				if (!goBossEfc.activeSelf)
				{
					goBossEfc.SetActive(true);
					// Entering a boss level plays the effect once; UpdateBossTime switches to Loop
					// for the last ten seconds.
					twaBossEfc.style		= UITweener.Style.Once;
					twaBossEfc.ResetToBeginning();
					twaBossEfc.PlayForward();
				}
			}
		}
		else
		{
			goBtnBossCancel.SetActive(false);
			// On untimed levels the retry button appears only while a failed sub-boss is pending.
			goBtnBossRetry.SetActive(bBossRetry);
		}
		
		ReInitCookReward();
		
		float		f							= 1.0f;
		// Remaining HP is capped at the new maximum, since the maximum can be lower than the saved
		// remaining value.
		if (TCDataMgr.playData.CookLeftHP > biCookHP)	TCDataMgr.playData.CookLeftHP	= biCookHP;
		
		// f is the share still left, and the bar gets 1 - f, so 250 of 1000 left shows 0.75.
		f										= BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);
		
		// The animation type comes from arI_CookAnim by food index.
		cmpCharacterFSM.ChangeState((CharacterFSM.eFoodCookState)GetFoodAnimType(ifoodindex));
		
		if (inext > 0)
		{
			if (bBossCook)
			{
				// GetNewResIndex picks the resDataList row shown for this boss level.
				int					iresnewidx	= cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel);
				
				efcBossStart.PlayEffect		(TCDataMgr.playData.CookLevel,
											TCDataMgr.Instance.resDataList[iresnewidx].Path,
											TCDataMgr.Instance.resDataList[iresnewidx].Name);
				
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											TCDataMgr.Instance.resDataList[iresnewidx].Name,
											biCookReward.ToStringFormat(),
											TCDataMgr.Instance.resDataList[iresnewidx].Path,
											0,
											true);
			}
			else if (bSubBossCook)
			{
				efcCookComp.PlayEffect		(TCDataMgr.playData.CookLevel,
											0,
											"middleboss",
											"all_coursecook");
				
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											"all_coursecook",
											biCookReward.ToStringFormat(),
											"middleboss",
											0,
											false);
			}
			else
			{
				efcCookComp.PlayEffect		(TCDataMgr.playData.CookLevel,
											GetCookStep(),
											TCDataMgr.Instance.foodDataList[ifoodindex].Path,
											TCDataMgr.Instance.foodDataList[ifoodindex].Name);
				
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											TCDataMgr.Instance.foodDataList[ifoodindex].Name,
											biCookReward.ToStringFormat(),
											TCDataMgr.Instance.foodDataList[ifoodindex].Path,
											GetCookStep(),
											false);
			}
		}
		else
		if (inext < 0)
		{
			efcCookFail.PlayEffect();
			
			cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
										TCDataMgr.Instance.foodDataList[ifoodindex].Name,
										biCookReward.ToStringFormat(),
										TCDataMgr.Instance.foodDataList[ifoodindex].Path,
										GetCookStep(),
										false);
		}
		else
		{
			if (bBossCook)
			{
				int					iresnewidx	= cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel);
				
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											TCDataMgr.Instance.resDataList[iresnewidx].Name,
											biCookReward.ToStringFormat(),
											TCDataMgr.Instance.resDataList[iresnewidx].Path,
											0,
											true);
			}
			else
			if (bSubBossCook)
			{
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											"all_coursecook",
											biCookReward.ToStringFormat(),
											"middleboss",
											0,
											false);
			}
			else
			{
				cmpUIGame.SetCookInfo		(TCDataMgr.playData.CookLevel,
											TCDataMgr.Instance.foodDataList[ifoodindex].Name,
											biCookReward.ToStringFormat(),
											TCDataMgr.Instance.foodDataList[ifoodindex].Path,
											GetCookStep(),
											false);
			}
		}
		
		cmpUICookBar.SetCookHP			(string.Format("{0} / {1}",
										TCDataMgr.playData.CookLeftHP.ToStringFormat(),
										biCookHP.ToStringFormat()),
										1.0f - f);
		
		// A dish that starts with no HP left goes straight to collecting its reward, without the
		// coin rain.
		if (TCDataMgr.playData.CookLeftHP.IsZero)
		{
			if (goBossEfc.activeSelf)
			{
				twaBossEfc.ResetToBeginning();
				twaBossEfc.enabled		= false;
				goBossEfc.SetActive(false);
			}
			
			goBtnBossCancel.SetActive(false);
			goBtnBossRetry.SetActive(false);
			
			goBossTime.SetActive(false);
			goBossTime2.SetActive(false);
			
			// Invoke finds the method by its name string, so renaming FinishCookRewardGet breaks
			// this call without a compile error.
			Invoke("FinishCookRewardGet", 0.2f);
		}
	}
	
	/// <summary>
	/// bicabil is the damage dealt. Returning on zero or negative HP keeps taps during the
	/// 0.2-second delay from scheduling the reward again.
	/// </summary>
	public void		ProcessCook(BigInteger	bicabil)
	{
		if (TCDataMgr.playData.CookLeftHP.IsZero ||
			TCDataMgr.playData.CookLeftHP.IsNegative)
		{
			return;
		}
		
		TCDataMgr.playData.CookLeftHP	-= bicabil;
		if (TCDataMgr.playData.CookLeftHP.IsNegative)
		{
			// Overkill is clamped: 30 left minus 50 gives -20, stored as 0.
			TCDataMgr.playData.CookLeftHP	= 0;
		}
		
		float 	f						= 1.0f;
		
		f								= BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);
		
		cmpUICookBar.SetCookHP			(string.Format("{0} / {1}",
										TCDataMgr.playData.CookLeftHP.ToStringFormat(),
										biCookHP.ToStringFormat()),
										1.0f - f);
		
		if (TCDataMgr.playData.CookLeftHP.IsZero)
		{
			if (goBossEfc.activeSelf)
			{
				twaBossEfc.ResetToBeginning();
				twaBossEfc.enabled		= false;
				goBossEfc.SetActive(false);
			}
			
			goBtnBossCancel.SetActive(false);
			goBtnBossRetry.SetActive(false);
			
			goBossTime.SetActive(false);
			goBossTime2.SetActive(false);
			
			ShowCoinRainEfc();
			
			Invoke("FinishCookRewardGet", 0.2f);
		}
	}
	
	/// <summary>
	/// Undoes the advance into the sub-boss: the level drops by one and the HP and reward bases
	/// return to the Bef values saved when that level was entered.
	/// </summary>
	protected void	FailCook()
	{
		biCookReward				= 0;
		
		asCookFail.Play();
		
		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled		= false;
			goBossEfc.SetActive(false);
		}
		
		TCDataMgr.playData.CookLevel--;
		TCDataMgr.playData.FoodID				= GetFoodID();
		AnalyticsMgr.EventCookLv();
		
		TCDataMgr.playData.CurCookHP			= TCDataMgr.playData.BefCookHP;
		TCDataMgr.playData.CurCookRew			= TCDataMgr.playData.BefCookRew;
		
		// Below 101 the restaurant badge is turned off, matching level 101, where reaching it with
		// no new restaurant turns the badge on.
		if (TCDataMgr.playData.CookLevel < 101)
		{
			cmpUIGame.SetMenuBadge((int)GAME_MENU.RESTAURANT, false);
		}
		
		// Must follow the level and FoodID change, since the HP depends on both.
		ReCalcCookHP();
		
		// Levels divisible by 20 are never bonus; other levels ask BonusCookMgr.
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook	= false;
		}
		else
		{
			TCDataMgr.playData.BonusCook	= cmpBonusCookMgr.GetIsBonus();
		}
		
		// The lowered level restarts at full HP.
		TCDataMgr.playData.CookLeftHP					= biCookHP;
		
		//	Save Level
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		
		Singleton<CRewardMgr>.Instance.CalcReward();
		
		cmpPrestigeMgr.SetNewResAvail();
		
		//	CHECK MISSION
		cmpMissionMgr.SetReward();
		cmpMissionMgr.ProcessMission((int)MissionMgr.MissionType.C_LEVEL, TCDataMgr.playData.CookLevel, 0);
		
		cmpShopMgr.ReInitGoldItem();
		//	begin cooking
		bBossRetry				= true;
		
		PlayerPrefs.SetInt("bossretry", 1);
		PlayerPrefs.Save();
		
		// Runs after bBossRetry is set, so the untimed branch of BeginCook shows the retry button.
		BeginCook(-1);
		
		cmpSkillMgr.ReInitItems();
		
		//	Certificate
		cmpCertMgr.OpenPasv();
		
		//	Tutorial
		cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Boss, false);
	}
	
	/// <summary>
	/// Sends progress back to level 1 with base HP 1000 and reward 1500, leaves CookLevelMax as it
	/// is and clears the retry flag.
	/// </summary>
	public void		ResetCook()
	{
		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled		= false;
			goBossEfc.SetActive(false);
		}
		
		TCDataMgr.playData.CookLevel		= 1;
		TCDataMgr.playData.CurCookHP		= 1000;
		TCDataMgr.playData.BefCookHP		= 1000;
		TCDataMgr.playData.CurCookRew		= 1500;
		TCDataMgr.playData.BefCookRew		= 1500;
		TCDataMgr.playData.CookLeftHP		= TCDataMgr.playData.CurCookHP;
		// A new food is chosen before ReCalcCookHP, whose multiplier depends on the food index.
		TCDataMgr.playData.FoodID			= GetFoodID();
		
		TCDataMgr.playData.BonusCook		= false;
		
		AnalyticsMgr.EventCookLv();
		
		ReCalcCookHP();
		// Replaces the unscaled value set above with the scaled HP.
		TCDataMgr.playData.CookLeftHP		= biCookHP;
		
		Singleton<CRewardMgr>.Instance.CalcReward();
		
		cmpShopMgr.ReInitGoldItem();
		
		//	begin cooking
		bBossRetry				= false;
		
		PlayerPrefs.SetInt("bossretry", 0);
		PlayerPrefs.Save();
		
		BeginCook(1);
	}
	
	public void		ReCalcCookReward()
	{
		fCookRewardRate			= Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, GetFoodIndex(), TCDataMgr.playData.BonusCook) * Singleton<TGoldMgr>.Instance.GetTotalPercent();
		// The reward is the CRewardMgr amount for the bonus state multiplied by the TGoldMgr
		// percentage.
		biCookReward			= BigInteger.MultiplyFloat(Singleton<CRewardMgr>.Instance.GetReward(TCDataMgr.playData.BonusCook), Singleton<TGoldMgr>.Instance.GetTotalPercent());
	}
	
	public void		ReInitCookReward()
	{
		// Recomputes the reward, then pushes it to the UI and refreshes the shop's gold items.
		ReCalcCookReward();
		
		cmpUIGame.SetCookReward	(biCookReward.ToStringFormat());
		cmpShopMgr.ReInitGoldItem();
	}
	
	/// <summary>
	/// HP is CurCookHP scaled by 1.95001 on levels divisible by 100 and by 1.40001 on other
	/// multiples of 20, then by the CHpMgr percentage for the food. With CurCookHP 1000 and a
	/// percentage of 1.0, level 40 gives about 1400.
	/// </summary>
	public void		ReCalcCookHP()
	{
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			if ((TCDataMgr.playData.CookLevel % I_CookImageUnit).Equals(0))
			{
				biCookHP				= BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP, 1.95001f), Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
			}
			else
			{
				biCookHP				= BigInteger.MultiplyFloat(BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP, 1.40001f), Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
			}
		}
		else
		{
			biCookHP				= BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookHP, Singleton<CHpMgr>.Instance.GetTotalPercent(GetFoodIndex()));
		}
		
		// The floor of 1 keeps divisions by biCookHP valid and keeps any dish from starting at
		// zero HP.
		if (biCookHP.IsZero)	biCookHP	= 1;
	}
	
	/// <summary>
	/// Recomputes the maximum mid-level and caps the remaining HP without refilling it, then
	/// redraws the bar.
	/// </summary>
	public void		ReInitCookHP()
	{
		ReCalcCookHP();
		
		if (TCDataMgr.playData.CookLeftHP > biCookHP)	TCDataMgr.playData.CookLeftHP	= biCookHP;
		
		float 	f						= 1.0f;
		
		f								= BigInteger.DivideToFloat(TCDataMgr.playData.CookLeftHP, biCookHP);
		
		cmpUICookBar.SetCookHP			(string.Format("{0} / {1}",
										TCDataMgr.playData.CookLeftHP.ToStringFormat(),
										biCookHP.ToStringFormat()),
										1.0f - f);
	}
	
	/// <summary>
	/// Scheduled by Invoke 0.2 seconds after HP reaches zero. It pays out, then either advances the
	/// level or, while bBossRetry is set, keeps the level and only picks a new food.
	/// </summary>
	public void		FinishCookRewardGet()
	{
		if (goBossEfc.activeSelf)
		{
			twaBossEfc.ResetToBeginning();
			twaBossEfc.enabled		= false;
			goBossEfc.SetActive(false);
		}
		
		TCDataMgr.playData.CookingCount++;
		
		// Food step counts and bonus counts advance only on untimed levels.
		if (!bSubBossCook)
		{
			Singleton<TCDataMgr>.Instance.IncreaseFoodStepCount(GetFoodIndex(), GetCookStep());
			
			if  (TCDataMgr.playData.BonusCook)
			{
				//	Process Bonus
				TCDataMgr.playData.BonusCount++;
				
				Singleton<TCDataMgr>.Instance.CheckCard(8);
			}
		}
		
		Singleton<GameMoneyMgr>.Instance.AddMoney(biCookReward);
		
		biCookReward				= 0;
		
		cmpUIGame.SetGameMoney		();
		
		if  (TCDataMgr.playData.BonusCook)
		{
			// The diamond effect plays only when no panel or a half panel is open; otherwise 0.0
			// is passed in place of its result.
			if (cmpUIGame.GetIsPanelNone() || cmpUIGame.GetIsPanelHalf())
			{
				cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), I_BonusDia, 1);
			}
			else
			{
				cmpUIGame.SetIncDiamond(0.0f, I_BonusDia, 1);
			}
			
			Singleton<GameMoneyMgr>.Instance.AddDiamond(I_BonusDia);
		}
		
		if (bSubBossCook)
		{
			if (bBossCook)
			{
				cmpResMgr.GetRes		(cmpResMgr.GetNewResIndex(TCDataMgr.playData.CookLevel),	true);
				
				// Checked before the level is raised, so it compares the boss level just cleared.
				if (TCDataMgr.playData.CookLevel >= TCDataMgr.playData.CookLevelMax)
				{
					if (cmpUIGame.GetIsPanelNone() || cmpUIGame.GetIsPanelHalf())
					{
						cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), I_BossDia, 1);
					}
					else
					{
						cmpUIGame.SetIncDiamond(0.0f, I_BossDia, 1);
					}
					
					//	add Gem
					Singleton<GameMoneyMgr>.Instance.AddDiamond(I_BossDia);
				}
			}
			
			// Clearing any sub-boss ends the retry state, so the level advances below.
			bBossRetry				= false;
			
			PlayerPrefs.SetInt("bossretry", 0);
			PlayerPrefs.Save();
		}
		
		// While bBossRetry holds, the player repeats the level below the failed sub-boss.
		if (!bBossRetry)
		{
			int				ilv			= TCDataMgr.playData.CookLevel;
			
			TCDataMgr.playData.CookLevel++;
			AnalyticsMgr.EventCookLv();
			
			if (TCDataMgr.playData.NewResCount < 1 && cmpTutoMgr.GetAvailTool())
			{
				cmpKitchenMgr.OpenTool();
				cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Kitchen, false);
			}
			
			// The Bef values keep the previous bases so FailCook can restore them; the new bases
			// are computed from the old and new level.
			TCDataMgr.playData.BefCookHP		= TCDataMgr.playData.CurCookHP;
			TCDataMgr.playData.CurCookHP		= Singleton<TCDataMgr>.Instance.CalcOrgCHp(ilv, TCDataMgr.playData.CookLevel, TCDataMgr.playData.CurCookHP);
			
			TCDataMgr.playData.BefCookRew		= TCDataMgr.playData.CurCookRew;
			TCDataMgr.playData.CurCookRew		= Singleton<TCDataMgr>.Instance.CalcOrgCRew(ilv, TCDataMgr.playData.CookLevel, TCDataMgr.playData.CurCookRew);
			
			// Reaching level 101 with no new restaurant shows a notice and the menu badge.
			if (TCDataMgr.playData.CookLevel.Equals(101) && TCDataMgr.playData.NewResCount.Equals(0))
			{
				cmpUIGame.ShowUseSkillName(LocalizationText.GetText("newres_avail"));
				cmpUIGame.SetMenuBadge((int)GAME_MENU.RESTAURANT, true);
			}
			
			// A new record updates CookLevelMax, the leaderboard score and the level achievement.
			if (TCDataMgr.playData.CookLevel > TCDataMgr.playData.CookLevelMax)
			{
				TCDataMgr.playData.CookLevelMax	= TCDataMgr.playData.CookLevel;
				LBACGCMgr.Instance.SaveLBScoreCookLv(TCDataMgr.playData.CookLevelMax);
				
				//	check Achieve
				cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_CookLv);
			}
		}
		
		// Every finish picks a new random food, even when the level does not change.
		TCDataMgr.playData.FoodID					= GetFoodID();
		
		Singleton<TCDataMgr>.Instance.CheckCard(7);
		Singleton<TCDataMgr>.Instance.CheckCard(3);
		
		ReCalcCookHP();
		
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook	= false;
			
			if (TCDataMgr.playData.CookLevel.Equals(I_CookImageUnit) && TCDataMgr.playData.NewResCount.Equals(0))
			{
				TrackMgr.Instance.HaveExperience(true, "Level100", null);
			}
		}
		else
		{
			TCDataMgr.playData.BonusCook	= cmpBonusCookMgr.GetIsBonus();
		}
		
		// Must follow ReCalcCookHP so the next dish starts at its full scaled HP.
		TCDataMgr.playData.CookLeftHP					= biCookHP;
		
		//	Save Level
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		
		cmpUIGame.SetCookingBonusCount				();
		
		Singleton<CRewardMgr>.Instance.CalcReward	();
		
		cmpPrestigeMgr.SetNewResAvail				();
		
		//	CHECK MISSION
		cmpMissionMgr.SetReward						();
		cmpMissionMgr.ProcessMission				((int)MissionMgr.MissionType.C_LEVEL, TCDataMgr.playData.CookLevel, 0);
		
		cmpShopMgr.ReInitGoldItem					();
		
		//	begin cooking
		BeginCook									(1);
		
		cmpSkillMgr.ReInitItems						();
		
		//	Certificate
		cmpCertMgr.OpenPasv							();
		
		//	Tutorial
		cmpTutoMgr.SetTutoSubStep					(TutoMgr.TUTO_Chef, false);
		cmpTutoMgr.SetTutoSubStep					(TutoMgr.TUTO_Boss, false);
		cmpTutoMgr.SetTutoSubStep					(TutoMgr.TUTO_Res, false);
	}
	
	/// <summary>
	/// Moves from the level below a sub-boss back into it. It takes the same level, HP and reward
	/// steps as FinishCookRewardGet but pays nothing, and leaves bBossRetry set until that sub-boss
	/// is cleared.
	/// </summary>
	public void		BtnBossRetryPressed()
	{
		if (bLoading || !bBossRetry)
		{
			return;
		}
		// Set for the whole handler so a second press returns early.
		bLoading				= true;
		
		asBossRetry.Play();
		
		int				ilv			= TCDataMgr.playData.CookLevel;
		
		TCDataMgr.playData.CookLevel++;
		TCDataMgr.playData.FoodID = GetFoodID();
		
		TCDataMgr.playData.BefCookHP		= TCDataMgr.playData.CurCookHP;
		TCDataMgr.playData.CurCookHP		= Singleton<TCDataMgr>.Instance.CalcOrgCHp(ilv, TCDataMgr.playData.CookLevel, TCDataMgr.playData.CurCookHP);
		
		TCDataMgr.playData.BefCookRew		= TCDataMgr.playData.CurCookRew;
		TCDataMgr.playData.CurCookRew		= Singleton<TCDataMgr>.Instance.CalcOrgCRew(ilv, TCDataMgr.playData.CookLevel, TCDataMgr.playData.CurCookRew);
		
		if (TCDataMgr.playData.CookLevel.Equals(101) && TCDataMgr.playData.NewResCount.Equals(0))
		{
			cmpUIGame.ShowUseSkillName(LocalizationText.GetText("newres_avail"));
			cmpUIGame.SetMenuBadge((int)GAME_MENU.RESTAURANT, true);
		}
		
		ReCalcCookHP();
		
		if ((TCDataMgr.playData.CookLevel % 20).Equals(0))
		{
			TCDataMgr.playData.BonusCook	= false;
		}
		else
		{
			TCDataMgr.playData.BonusCook	= cmpBonusCookMgr.GetIsBonus();
		}
		
		TCDataMgr.playData.CookLeftHP					= biCookHP;
		
		//	Save Level
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
		
		cmpUIGame.SetCookingBonusCount				();
		
		Singleton<CRewardMgr>.Instance.CalcReward	();
		
		cmpPrestigeMgr.SetNewResAvail				();
		
		//	CHECK MISSION
		cmpMissionMgr.SetReward						();
		cmpMissionMgr.ProcessMission				((int)MissionMgr.MissionType.C_LEVEL, TCDataMgr.playData.CookLevel, 0);
		
		cmpShopMgr.ReInitGoldItem					();
		
		//	begin cooking
		BeginCook									(1);
		
		cmpSkillMgr.ReInitItems						();
		
		//	Certificate
		cmpCertMgr.OpenPasv							();
		
		//	Tutorial
		cmpTutoMgr.SetTutoSubStep					(TutoMgr.TUTO_Chef, false);
		cmpTutoMgr.SetTutoSubStep					(TutoMgr.TUTO_Boss, false);
		
		bLoading				= false;
	}
	
	public void		BtnBossCancelPressed()
	{
		// Giving up on a timed level takes the same FailCook path as a timeout.
		if (bLoading || !bSubBossCook)
		{
			return;
		}
		
		bLoading				= true;
		FailCook();
		bLoading				= false;
	}
	
	public void		SaveBossTime()
	{
		// The countdown only changes leftTimeBoss in memory; this writes it to the database.
		cmpConnectDBMgr.UpdateLeftTimeData(leftTimeBoss);
	}
	
	public int		GetFoodID()
	{
		// Unity's integer Random.Range excludes the upper bound, so with 30 foods this returns 1
		// to 30.
		return Random.Range(1, Singleton<TCDataMgr>.Instance.foodDataList.Count + 1);
	}
	
	public static	int	GetFoodIndex()
	{
		// FoodID is 1-based, so FoodID 1 maps to index 0.
		return TCDataMgr.playData.FoodID - 1;
	}
	
	public static	int	GetCookStep()
	{
		return Singleton<TCDataMgr>.Instance.foodDataList[GetFoodIndex()].CurStep;
	}
	
	/// <summary>
	/// One animation type per food index, 30 entries; BeginCook casts the value to
	/// CharacterFSM.eFoodCookState.
	/// </summary>
	protected static	readonly int[]		arI_CookAnim	= new int[]{
	0,0,0,1,1,0,
	2,2,2,1,1,1,
	0,1,2,1,1,1,
	0,1,0,0,0,0,
	1,2,1,1,0,0};
	
	public int		GetFoodAnimType(int	index)
	{
		return arI_CookAnim[index];
	}
	
	public string	GetCurrentFoodName()
	{
		// Returns null when the food list has not been loaded.
		if (Singleton<TCDataMgr>.Instance.foodDataList == null)		return null;
		
		return Singleton<TCDataMgr>.Instance.foodDataList[GetFoodIndex()].Name;
	}
}
