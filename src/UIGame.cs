using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Main screen: money, diamond and prestige labels, the menu buttons with their badges and the
/// panels they open (one open at a time, numbered by GAME_MENU), the side menu, the popups, the
/// toasts and the cook info.
/// </summary>
public class UIGame : MonoBehaviour
{
	/// <summary>
	/// Menu badge slots: the GAME_MENU values, then the card button of the restaurant panel.
	/// </summary>
	public enum btnIndex
	{
		Btn_Card = (int)GAME_MENU.CARD,
		Btn_NationCard = (int)GAME_MENU.MAX,
	}

	public enum panelIndex
	{
		Card = (int)GAME_MENU.CARD,
	}

	public enum MenuType
	{
		MGR = (int)GAME_MENU.MANAGEMENT,
	}

	/// <summary>
	/// Popups shown over the screen and the panels; indexes arGoPopup.
	/// </summary>
	public enum ePopup
	{
		Message,
		DiaBuy,
		ToolConfirm,
		CBuy,
		CardInfo,
		Fairy,
		FairyR,
		Drink,
		Surprise,
		AdsRew,
		TimeBonus,
		Attend,
		EventOpen,
		NewRes,
		MAX
	}

	/// <summary>
	/// Menu button names, indexed by GAME_MENU.
	/// </summary>
	protected static readonly string[] arStrMenu = new string[]
	{
		"menu_tool", "menu_manage", "menu_skill", "menu_prs", "menu_shop", "menu_costume",
		"menu_kitchen", "menu_cert", "menu_card", "menu_achieve", "menu_settings",
	};

	/// <summary>
	/// Drink reward texts by DrinkMgr.I_CABIL..I_CRTRATE, the same ones DrinkMgr shows after an ad.
	/// </summary>
	protected static readonly string[] arStrSurprise = new string[]
	{
		"surprise_rwd_energy", "surprise_rwd_coffee", "surprise_rwd_cola",
	};

	protected const float F_ShowTime = 2.0f;
	protected const float F_IncDiaStep = 0.05f;

	protected bool bLoading = true;
	protected int iCurPanel = -1;
	protected bool bSubMenuOn;
	protected string strCookName;

	// incoming diamonds: the value shown while the count-up runs
	protected int iIncDiamond;
	protected ulong ulShowDiamond;

	// values the open popups were given, handed on by their buttons
	protected int iCBuyMenu;
	protected int iFairyReward = -1;
	protected bool bFairyFake;
	protected List<int> iDrinkList;
	protected int iSurpriseType = -1;
	protected int iAdsRewPanel;
	protected int iAdsRewType = -1;
	protected int iAdsRewGet;

	[Header("Game UI")]
	public UILabel lblGameMoney;
	public UILabel lblGameDiamond;
	public UILabel lblGamePrestige;
	public UILabel[] arLblMenu;
	public GameObject[] arGoMenuBadge;
	public GameObject[] arGoPanel;
	public GameObject goSideMenu;

	[Header("Cook UI")]
	public UILabel lblCookLevel;
	public UILabel lblCookName;
	public UILabel lblCookReward;
	public UILabel lblBonusCount;
	public UISprite sprCookFood;
	public GameObject[] arGoCookStep;
	public GameObject goCookBoss;

	[Header("Toast UI")]
	public UILabel lblToast;
	public UILabel lblToastMid;
	public UILabel lblUseSkillName;
	public GameObject goGetTimeMoney;
	public UILabel lblGetTimeMoney;
	public UILabel lblGetTimeName;

	[Header("Popup UI")]
	public GameObject[] arGoPopup;
	public UILabel lblMessage;
	public UILabel lblTimeBonus;
	public UILabel lblFairyReward;
	public UILabel lblFairyRewardAds;
	public UILabel lblFairyR;
	public UILabel lblSurprise;
	public UILabel lblSurpriseAds;
	public UILabel lblAdsRewDesc;
	public GameObject goAdsRewGold;
	public UILabel lblNewResPrs;
	public UILabel lblNewResPrsAds;

	[Header("Card Info UI")]
	public UI2DSprite spr2dCard;
	public GameObject goCardLock;
	public GameObject[] arGoCardBG;
	public UILabel lblCardName;
	public UILabel lblCardDesc;
	public UILabel lblCardRewPrs;
	public UILabel lblCardCond;
	public UILabel[] arLblCardEfc;

	[Header("Language UI")]
	public UILabel lblDiaBuy;
	public UILabel lblToolConfirm;

	[Header("Manager Component")]
	public CharMgr cmpCharMgr;
	public ManageMgr cmpManageMgr;
	public PrestigeMgr cmpPrestigeMgr;
	public CustomMgr cmpCustomMgr;
	public KitchenMgr cmpKitchenMgr;
	public CertMgr cmpCertMgr;
	public CardMgr cmpCardMgr;
	public AttendMgr cmpAttendMgr;
	public DrinkMgr cmpDrinkMgr;
	public FairyMgr cmpFairyMgr;
	public FairyFakeMgr cmpFairyFakeMgr;
	public AdsMgr cmpAdsMgr;
	public TutoMgr cmpTutoMgr;

	#region Unity Methods
	/// <summary>
	/// Everything starts hidden, so this must run before the other managers' Awake turn badges on.
	/// </summary>
	void Awake()
	{
		bLoading = true;
		for (int i = 0; i < arGoPanel.Length; i++)
		{
			arGoPanel[i].SetActive(false);
		}
		for (int i = 0; i < arGoMenuBadge.Length; i++)
		{
			arGoMenuBadge[i].SetActive(false);
		}
		for (int i = 0; i < arGoPopup.Length; i++)
		{
			arGoPopup[i].SetActive(false);
		}
		goSideMenu.SetActive(false);
		lblToast.gameObject.SetActive(false);
		lblToastMid.gameObject.SetActive(false);
		lblUseSkillName.gameObject.SetActive(false);
		goGetTimeMoney.SetActive(false);
	}

	void Start()
	{
		SetGameMoney();
		SetGameDiamond();
		SetGamePrestige();
		SetCookingBonusCount();
		cmpCustomMgr.EventOpenGG();
		bLoading = false;
	}
	#endregion

	#region Panel State
	public int GetCurPanel()
	{
		return iCurPanel;
	}

	public bool GetIsPanelNone()
	{
		return iCurPanel < 0;
	}

	public bool GetIsPanelHalf()
	{
		return iCurPanel >= 0 && iCurPanel < (int)GAME_MENU.COSTUME;
	}

	public bool GetIsPanelFull()
	{
		return iCurPanel >= (int)GAME_MENU.COSTUME;
	}

	public bool GetIsSideMenu()
	{
		return goSideMenu.activeSelf;
	}
	#endregion

	#region Game UI
	public void SetGameMoney()
	{
		lblGameMoney.text = TCDataMgr.playData.GameMoney.ToStringFormat();
		cmpCharMgr.CheckCharBadge();
		cmpManageMgr.ReInitItems();
		cmpManageMgr.CheckNewMS();
	}

	public void SetGameDiamond()
	{
		lblGameDiamond.text = string.Format("{0:#,0}", TCDataMgr.playData.GameDiamond);
	}

	public void SetGamePrestige()
	{
		lblGamePrestige.text = TCDataMgr.playData.GamePrestige.ToStringFormat();
	}

	/// <summary>
	/// ibtn is a btnIndex / GAME_MENU value. The restaurant panel's card badge goes off with the
	/// menu's card badge.
	/// </summary>
	public void SetMenuBadge(int ibtn, bool bactive)
	{
		arGoMenuBadge[ibtn].SetActive(bactive);
		if (ibtn == (int)btnIndex.Btn_Card && !bactive)
		{
			arGoMenuBadge[(int)btnIndex.Btn_NationCard].SetActive(false);
		}
	}

	/// <summary>
	/// Kitchen category list open; closing the kitchen then backs out of it first.
	/// </summary>
	public void SetSubMenuOn(bool bon)
	{
		bSubMenuOn = bon;
	}

	/// <summary>
	/// strname is a localisation key, kept for ReloadLanguage; strpath is the dish's sprite name.
	/// One mark per step reached (step 0 shows one), as CookCompEfc; a boss dish shows the boss mark.
	/// </summary>
	public void SetCookInfo(int icooklv, string strname, string strreward, string strpath, int istep, bool bboss)
	{
		lblCookLevel.text = string.Format("Lv.{0:#,0}", icooklv);
		strCookName = strname;
		lblCookName.text = LocalizationText.GetText(strname);
		lblCookReward.text = strreward;
		sprCookFood.spriteName = strpath;
		for (int i = 0; i < arGoCookStep.Length; i++)
		{
			arGoCookStep[i].SetActive(!bboss && i <= istep);
		}
		goCookBoss.SetActive(bboss);
	}

	public void SetCookReward(string strreward)
	{
		lblCookReward.text = strreward;
	}

	/// <summary>
	/// Bonus dishes cooked so far.
	/// </summary>
	public void SetCookingBonusCount()
	{
		lblBonusCount.text = string.Format("{0:#,0}", TCDataMgr.playData.BonusCount);
	}

	/// <summary>
	/// Callers add the diamonds right after this call. After fdelay (the flying effect) the label
	/// counts up icount times by ulunit, then shows the play data's value.
	/// </summary>
	public void SetIncDiamond(float fdelay, int icount, ulong ulunit)
	{
		if (iIncDiamond == 0)
		{
			ulShowDiamond = TCDataMgr.playData.GameDiamond;
		}
		iIncDiamond++;
		StartCoroutine(IncDiamond(fdelay, icount, ulunit));
	}

	protected IEnumerator IncDiamond(float fdelay, int icount, ulong ulunit)
	{
		yield return new WaitForSeconds(fdelay);
		for (int i = 0; i < icount; i++)
		{
			ulShowDiamond += ulunit;
			lblGameDiamond.text = string.Format("{0:#,0}", ulShowDiamond);
			yield return new WaitForSeconds(F_IncDiaStep);
		}
		iIncDiamond--;
		if (iIncDiamond == 0)
		{
			SetGameDiamond();
		}
	}

	/// <summary>
	/// Staff income paid by one staff member.
	/// </summary>
	public void ShowGetTimeMoney(string strmoney, string strname)
	{
		lblGetTimeMoney.text = string.Format("+{0}", strmoney);
		lblGetTimeName.text = strname;
		goGetTimeMoney.SetActive(true);
		CancelInvoke("HideGetTimeMoney");
		Invoke("HideGetTimeMoney", F_ShowTime);
	}

	protected void HideGetTimeMoney()
	{
		goGetTimeMoney.SetActive(false);
	}

	public void ShowUseSkillName(string strname)
	{
		lblUseSkillName.text = strname;
		lblUseSkillName.gameObject.SetActive(true);
		CancelInvoke("HideUseSkillName");
		Invoke("HideUseSkillName", F_ShowTime);
	}

	protected void HideUseSkillName()
	{
		lblUseSkillName.gameObject.SetActive(false);
	}

	public void OpenToastMsg(string strmsg, bool bmid = false)
	{
		if (bmid)
		{
			OpenToastMsgMid(strmsg, true);
			return;
		}
		lblToast.text = strmsg;
		lblToast.gameObject.SetActive(true);
		CancelInvoke("HideToast");
		Invoke("HideToast", F_ShowTime);
	}

	protected void HideToast()
	{
		lblToast.gameObject.SetActive(false);
	}

	/// <summary>
	/// Toast in the middle of the screen; bshow false takes it down.
	/// </summary>
	public void OpenToastMsgMid(string strmsg, bool bshow)
	{
		lblToastMid.text = strmsg;
		lblToastMid.gameObject.SetActive(bshow);
		CancelInvoke("HideToastMid");
		if (bshow)
		{
			Invoke("HideToastMid", F_ShowTime);
		}
	}

	protected void HideToastMid()
	{
		lblToastMid.gameObject.SetActive(false);
	}

	public void ReloadLanguage()
	{
		for (int i = 0; i < arLblMenu.Length; i++)
		{
			arLblMenu[i].text = LocalizationText.GetText(arStrMenu[i]);
		}
		lblDiaBuy.text = LocalizationText.GetText("msg_needdia");
		lblToolConfirm.text = LocalizationText.GetText("tool_buyconfirm");
		if (strCookName != null)
		{
			lblCookName.text = LocalizationText.GetText(strCookName);
		}
	}
	#endregion

	#region Menu Panels
	/// <summary>
	/// Menu button: opens the GAME_MENU panel imenu and closes the one open; its own button
	/// closes it again.
	/// </summary>
	public void BtnMenuPressed(int imenu)
	{
		if (bLoading)
		{
			return;
		}
		bLoading = true;

		bool bopen = !imenu.Equals(iCurPanel);
		ClosePanel();
		if (bopen)
		{
			OpenPanel(imenu);
		}
		CheckTuto();

		bLoading = false;
	}

	public void BtnSideMenuPressed()
	{
		if (bLoading)
		{
			return;
		}
		goSideMenu.SetActive(!goSideMenu.activeSelf);
		CheckTuto();
	}

	/// <summary>
	/// Closes the open panel and the side menu (also after the settings are saved).
	/// </summary>
	public void BtnMenuClosePressed()
	{
		if (bLoading)
		{
			return;
		}
		bLoading = true;
		ClosePanel();
		goSideMenu.SetActive(false);
		CheckTuto();
		bLoading = false;
	}

	/// <summary>
	/// Lists go back to their top when reopened after another menu was used.
	/// </summary>
	protected void OpenPanel(int ipanel)
	{
		iCurPanel = ipanel;
		goSideMenu.SetActive(false);
		arGoPanel[ipanel].SetActive(true);

		switch ((GAME_MENU)ipanel)
		{
		case GAME_MENU.UPGRADE_TOOL:
			cmpCharMgr.CheckMoveToFirst();
			break;
		case GAME_MENU.MANAGEMENT:
			cmpManageMgr.CheckMoveToFirst();
			break;
		case GAME_MENU.COSTUME:
			cmpCustomMgr.OpenModule();
			break;
		case GAME_MENU.KITCHEN:
			cmpKitchenMgr.OpenKitchen();
			cmpKitchenMgr.CheckMoveToFirst();
			break;
		case GAME_MENU.CERTIFICATE:
			cmpCertMgr.CheckMoveToFirst();
			cmpCertMgr.CheckedNewPasv();
			break;
		default:
			break;
		}
	}

	protected void ClosePanel()
	{
		if (iCurPanel < 0)
		{
			return;
		}
		arGoPanel[iCurPanel].SetActive(false);

		switch ((GAME_MENU)iCurPanel)
		{
		case GAME_MENU.UPGRADE_TOOL:
			cmpCharMgr.SetMoveToFirst();
			break;
		case GAME_MENU.MANAGEMENT:
			cmpManageMgr.SetMoveToFirst();
			break;
		case GAME_MENU.COSTUME:
			cmpCustomMgr.CloseModule();
			// Leaving before the intro's item is worn puts the main tutorial back (TutoMgr.ShowTutoCostume).
			iCurPanel = -1;
			cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Costume);
			break;
		case GAME_MENU.KITCHEN:
			// Backing out puts the previewed tool back before the kitchen closes.
			if (bSubMenuOn)
			{
				cmpKitchenMgr.BtnBackPressed();
			}
			cmpKitchenMgr.CloseKitchen();
			cmpKitchenMgr.SetMoveToFirst();
			break;
		case GAME_MENU.CERTIFICATE:
			cmpCertMgr.SetMoveToFirst();
			break;
		case GAME_MENU.CARD:
			cmpCardMgr.ResetNewCard();
			break;
		default:
			break;
		}
		iCurPanel = -1;
	}

	/// <summary>
	/// TutoMgr re-evaluates only the step it is on, so every step is offered, from the last down,
	/// so that a step reached during this pass is not evaluated twice.
	/// </summary>
	protected void CheckTuto()
	{
		for (int i = TutoMgr.TUTO_Prs; i >= TutoMgr.TUTO_Start; i--)
		{
			cmpTutoMgr.SetTutoSubStep(i, false);
		}
	}
	#endregion

	#region Popups
	protected void OpenPopup(ePopup epopup)
	{
		arGoPopup[(int)epopup].SetActive(true);
	}

	protected void ClosePopup(ePopup epopup)
	{
		arGoPopup[(int)epopup].SetActive(false);
	}

	/// <summary>
	/// Close button of the popups that hand nothing on (ipopup is an ePopup).
	/// </summary>
	public void BtnPopupClosePressed(int ipopup)
	{
		ClosePopup((ePopup)ipopup);
	}

	public void OpenPanelMessage(string strmsg)
	{
		lblMessage.text = strmsg;
		OpenPopup(ePopup.Message);
	}

	public void OpenPanelNoPrestige()
	{
		OpenPanelMessage(LocalizationText.GetText("msg_noprestige"));
	}

	/// <summary>
	/// The parts tab needs the player's own look; a complete costume has to be taken off first.
	/// </summary>
	public void OpenPanelUnequip()
	{
		OpenPanelMessage(LocalizationText.GetText("custom_unequip"));
	}

	/// <summary>
	/// Not enough diamonds: the popup offers the shop.
	/// </summary>
	public void OpenDiaBuyPanel()
	{
		OpenPopup(ePopup.DiaBuy);
	}

	public void BtnDiaBuyPressed()
	{
		if (bLoading)
		{
			return;
		}
		ClosePopup(ePopup.DiaBuy);
		if (iCurPanel != (int)GAME_MENU.SHOP)
		{
			BtnMenuPressed((int)GAME_MENU.SHOP);
		}
	}

	/// <summary>
	/// Buying a tool that sits on the counter while no counter is owned.
	/// </summary>
	public void OpenPanelToolConfirm()
	{
		OpenPopup(ePopup.ToolConfirm);
	}

	public void BtnToolConfirmPressed()
	{
		ClosePopup(ePopup.ToolConfirm);
		cmpKitchenMgr.BuyToolProcess();
	}

	/// <summary>
	/// Purchase done in the GAME_MENU panel imenu (costume or kitchen); the popup offers to use it.
	/// </summary>
	public void OpenPanelCBuy(int imenu)
	{
		iCBuyMenu = imenu;
		OpenPopup(ePopup.CBuy);
	}

	public void BtnCBuyUsePressed()
	{
		ClosePopup(ePopup.CBuy);
		switch ((GAME_MENU)iCBuyMenu)
		{
		case GAME_MENU.COSTUME:
			cmpCustomMgr.BtnInUsePressed();
			break;
		case GAME_MENU.KITCHEN:
			cmpKitchenMgr.BtnInUsePressed();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only an owned card (IHave 2) shows its picture; ibgcolor picks the background.
	/// </summary>
	public void OpenPanelCardInfo(int itype, int ihave, int ibgcolor, string strpath, string strname, string strdesc, string strrewprs, string strcond, string[] ardesc)
	{
		spr2dCard.sprite2D = Resources.Load<Sprite>(strpath);
		goCardLock.SetActive(!ihave.Equals((int)TapChefDataFormat.eItemExits.HAVE));
		for (int i = 0; i < arGoCardBG.Length; i++)
		{
			arGoCardBG[i].SetActive(i == ibgcolor);
		}
		lblCardName.text = strname;
		lblCardDesc.text = strdesc;
		lblCardRewPrs.text = strrewprs;
		lblCardCond.text = strcond;
		for (int i = 0; i < arLblCardEfc.Length; i++)
		{
			arLblCardEfc[i].text = ardesc[i];
		}
		OpenPopup(ePopup.CardInfo);
	}

	public void OpenTimeBonusPanel(string strmoney)
	{
		lblTimeBonus.text = strmoney;
		OpenPopup(ePopup.TimeBonus);
	}

	public void OpenAttendPanel()
	{
		OpenPopup(ePopup.Attend);
	}

	/// <summary>
	/// The attendance popup closes once the day's diamonds are taken.
	/// </summary>
	public void BtnAttendGetPressed()
	{
		if (cmpAttendMgr.BtnGetAttendPressed())
		{
			ClosePopup(ePopup.Attend);
		}
	}

	public void OpenEventOpenPanel()
	{
		OpenPopup(ePopup.EventOpen);
	}

	public void BtnEventOpenGetPressed()
	{
		ClosePopup(ePopup.EventOpen);
		cmpCustomMgr.GetEventOpenGG();
	}
	#endregion

	#region Fairy
	/// <summary>
	/// Both fairies open this panel; the toaster fairy (FairyFakeMgr) tells whether its tap is the one.
	/// </summary>
	public void OpenPanelFairy(int irewtype)
	{
		iFairyReward = irewtype;
		bFairyFake = cmpFairyFakeMgr.IsTouched();
		lblFairyReward.text = GetFairyRewardText(false);
		lblFairyRewardAds.text = GetFairyRewardText(true);
		OpenPopup(ePopup.Fairy);
	}

	protected string GetFairyRewardText(bool bads)
	{
		return bFairyFake ? cmpFairyFakeMgr.GetRewardText() : cmpFairyMgr.GetRewardText(iFairyReward, bads);
	}

	/// <summary>
	/// Watch an ad for the larger reward; AdsMgr answers with OpenPanelFairyR(true), or with
	/// BtnFairyNoPressed when no ad was watched.
	/// </summary>
	public void BtnFairyAdsPressed()
	{
		cmpAdsMgr.ShowRewardAds(AdsMgr.AD_Admob, AdsMgr.ADS_TYPE_FAIRY, AdsMgr.ZN_FAIRY, iFairyReward);
	}

	/// <summary>
	/// Takes the plain reward.
	/// </summary>
	public void BtnFairyNoPressed()
	{
		OpenPanelFairyR(false);
	}

	/// <summary>
	/// Pays the fairy's reward once and shows it.
	/// </summary>
	public void OpenPanelFairyR(bool bads)
	{
		ClosePopup(ePopup.Fairy);
		if (iFairyReward < 0)
		{
			return;
		}
		lblFairyR.text = GetFairyRewardText(bads);
		if (bFairyFake)
		{
			cmpFairyFakeMgr.GetReward();
		}
		else
		{
			cmpFairyMgr.GetReward(iFairyReward, bads);
		}
		iFairyReward = -1;
		OpenPopup(ePopup.FairyR);
	}
	#endregion

	#region Drink
	/// <summary>
	/// Three bottles with hidden contents (DrinkMgr.I_… types); picking one reveals it.
	/// </summary>
	public void OpenPanelDrink(List<int> ieventlist)
	{
		iDrinkList = ieventlist;
		OpenPopup(ePopup.Drink);
	}

	public void BtnDrinkPressed(int islot)
	{
		ClosePopup(ePopup.Drink);
		cmpDrinkMgr.EventRewardOpen(iDrinkList[islot]);
	}

	/// <summary>
	/// The drink's free reward and the reward after an ad, from DrinkMgr.EventRewardOpen: boosts get
	/// the base value, time and boosted value (auto tap: taps, time and boosted time), gold gets
	/// both amounts as text.
	/// </summary>
	public void OpenPanelSurprise(int itype, int ivalue1, int ivalue2, int ivalue3, string str1, string str2)
	{
		iSurpriseType = itype;
		switch (itype)
		{
		case DrinkMgr.I_CABIL:
		case DrinkMgr.I_CRTRATE:
			lblSurprise.text = string.Format(LocalizationText.GetText(arStrSurprise[itype]), ivalue2, ivalue1);
			lblSurpriseAds.text = string.Format(LocalizationText.GetText(arStrSurprise[itype]), ivalue2, ivalue3);
			break;
		case DrinkMgr.I_AUTOTAP:
			lblSurprise.text = string.Format(LocalizationText.GetText(arStrSurprise[itype]), ivalue2, ivalue1);
			lblSurpriseAds.text = string.Format(LocalizationText.GetText(arStrSurprise[itype]), ivalue3, ivalue1);
			break;
		default:
			lblSurprise.text = str1;
			lblSurpriseAds.text = str2;
			break;
		}
		OpenPopup(ePopup.Surprise);
	}

	public void BtnSurpriseGetPressed()
	{
		ClosePopup(ePopup.Surprise);
		cmpDrinkMgr.GetEventReward(iSurpriseType, DrinkMgr.GET_NONE);
	}

	/// <summary>
	/// AdsMgr answers through DrinkMgr.EventRewardReopen, which opens the ad reward popup.
	/// </summary>
	public void BtnSurpriseAdsPressed()
	{
		ClosePopup(ePopup.Surprise);
		cmpAdsMgr.ShowRewardAds(AdsMgr.AD_Admob, AdsMgr.ADS_TYPE_SURPRISE, AdsMgr.ZN_SURPRISE, iSurpriseType);
	}

	/// <summary>
	/// Reward after an ad: ipanel is the AdsMgr.ADS_TYPE_… it came from, itype and iget go back
	/// to that manager. A price of 0 or more marks a money reward (strdesc is the amount).
	/// </summary>
	public void OpenPanelAdsRew(int ipanel, string strdesc, int iprice, int itype, int iget)
	{
		iAdsRewPanel = ipanel;
		iAdsRewType = itype;
		iAdsRewGet = iget;
		lblAdsRewDesc.text = strdesc;
		goAdsRewGold.SetActive(iprice >= 0);
		OpenPopup(ePopup.AdsRew);
	}

	public void BtnAdsRewPressed()
	{
		ClosePopup(ePopup.AdsRew);
		if (iAdsRewPanel == AdsMgr.ADS_TYPE_SURPRISE)
		{
			cmpDrinkMgr.GetEventReward(iAdsRewType, iAdsRewGet);
		}
		iAdsRewType = -1;
	}
	#endregion

	#region New Restaurant
	/// <summary>
	/// New restaurant button of the restaurant panel: the popup shows the prestige it gives, plain
	/// and with an ad.
	/// </summary>
	public void BtnNewResPressed()
	{
		lblNewResPrs.text = cmpPrestigeMgr.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevel).ToStringFormat();
		lblNewResPrsAds.text = cmpPrestigeMgr.GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevel, true).ToStringFormat();
		OpenPopup(ePopup.NewRes);
	}

	public void BtnNewResYesPressed()
	{
		NewResProcess(false);
	}

	public void BtnNewResAdsPressed()
	{
		cmpAdsMgr.ShowRewardAds(AdsMgr.AD_Admob, AdsMgr.ADS_TYPE_RES, AdsMgr.ZN_RES);
	}

	public void NewResAdsSuccess()
	{
		NewResProcess(true);
	}

	/// <summary>
	/// Opens the new restaurant (prestige, with the ad bonus if bads); PrestigeMgr.NewRestaurant
	/// also starts the run again.
	/// </summary>
	protected void NewResProcess(bool bads)
	{
		ClosePopup(ePopup.NewRes);
		cmpPrestigeMgr.NewRestaurant(bads);
		CheckTuto();
	}
	#endregion
}
