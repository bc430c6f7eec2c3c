/*
 * Runs the kitchen customisation screen. It builds a menu button per tool category and a grid of
 * item buttons per category, shows the saved choices in the scene, and lets the player preview,
 * buy and apply items. State is shared through iCurMenu and iCurItem (-1 when nothing is open) and
 * through the saved data in TCDataMgr. The bLoading flag blocks button handlers while one is
 * running and until Start has finished. Opening a category fills iCurMenu and iCurItem; leaving it
 * with BtnBackPressed reverts any preview and clears both back to -1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 주방 매니저.
/// </summary>
public class KitchenMgr : MonoBehaviour
{
	#region Constants
	// 최대 광고 레벨업 다이아 수
	protected const int		I_MAX_ADS_LEVELUP_DIA = 7;

	// 레벨당 어빌리티 상승률
	protected const float	F_LevelUp_CAbil = 1.38001f;

	// 레벨당 가격 상승률
	protected const float	F_LevelUp_Price = 1.49001f;
	#endregion
	#region Readonly and Static Field
	/// <summary>
	/// X offsets of the four columns in an item row; CreateItems puts item k of a row at index k,
	/// so a row never holds more than four items.
	/// </summary>
	protected readonly Vector3[] arV3_Pos
		= new Vector3[]
		{
			new Vector3(-256, 0, 0),
			new Vector3(-85, 0, 0),
			new Vector3(85, 0, 0),
			new Vector3(256, 0, 0),
		};
	
	/// <summary>
	/// Localisation keys indexed by category number; position i names menu i, and the same index is
	/// used for arCamPos, toolMenuList and arToolItemList.
	/// </summary>
	protected readonly string[] arSTR_ToolType
		= new string[]
		{
			"tool_sink",	// 싱크대
			"tool_gasburner",// 인덕션
			"tool_shelf",	// 선반
			"tool_deco",	// 장식품
			"tool_counter",	// 조리대
			"tool_cboard",	// 후기판
			"tool_spice",	// 양념통
			"tool_lamp",	// 조명
			"tool_wall",	// 벽지
			"tool_stuff",	// 살림도구
			"tool_elec",	// 전자제품
			"tool_ctable",	// 식탁
			"tool_gasrange",// 가스레인지
			"tool_floor",	// 바닥
			"tool_clock",	// 시계
			"tool_window",	// 창문
			"tool_rug",		// 러그
			"tool_ctools",	// 조리도구
		};

	// Menu별 카메라 위치
	protected readonly Global.eCamPos[] arCamPos = new Global.eCamPos[]
	{
		Global.eCamPos.Center,	// sink
		Global.eCamPos.Center,	// burner
		Global.eCamPos.Top,	// shelf
		Global.eCamPos.Center,	// deco
		Global.eCamPos.Center,	// counter
		Global.eCamPos.Center,	// cboard
		
		Global.eCamPos.Center,	// spice
		Global.eCamPos.Top,	// lamp
		Global.eCamPos.Top,	// wall
		Global.eCamPos.Bottom,	// stuff
		Global.eCamPos.Center,	// elec
		
		Global.eCamPos.Center,	// ctable
		Global.eCamPos.Center,	// range
		Global.eCamPos.Bottom,	// floor
		Global.eCamPos.Top,	// clock
		Global.eCamPos.Top,	// win
		
		Global.eCamPos.Bottom,	// rug
		Global.eCamPos.Center,		// ctools
	};
	#endregion


	#region Field
	/// <summary>
	/// 처리 중인가?
	/// </summary>
	protected bool bLoading = true;
	/// <summary>
	/// Set by SetMoveToFirst and used once by CheckMoveToFirst, which then clears it and resets the
	/// category scroll view.
	/// </summary>
	protected bool bMoveToFirst = false;

	// 선택한 Menu
	protected int iCurMenu = -1;

	// 선택한 Item
	protected int iCurItem = -1;


	// ----------- Inspector ----------- //
	// Tool - sound ------------------------------
	/// <summary>
	/// button, move Ui는 제외
	/// </summary>
	[Header("Tool Sound")]
	public AudioSource asCommon;
	/// <summary>
	/// Played whenever an item is bought or unlocked.
	/// </summary>
	public AudioSource asGetKitchen;


	// Tool - InGame ------------------------------
	[Header("Tool InGame")]
	/// <summary>
	/// 주방 도구 icon atlas
	/// </summary>
	public UIAtlas[] arAtlasToolIcon;

	/// <summary>
	/// 주방 도구 FSM Component list.
	/// </summary>
	public ToolFSM[] arCmpToolFSM;
	/// <summary>
	/// Draws the clock hands; used only by the two SetClockTimeImage overloads.
	/// </summary>
	public ClockFSM cmpClockFSM;

	/// <summary>
	/// Wall and floor objects are driven by saved colour indexes and by pattern indexes for
	/// categories 8 and 13, not by a ToolFSM.
	/// </summary>
	public WallFloorSetting toolFloor;
	public WallFloorSetting toolWallLeft;
	public WallFloorSetting toolWallRight;

	public SpriteRenderer sprendCity;

	public SpriteRenderer sprendCharKitRight;
	public SpriteRenderer sprendCharFood1;
	public SpriteRenderer sprendCharFood2;


	// Tool - UI ------------------------------
	// Top
	[Header("Tool UI")]
	public Transform	trfCameraKit;
	/// <summary>
	/// Hidden by CloseKitchen and shown by OpenKitchen; both also put trfCameraKit back at the
	/// centre position.
	/// </summary>
	public GameObject	goCameraKit;
	public GameObject	goSprInuse;
	public GameObject	goBtnUse;
	public GameObject	goBtnBuy;
	/// <summary>
	/// This button and goBtnGetDiaFake are toggled as a pair, so exactly one of them is visible
	/// after SetDiaBtn or BtnGetDiaPressed.
	/// </summary>
	public GameObject	goBtnGetDia;
	public GameObject	goBtnGetDiaFake;
	public UILabel		lblCategory;
	public UILabel		lblDesc;
	
	// Bottom
	public UILabel	lblBtnBuyDia;
	public UITable	tblBtnBuyDia;

	public UILabel	lblBtnGetDiaTime;

	public UITable	tblBtnGetDiaFake;


	// Tool item UI ------------------------------
	[Header("Tool Item UI")]
	public Color	clrPattern;

	/// <summary>
	/// Tool 좌측 메뉴 Prefab.
	/// </summary>
	public GameObject	prfToolMenu;
	public UITable		tblToolMenu;
	public GameObject	goPanelMenu;
	public GameObject	goPanelItem;

	/// <summary>
	/// 주방 도구 메뉴 뷰.
	/// </summary>
	public UIScrollView svToolMenu;

	/// <summary>
	/// One row prefab holds up to four item prefabs.
	/// </summary>
	public GameObject
		prfToolLine,
		prfToolItem;

	public UITable		tblTool;

	/// <summary>
	/// Taken from tblTool in Awake; rows of the open category are parented here and the other rows
	/// wait under trfToolInvisible.
	/// </summary>
	protected Transform	trfToolVisible;
	public Transform	trfToolInvisible;

	protected UIPanel	panelSvTool;
	public UIScrollView svTool;
	/// <summary>
	/// Panel position captured in Awake, restored whenever the item scroll view is reset so each
	/// category opens scrolled to the top.
	/// </summary>
	protected Vector3	v3ZeroPos;
	#endregion
	#region Collection
	protected List<ToolMenuItem>	toolMenuList;
	/// <summary>
	/// One list per category, indexed [category][item]; the item index matches the index into
	/// kitchenDataWList.
	/// </summary>
	protected List<ToolItem>[]		arToolItemList;
	/// <summary>
	/// Row transforms per category, moved between the visible table and the hidden holder.
	/// </summary>
	protected List<Transform>[]		arTrfToolLine;

	/// <summary>
	/// Category indexes waiting for a level-up or buy effect; ShowToolEfcs plays them and empties
	/// both lists.
	/// </summary>
	protected List<int>				iLevelUpList;
	protected List<int>				iBuyList;

	/// <summary>
	/// Per category, the item indexes still showing a "new" badge.
	/// </summary>
	protected List<List<int>>		newToolWList;
	#endregion

	#region ViewPort Setting Field
	/// <summary>
	/// 주방 줄 최대 갯수
	/// </summary>
	protected int		iMaxRowCount;

	/// <summary>
	/// 주방 도구 별 주방 줄 갯수
	/// </summary>
	protected List<int>	iRowCountList;
	#endregion

	#region Manager Component Field
	[Header("Manager Component")]
	/// <summary>
	/// DB manager Component.
	/// </summary>
	public ConnectDBMgr	cmpConnectDBMgr;
	public ShopMgr		cmpShopMgr;
	public AchieveMgr	cmpAchieveMgr;
	public TutoMgr		cmpTutoMgr;
	public UIGame		cmpUIGame;
	public CharacterFSM	cmpCharFSM;
	#endregion

	#region Language UI
	[Header("Language UI")]
	public UILabel	lblOwnEfcTitle;
	public UILabel	lblSprInuse;
	public UILabel	lblBtnUse;
	public UILabel	lblBtnGetDia;
	public UILabel	lblBtnGetDiaFake;
	public UITable	tblBtnGetDia;
	#endregion


	#region Public Method
	/// <summary>
	/// AWake this instance.
	/// 컴포넌트 등등.
	/// </summary>
	protected void Awake()
	{
		// Keeps every button handler returning early until Start sets this back to false.
		bLoading = true;

		// component
		panelSvTool = svTool.GetComponent<UIPanel>();
		v3ZeroPos = panelSvTool.transform.localPosition;
		trfToolVisible = tblTool.GetComponent<Transform>();

		toolMenuList = new List<ToolMenuItem>();
		// Sized by the number of categories in kitchenDataWList, with one empty list per category,
		// so CreateItems and Start can index by category.
		arToolItemList = new List<ToolItem>[TCDataMgr.Instance.kitchenDataWList.Count];
		arTrfToolLine = new List<Transform>[TCDataMgr.Instance.kitchenDataWList.Count];
		for(int i=0; i<TCDataMgr.Instance.kitchenDataWList.Count; i++)
		{
			arToolItemList[i] = new List<ToolItem>();
			arTrfToolLine[i] = new List<Transform>();
		}
		iLevelUpList = new List<int>();
		iBuyList = new List<int>();


		// Gives each scene tool its manager; null slots are allowed, and SetToolImage and
		// ShowToolEfcs skip them.
		for(int i=0; i<arCmpToolFSM.Length; i++)
		{
			if(arCmpToolFSM[i] != null)
			{
				arCmpToolFSM[i].cmpKitchenMgr = this;
			}
		}

		// Created only when still null, so any badges already recorded are kept.
		if(newToolWList == null)
		{
			newToolWList = new List<List<int>>();
			for(int i=0; i<TCDataMgr.Instance.kitchenDataWList.Count; i++)
			{
				newToolWList.Add(new List<int>());
			}
		}

		// Passing false refreshes only the fixed labels; the category buttons do not exist until
		// CreateItems runs in Start.
		ReloadLanguage(false);
	}

	void Start()
	{
		// Must run before the loop below, which indexes the item lists that CreateItems fills.
		CreateItems();

		toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
		toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
		toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);

		// For each saved selection, marks that item used and selected and draws it in the scene.
		for(int i=0; i<TCDataMgr.Instance.kitchenSelDataList.Count; i++)
		{
			arToolItemList[i][TCDataMgr.Instance.kitchenSelDataList[i].SELECTED].SetItemUsed(true);
			arToolItemList[i][TCDataMgr.Instance.kitchenSelDataList[i].SELECTED].SetItemSelected(true);
			SetToolImage(i, TCDataMgr.Instance.kitchenSelDataList[i].SELECTED);
		}

		goPanelMenu.SetActive(true);
		goPanelItem.SetActive(false);

		HideInfoUI();

		// Leaves the kitchen camera hidden until OpenKitchen is called.
		CloseKitchen();

		// Input is accepted from here on.
		bLoading = false;
	}
	#endregion
	#region Language Method
	public void ReloadLanguage(bool bdetail)
	{
		lblOwnEfcTitle.text = LocalizationText.GetText("all_ownefc");
		lblSprInuse.text = LocalizationText.GetText("all_inuse");
		lblBtnUse.text = LocalizationText.GetText("all_use");
		lblBtnGetDia.text = LocalizationText.GetText("all_rubyget");
		lblBtnGetDiaFake.text = LocalizationText.GetText("all_seeagain");
		tblBtnGetDia.repositionNow = true;
		tblBtnGetDiaFake.repositionNow = true;

		// Redraws the open item's description so its effect text uses the new language.
		if(iCurItem >= 0)
		{
			ShowToolInfo(iCurMenu, iCurItem);
		}

		if(!bdetail)
		{
			return;
		}

		// Only when bdetail is true; renames each category button from the key at the same index.
		for(int i=0; i<toolMenuList.Count; i++)
		{
			toolMenuList[i].ChangeLanguage();
			toolMenuList[i].SetName(LocalizationText.GetText(arSTR_ToolType[i]));
		}
	}
	#endregion


	/// <summary>
	/// 다이아 버튼 활성화 여부 결정.
	/// </summary>
	public void SetDiaBtn(bool bactive)
	{
		// True shows the claim button; false shows the countdown button instead.
		if(bactive)
		{
			goBtnGetDia.SetActive(true);
			goBtnGetDiaFake.SetActive(false);
		}
		else
		{
			goBtnGetDia.SetActive(false);
			goBtnGetDiaFake.SetActive(true);
		}
	}

	/// <summary>
	/// 다이아 버튼에 다음 광고 시간정보 입력.
	/// </summary>
	public void SetDiaTime(int imin, int isec)
	{
		// Two-digit fields, e.g. (5, 7) gives "05:07".
		lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		tblBtnGetDiaFake.repositionNow = true;
	}

	/// <summary>
	/// 다이아 얻기 버튼 클릭.
	/// </summary>
	public void BtnGetDiaPressed()
	{
		if(bLoading)
		{
			return;
		}
		// Claiming is only allowed once the shop's remaining time for ITEM_DIA is at most 1.
		if(cmpShopMgr.leftTimeList[ShopMgr.ITEM_DIA].LeftTime > 1)
		{
			return;
		}
		bLoading = true;

		// The countdown button shows 20:00 right away, before any timer update calls SetDiaTime.
		int imin = 20;
		int isec = 0;
		
		lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", imin, isec);
		tblBtnGetDiaFake.repositionNow = true;
		goBtnGetDia.SetActive(false);
		goBtnGetDiaFake.SetActive(true);

		// 다이아 증가 ㄱㄱ.
		cmpShopMgr.BtnBuyShopPressed(1, 0);

		bLoading = false;
	}

	/// <summary>
	/// 아이템 컴포넌트 생성.
	/// </summary>
	protected void CreateItems()
	{
		// Visible rows = view height divided by one button height, rounded down; e.g. a 500 high
		// view with 120 high buttons gives 4 rows (480 ≤ 500).
		float fheight = prfToolMenu.GetComponent<UISprite>().height;
		int ispace = 0;
		float fviewHeight = svTool.GetComponent<UIPanel>().GetViewSize().y;
		iMaxRowCount = (int)(fviewHeight / fheight);
		if((fheight * iMaxRowCount + ispace) > fviewHeight)
		{
			--iMaxRowCount;
		}

		iRowCountList = new List<int>();

		GameObject gotemp;
		GameObject gotempLine;
		GameObject gotempMenu;

		ToolMenuItem temp;

		int icount;

		for(int i=0; i<arToolItemList.Length; i++)
		{
			arToolItemList[i].Clear();
			icount = 0;

			gotempLine = null;
			// One menu button per category, in category order, so its position in toolMenuList
			// equals its category number.
			gotempMenu = GameObject.Instantiate(prfToolMenu);
			gotempMenu.transform.SetParent(tblToolMenu.transform);
			gotempMenu.transform.localScale = Vector3.one;
			gotempMenu.transform.localPosition = Vector3.zero;
			temp = gotempMenu.GetComponent<ToolMenuItem>();

			temp.cmpKitchenMgr = this;

			temp.ChangeLanguage();
			temp.SetName(LocalizationText.GetText(arSTR_ToolType[i]));
			temp.SetCurHave(TCDataMgr.Instance.iKitchenCountList[i], TCDataMgr.Instance.iKitchenAllList[i]);
			temp.SetItemInfo(i);
			temp.SetSound(asCommon);
			temp.SetBadge(false);

			// Only wall (8) and floor (13) get the colour button, with the icon tinted to the
			// saved colour.
			switch(i)
			{
			case 8:
				temp.SetColorAvail(true);
				temp.SetIconColor(Global.AR_CLR_WallRightBG[TCDataMgr.customizeData.WallColor]);
				break;
			case 13:
				temp.SetColorAvail(true);
				temp.SetIconColor(Global.AR_CLR_FloorBG[TCDataMgr.customizeData.FloorColor]);
				break;

			default:
				temp.SetColorAvail(false);
				break;
			}

			toolMenuList.Add(temp);

			for(int i2=0; i2<TCDataMgr.Instance.kitchenDataWList[i].Count; i2++)
			{
				// A new row starts every fourth item and waits under the hidden holder until its
				// category is opened.
				if(icount.Equals(0))
				{
					gotempLine = GameObject.Instantiate(prfToolLine);
					gotempLine.transform.SetParent(trfToolInvisible);
					gotempLine.transform.localScale = Vector3.one;
					gotempLine.transform.localPosition = Vector3.zero;
					arTrfToolLine[i].Add(gotempLine.GetComponent<Transform>());
				}

				gotemp = GameObject.Instantiate(prfToolItem);
				gotemp.transform.SetParent(gotempLine.transform);
				gotemp.transform.localScale = Vector3.one;
				// icount runs 0..3, picking the column offset, and wraps to 0 below.
				gotemp.transform.localPosition = arV3_Pos[icount];
				arToolItemList[i].Add(gotemp.GetComponent<ToolItem>());

				arToolItemList[i][i2].cmpKitchenMgr = this;

				arToolItemList[i][i2].SetItemInfo(TCDataMgr.Instance.kitchenDataWList[i][i2].TYPE,
				                                   TCDataMgr.Instance.kitchenDataWList[i][i2].NUM);
				arToolItemList[i][i2].SetIcon(TCDataMgr.Instance.kitchenDataWList[i][i2].TYPE,
				                              TCDataMgr.Instance.kitchenDataWList[i][i2].NUM);
				// Wall and floor item icons take clrPattern; every other icon stays white.
				if(GetColorChangable(i))
				{
					arToolItemList[i][i2].SetIconColor(clrPattern);
				}
				else
				{
					arToolItemList[i][i2].SetIconColor(Color.white);
				}
				arToolItemList[i][i2].SetItemUsed(false);
				arToolItemList[i][i2].SetItemSelected(false);
				// Available only when the saved data marks the item as HAVE.
				arToolItemList[i][i2].SetItemAvailable(TCDataMgr.Instance.kitchenDataWList[i][i2].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE));
				arToolItemList[i][i2].SetSound(asCommon);
				arToolItemList[i][i2].SetBadge(false);

				icount++;
				if(icount >= 4)
				{
					icount = 0;
				}
			}

			// Rows needed, rounded up: e.g. 9 items give (9+3)/4 = 3 rows.
			iRowCountList.Add((arToolItemList[i].Count+3)/4);
		}

		tblTool.repositionNow = true;
		tblToolMenu.repositionNow = true;
	}

	/// <summary>
	/// 주방 닫기.
	/// 아이템 선택 창을 닫거나 게임에 진입할 때 사용.
	/// </summary>
	public void CloseKitchen()
	{
		goCameraKit.SetActive(false);
		// CloseKitchen also clears the info panel; OpenKitchen only positions and shows the
		// camera.
		trfCameraKit.localPosition = Global.arV3CamPos[(int)Global.eCamPos.Center];
		HideInfoUI();
	}

	/// <summary>
	/// 주방 도구 설정창 On.
	/// </summary>
	public void OpenKitchen()
	{
		trfCameraKit.localPosition = Global.arV3CamPos[(int)Global.eCamPos.Center];
		goCameraKit.SetActive(true);
	}


	/// <summary>
	/// 도구 정보 UI 숨김.
	/// </summary>
	protected void HideInfoUI()
	{
		// "-" is the placeholder description, and all three action controls are hidden.
		lblDesc.text = "-";
		goSprInuse.SetActive(false);
		goBtnUse.SetActive(false);
		goBtnBuy.SetActive(false);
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
			svToolMenu.ResetPosition();
		}
	}

	/// <summary>
	/// 뒤로.
	/// </summary>
	public void BtnBackPressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		// Takes the highlight off the item that was open.
		if(iCurItem >= 0 && iCurMenu >= 0)
		{
			arToolItemList[iCurMenu][iCurItem].SetItemSelected(false);
		}

		// Sends this category's rows back to the hidden holder so the next category opens with
		// only its own rows.
		if(iCurMenu >= 0 && iCurMenu < arTrfToolLine.Length)
		{
			for(int i=0; i<arTrfToolLine[iCurMenu].Count; i++)
			{
				arTrfToolLine[iCurMenu][i].SetParent(trfToolInvisible);
			}
		}

		HideInfoUI();

		trfCameraKit.localPosition = Global.arV3CamPos[(int)Global.eCamPos.Center];

		// Must run while iCurMenu is still set: ResetNewTool clears this category's badges, and
		// CheckNewTool then hides the main kitchen badge if no category has new items left.
		// ResetPreviewTool runs after them because it sets iCurMenu and iCurItem to -1.
		ResetNewTool(iCurMenu);
		CheckNewTool();

		ResetPreviewTool();

		svTool.ResetPosition();

		panelSvTool.clipOffset = Vector2.zero;
		panelSvTool.transform.localPosition = v3ZeroPos;

		goPanelItem.SetActive(false);
		goPanelMenu.SetActive(true);

		cmpUIGame.SetSubMenuOn(false);
		cmpTutoMgr.SetTutoSubStep((int)enumTutoSub3.ENABLEKITCHEN, false);

		bLoading = false;
	}

	/// <summary>
	/// Tool 메뉴 버튼.
	/// </summary>
	public void BtnToolMenuPressed(int itype)
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		// 이전 Menu와 다를 때.
		if(!iCurMenu.Equals(itype))
		{
			iCurMenu = itype;
			for(int i=0; i<arTrfToolLine[iCurMenu].Count; i++)
				 {
					 arTrfToolLine[iCurMenu][i].SetParent(trfToolVisible);
				 }
			tblTool.repositionNow = true;
		}

		// Camera height comes from the category's entry in arCamPos.
		trfCameraKit.localPosition = Global.arV3CamPos[(int)arCamPos[iCurMenu]];
		lblCategory.text = LocalizationText.GetText(arSTR_ToolType[iCurMenu]);

		goPanelMenu.SetActive(false);
		goPanelItem.SetActive(true);

		svTool.ResetPosition();
		panelSvTool.clipOffset = Vector2.zero;
		panelSvTool.transform.localPosition = v3ZeroPos;
		// Scrolling is enabled only when the category needs more rows than fit; e.g. 3 rows with
		// room for 4 leaves it off.
		svTool.enabled = (iMaxRowCount < iRowCountList[iCurMenu]);

		cmpUIGame.SetSubMenuOn(true);
		
		// The open item starts as the saved selection, so the info panel shows "in use".
		iCurItem = TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED;
		arToolItemList[iCurMenu][iCurItem].SetItemSelected(true);

		ShowToolInfo(iCurMenu, iCurItem);

		cmpTutoMgr.SetTutoSubStep((int)enumTutoSub3.ENABLEKITCHEN, false);

		bLoading = false;
	}

	/// <summary>
	/// Tool 바닥/벽지 변경창의 버튼.
	/// </summary>
	public void BtnChangeColorPressed(int itype)
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		switch(itype)
		{
		case 8:
			// Steps to the next colour and wraps to 0 at the array length; e.g. with 5 colours, 4
			// becomes 5 and then 0.
			TCDataMgr.customizeData.WallColor++;
			if(TCDataMgr.customizeData.WallColor >= Global.AR_CLR_WallLeft.Length)
			{
				TCDataMgr.customizeData.WallColor = 0;
			}
			toolMenuList[itype].SetIconColor(Global.AR_CLR_WallRight[TCDataMgr.customizeData.WallColor]);
			toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
			toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);
			break;
		case 13:
			TCDataMgr.customizeData.FloorColor++;
			if(TCDataMgr.customizeData.FloorColor >= Global.AR_CLR_Floor.Length)
			{
				TCDataMgr.customizeData.FloorColor = 0;
			}
			toolMenuList[itype].SetIconColor(Global.AR_CLR_Floor[TCDataMgr.customizeData.FloorColor]);
			toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
			break;

		default:
			break;
		}

		bLoading = false;
	}

	/// <summary>
	/// 도구 선택 버튼.
	/// </summary>
	public void BtnSelectToolItem(int itype, int index)
	{
		if(bLoading)
		{
			return;
		}
		// Tapping the item that is already open does nothing.
		if(itype.Equals(iCurMenu) && index.Equals(iCurItem))
		{
			return;
		}
		bLoading = true;

		// The old highlight must go before PreviewTool moves iCurItem to the new index.
		if(iCurItem >= 0)
		{
			arToolItemList[iCurMenu][iCurItem].SetItemSelected(false);
		}

		PreviewTool(iCurMenu, index);

		// iCurItem now holds the tapped index, so this highlights the new item.
		arToolItemList[iCurMenu][iCurItem].SetItemSelected(true);

		ShowToolInfo(itype, index);

		if(iCurMenu.Equals(0))
		{
			cmpTutoMgr.SetTutoSubStep((int)enumTutoSub3.ENABLEKITCHEN, false);
		}

		bLoading = false;
	}

	/// <summary>
	/// 도구 구매창 나오게 시킴.
	/// </summary>
	public void BtnBuyToolPressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		// Not enough diamonds opens the diamond shop. A spice or appliance item (6, 10) with
		// iToolCounterCount at 0 or below opens a confirmation panel. Otherwise the purchase goes
		// through here.
		if(TCDataMgr.playData.GameDiamond < TCDataMgr.Instance.kitchenDataWList[iCurMenu][iCurItem].BuyPrice)
		{
			cmpUIGame.OpenDiaBuyPanel();
		}
		else if(GetOnCounter(iCurMenu) && TCDataMgr.Instance.iToolCounterCount <= 0)
		{
			cmpUIGame.OpenPanelToolConfirm();
		}
		else
		{
			BuyToolProcess();
		}

		bLoading = false;
	}

	/// <summary>
	/// 스토리 진행 중 도구 활성화 (팬케이크, 파스타)
	/// </summary>
	public void OpenTool()
	{
		// Below cook level 15 nothing happens; at 15 or higher, item 1 of category 0 is unlocked.
		if(TCDataMgr.playData.CookLevel < 15)
		{
			return;
		}

		OpenTool(0,1);
	}

	/// <summary>
	/// 도구 개방
	/// </summary>
	/// <param name="itype">Itype.</param>
	/// <param name="index">Index.</param>
	protected void OpenTool(int itype, int index)
	{
		// Items already owned return here, so repeated calls do nothing.
		if(TCDataMgr.Instance.kitchenDataWList[itype][index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
		{
			return;
		}

		TCDataMgr.Instance.GetKitchenItem(itype, index);
		asGetKitchen.Play();
		// Refreshes the info panel only when this item is the one open.
		if(iCurMenu == itype && iCurItem == index)
		{
			ShowToolInfo(itype, index);
		}
		arToolItemList[itype][index].SetItemAvailable(true);

		toolMenuList[itype].SetCurHave(TCDataMgr.Instance.iKitchenCountList[itype], TCDataMgr.Instance.iKitchenAllList[itype]);
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Kitchen);

		// Unlocking a counter item (category 4) raises iToolCounterCount.
		if(itype.Equals(4))
		{
			TCDataMgr.Instance.iToolCounterCount++;
		}

		// Records the item as new and shows badges on the item, its category and the main kitchen
		// menu; ResetNewTool clears them later.
		newToolWList[itype].Add(index);
		arToolItemList[itype][index].SetBadge(true);
		toolMenuList[itype].SetBadge(true);
		cmpUIGame.SetMenuBadge((int)GAME_MENU.KITCHEN, true);

		cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_newitem"), LocalizationText.GetText(arSTR_ToolType[itype])));
	}

	/// <summary>
	/// 도구 구매 확인.
	/// </summary>
	public void BuyToolProcess()
	{
		// Sets bLoading itself, so it also blocks input when called directly instead of through
		// BtnBuyToolPressed.
		bLoading = true;

		// The price is taken off first and the shown balance refreshed before the item is granted.
		GameMoneyMgr.Instance.SubDiamond(TCDataMgr.Instance.kitchenDataWList[iCurMenu][iCurItem].BuyPrice);
		cmpUIGame.SetGameDiamond();

		TCDataMgr.Instance.GetKitchenItem(iCurMenu, iCurItem);
		asGetKitchen.Play();
		// Redraws the buttons from the item's current ownership state.
		ShowToolInfo(iCurMenu, iCurItem);
		arToolItemList[iCurMenu][iCurItem].SetItemAvailable(true);

		toolMenuList[iCurMenu].SetCurHave(TCDataMgr.Instance.iKitchenCountList[iCurMenu], TCDataMgr.Instance.iKitchenAllList[iCurMenu]);
		cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Kitchen);

		// Buying a counter item raises iToolCounterCount, the same as OpenTool does.
		if(iCurMenu.Equals(4))
		{
			TCDataMgr.Instance.iToolCounterCount++;
		}

		cmpUIGame.OpenPanelCBuy((int)GAME_MENU.KITCHEN);
		bLoading = false;
	}

	protected void PreviewTool(int imenu, int iitem)
	{
		// 이전 Menu와 다를 때.
		if(imenu != iCurMenu || iitem == iCurItem)
		{
			iCurItem = iitem;
			return;
		}
		
		// Spice (6) and appliance (10) items are not drawn while the saved counter is item 0.
		if(GetOnCounter(iCurMenu))
		{
			if(TCDataMgr.Instance.kitchenSelDataList[4].SELECTED.Equals(0))
			{
				iCurItem = iitem;
				return;
			}
		}

		// Previewing counter item 0 resets spice and appliance to image 0 when they are set.
		// Moving from counter 0 to another counter item first brings back their saved images.
		if(iCurMenu.Equals(4))
		{
			if(iitem.Equals(0))
			{
				if(!TCDataMgr.Instance.kitchenSelDataList[10].SELECTED.Equals(0))
				{
					SetToolImage(10, 0);
				}
				if(!TCDataMgr.Instance.kitchenSelDataList[6].SELECTED.Equals(0))
				{
					SetToolImage(6, 0);
				}

				SetToolImage(iCurMenu, iitem);
			}
			else
			{
				if(iCurItem.Equals(0))
				{
					if(!TCDataMgr.Instance.kitchenSelDataList[10].SELECTED.Equals(0))
					{
						SetToolImage(10, TCDataMgr.Instance.kitchenSelDataList[10].SELECTED);
					}
					if(!TCDataMgr.Instance.kitchenSelDataList[6].SELECTED.Equals(0))
					{
						SetToolImage(6, TCDataMgr.Instance.kitchenSelDataList[6].SELECTED);
					}
				}

				SetToolImage(iCurMenu, iitem);
			}
		}
		else
		{
			SetToolImage(iCurMenu, iitem);

			// The clock uses the previewed index for its hands; this runs after SetToolImage,
			// which drew them with the saved index.
			if(iCurMenu == 14)
			{
				SetClockTimeImage(iitem);
			}
		}

		iCurItem = iitem;
	}

	/// <summary>
	/// 미리보기 도구를 현재 설치 도구로 바꿈(되돌림).
	/// </summary>
	protected void ResetPreviewTool()
	{
		// Nothing to undo when no item is open or the preview matches the saved choice. Every exit
		// leaves iCurMenu and iCurItem at -1.
		if(iCurMenu < 0 || iCurItem < 0 || TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED.Equals(iCurItem))
		{
			iCurItem = -1;
			iCurMenu = -1;
			return;
		}

		// Spice and appliance previews were not drawn while the saved counter is 0, so there is
		// nothing to restore.
		if(GetOnCounter(iCurMenu))
		{
			if(TCDataMgr.Instance.kitchenSelDataList[4].SELECTED.Equals(0))
			{
				iCurItem = -1;
				iCurMenu = -1;
				return;
			}
		}

		// Counter category: if the saved counter is 0, only the counter image is redrawn.
		// Otherwise, if item 0 was being previewed, the hidden spice and appliance images come
		// back before the saved counter is redrawn.
		if(iCurMenu.Equals(4))
		{
			if(TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED.Equals(0))
			{
				SetToolImage(4, 0);
			}
			else
			{
				if(iCurItem.Equals(0))
				{
					if(!TCDataMgr.Instance.kitchenSelDataList[10].SELECTED.Equals(0))
					{
						SetToolImage(10, TCDataMgr.Instance.kitchenSelDataList[10].SELECTED);
					}
					if(!TCDataMgr.Instance.kitchenSelDataList[6].SELECTED.Equals(0))
					{
						SetToolImage(6, TCDataMgr.Instance.kitchenSelDataList[6].SELECTED);
					}
				}

				SetToolImage(iCurMenu, TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED);
			}
		}
		else
		{
			SetToolImage(iCurMenu, TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED);

			if(iCurMenu == 14)
			{
				SetClockTimeImage();
			}
		}

		iCurItem = -1;
		iCurMenu = -1;
	}

	/// <summary>
	/// 현재 도구에서 사용 버튼 클릭.
	/// </summary>
	public void BtnInUsePressed()
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		// Spice and appliance items cannot be applied while the saved counter is 0; a message is
		// shown and input is unlocked again.
		if(GetOnCounter(iCurMenu))
		{
			if(TCDataMgr.Instance.kitchenSelDataList[4].SELECTED.Equals(0))
			{
				cmpUIGame.OpenPanelMessage(LocalizationText.GetText("tool_needcounter"));
				bLoading = false;
				return;
			}
		}

		// Choosing counter item 0 also sets spice (6) and appliance (10) to 0. Each category's old
		// item is unmarked, the new value is stored and marked used, and the change is written to
		// the DB.
		if(iCurMenu.Equals(4) && iCurItem.Equals(0))
		{
			arToolItemList[10][TCDataMgr.Instance.kitchenSelDataList[10].SELECTED].SetItemUsed(false);
			arToolItemList[6][TCDataMgr.Instance.kitchenSelDataList[6].SELECTED].SetItemUsed(false);
			arToolItemList[4][TCDataMgr.Instance.kitchenSelDataList[4].SELECTED].SetItemUsed(false);

			TCDataMgr.Instance.kitchenSelDataList[10].SELECTED = 0;
			TCDataMgr.Instance.kitchenSelDataList[6].SELECTED = 0;
			TCDataMgr.Instance.kitchenSelDataList[4].SELECTED = 0;

			arToolItemList[10][TCDataMgr.Instance.kitchenSelDataList[10].SELECTED].SetItemUsed(true);
			arToolItemList[6][TCDataMgr.Instance.kitchenSelDataList[6].SELECTED].SetItemUsed(true);
			arToolItemList[4][TCDataMgr.Instance.kitchenSelDataList[4].SELECTED].SetItemUsed(true);

			cmpConnectDBMgr.UpdateKitchenSelectData(10, 0);
			cmpConnectDBMgr.UpdateKitchenSelectData(6, 0);
			cmpConnectDBMgr.UpdateKitchenSelectData(4, 0);

			goBtnUse.SetActive(false);
			goSprInuse.SetActive(true);

			cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_nouse"), LocalizationText.GetText(arSTR_ToolType[iCurMenu])));
		}
		else
		{
			// Unmark the old item, store the new index, then mark it, so only one item per
			// category shows as used.
			arToolItemList[iCurMenu][TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED].SetItemUsed(false);
			
			TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED = iCurItem;
			
			arToolItemList[iCurMenu][TCDataMgr.Instance.kitchenSelDataList[iCurMenu].SELECTED].SetItemUsed(true);
			
			cmpConnectDBMgr.UpdateKitchenSelectData(iCurMenu, iCurItem);
			
			goBtnUse.SetActive(false);
			goSprInuse.SetActive(true);

			// Item 0 counts as applied for table, floor, window, cboard and wall and gets the
			// "use" toast; other categories get "nouse".
			if(iCurItem.Equals(0))
			{
				switch(iCurMenu)
				{
				case 11:	// 식탁
				case 13:	// 바닥
				case 15:	// 창문
				case 5:		// 후기판
				case 8:		// 벽
					cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_use"), LocalizationText.GetText(arSTR_ToolType[iCurMenu])));
					break;

				default:
					cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_nouse"), LocalizationText.GetText(arSTR_ToolType[iCurMenu])));
					break;
				}
			}
			else
			{
				cmpUIGame.OpenToastMsg(string.Format(LocalizationText.GetText("msg_use"), LocalizationText.GetText(arSTR_ToolType[iCurMenu])));
				cmpTutoMgr.SetTutoSubStep((int)enumTutoSub3.ENABLEKITCHEN, false);
			}
		}

		bLoading = false;
	}

	/// <summary>
	/// 도구 정보 보여줌.
	/// </summary>
	protected void ShowToolInfo(int itype, int index)
	{
		// A negative index means nothing is open.
		if(index < 0)
		{
			return;
		}

		if(TCDataMgr.Instance.kitchenDataWList[itype][index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
		{
			goBtnBuy.SetActive(false);
			// The Use button shows only for an owned item that is not the saved choice; the "in
			// use" sprite shows in the opposite case.
			goBtnUse.SetActive(!index.Equals(TCDataMgr.Instance.kitchenSelDataList[itype].SELECTED));
			goSprInuse.SetActive(!goBtnUse.activeSelf);
		}
		else
		{
			goBtnBuy.SetActive(true);
			goBtnUse.SetActive(false);
			goSprInuse.SetActive(false);

			// Thousands separators, e.g. 12000 becomes "12,000".
			lblBtnBuyDia.text = string.Format("{0:#,0}", TCDataMgr.Instance.kitchenDataWList[itype][index].BuyPrice);
			tblBtnBuyDia.repositionNow = true;
		}

		string strEfc = StringCombineMgr.Instance.GetEfcText(TCDataMgr.Instance.kitchenDataWList[itype][index].EfcType,
		                                                     TCDataMgr.Instance.kitchenDataWList[itype][index].SubType,
		                                                     TCDataMgr.Instance.kitchenDataWList[itype][index].EfcValue);

		// When no effect text is returned, "-" is shown.
		if(strEfc == null)
		{
			strEfc = "-";
		}

		lblDesc.text = strEfc;
	}

	/// <summary>
	/// 구매/레벨업한 도구들의 효과 보이게.
	/// </summary>
	public void ShowToolEfcs()
	{
		// Plays the queued effects on scene tools that exist, then empties both lists so each
		// effect plays once.
		for(int i=0; i<iLevelUpList.Count; i++)
		{
			if(arCmpToolFSM[iLevelUpList[i]] != null)
			{
				arCmpToolFSM[iLevelUpList[i]].ShowLevelUpEfc();
			}
		}
		for(int i=0; i<iBuyList.Count; i++)
		{
			if(arCmpToolFSM[iBuyList[i]] != null)
			{
				arCmpToolFSM[iBuyList[i]].ShowBuyEfc();
			}
		}

		iLevelUpList.Clear();
		iBuyList.Clear();
	}

	/// <summary>
	/// 새로운 주방 도구의 메뉴에서 탭하면 new 표시 (N 모양 배지)를 지움.
	/// </summary>
	protected void ResetNewTool(int imenu)
	{
		// Ignores -1 and out-of-range categories. Otherwise it clears the badges on this
		// category's new items and on its menu button.
		if(imenu < 0 || imenu >= newToolWList.Count)
		{
			return;
		}

		if(newToolWList[imenu].Count > 0)
		{
			for(int i=0; i<newToolWList[imenu].Count; i++)
			{
				arToolItemList[imenu][newToolWList[imenu][i]].SetBadge(false);
			}
			newToolWList[imenu].Clear();
		}

		toolMenuList[imenu].SetBadge(false);
	}

	/// <summary>
	/// 새 도구가 남아있지 않으면 메뉴 바 주방 new 표시 지움.
	/// </summary>
	public void CheckNewTool()
	{
		// Does nothing when no category is open. Otherwise it hides the main kitchen badge only
		// when every category's new-item list is empty.
		if(iCurMenu < 0 || iCurMenu >= newToolWList.Count)
		{
			return;
		}

		for(int i=0; i<newToolWList.Count; i++)
		{
			if(newToolWList[i].Count > 0)
			{
				return;
			}
		}

		cmpUIGame.SetMenuBadge((int)GAME_MENU.KITCHEN, false);
	}

	/// <summary>
	/// 배경 이미지 다시 로드.
	/// </summary>
	public void ReInitItemsSprite()
	{
		// Reapplies the saved floor and wall colours.
		toolFloor.ChangeColor(TCDataMgr.customizeData.FloorColor);
		toolWallLeft.ChangeColor(TCDataMgr.customizeData.WallColor);
		toolWallRight.ChangeColor(TCDataMgr.customizeData.WallColor);
	}

	protected void SetToolImage(int itype, int index)
	{
		// 인덱스가 없으면 무시
		if(itype >= arCmpToolFSM.Length)
		{
			return;
		}

		// Wall patterns go to both wall sides and floor patterns to the floor; all other
		// categories use their ToolFSM, skipped when that slot is null.
		if(itype.Equals(8))
		{
			toolWallLeft.SetPattern(index);
			toolWallRight.SetPattern(index);
		}
		else if(itype.Equals(13))
		{
			toolFloor.SetPattern(index);
		}
		else
		{
			if(arCmpToolFSM[itype] == null)
			{
				return;
			}
			arCmpToolFSM[itype].SetToolImage(itype, index, TCDataMgr.Instance.kitchenDataWList[itype][index].BAnim);

			// The clock's hands are redrawn from the saved selection, not from index.
			if(itype == 14)
			{
				SetClockTimeImage();
			}
		}
	}


	/// <summary>
	/// 창밖의 도시사진 바꿈.
	/// </summary>
	public void SetCityImage(string strpath)
	{
		// Builds the resource path and loads the sprite; Resources.Load returns null when nothing
		// is found at that path.
		strpath = StringCombineMgr.Instance.CombineCityPath(strpath);
		sprendCity.sprite = Resources.Load<Sprite>(strpath);
	}

	public void SetClockTimeImage()
	{
		// Draws the current time using the saved clock item.
		cmpClockFSM.SetTimeImage(System.DateTime.Now, TCDataMgr.Instance.kitchenSelDataList[14].SELECTED);
	}

	public void SetClockTimeImage(int index)
	{
		// Draws the current time using a given clock item, for previews.
		cmpClockFSM.SetTimeImage(System.DateTime.Now, index);
	}


	/// <summary>
	/// 도구 index에 바닥/벽지 색변경이 있는지 판단.
	/// </summary>
	protected bool GetColorChangable(int index)
	{
		// True only for wall (8) and floor (13).
		switch(index)
		{
		case 8:
		case 13:
			return true;
		}

		return false;
	}

	/// <summary>
	/// 조리대 위에 올려있는 도구인지 체크.
	/// </summary>
	protected bool GetOnCounter(int index)
	{
		// True only for appliance (10) and spice (6), which need a counter other than item 0.
		switch(index)
		{
		case 10:
		case 6:
			return true;
		}

		return false;
	}

	/// <summary>
	/// ToolPanel 메뉴가 떠있는 상태인지 체크해주는 함수.
	/// </summary>
	public bool IsToolMenuOn()
	{
		// True while the category list is showing rather than an item grid.
		return goPanelMenu.activeSelf;
	}

	public int GetCurMenu()
	{
		// -1 when no category is open.
		return iCurMenu;
	}
	public int GetCurItem()
	{
		// -1 when no item is open.
		return iCurItem;
	}

}
