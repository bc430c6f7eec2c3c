using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardMgr : MonoBehaviour
{
	/********************
	 * define
	 * ******************/
	public const int Index_Achieve = 0;
	public const int Index_Food = 1;
	public const int Index_City = 2;

	/// <summary>
	/// Indexes of the cards that count staff levels (manager level) and staff income.
	/// </summary>
	public static class CardType {
		public const int C_TIP = 8;
		public const int C_LEVEL = 20;
	}

	/********************
	 * Card Sound
	 * ******************/
	[Header("Card Sound")]
	public AudioSource asCommon;
	public AudioSource asNewCard;

	/********************
	 * variable
	 * ******************/
	protected bool bLoading = true;	//loading
	protected int iCurTab = -1;		//current tab

	//->Card Tab State Item
	protected int iCurPageFood;						//section
	protected List<int> newCardList;					//achieve new card
	/// <summary>
	/// One list per food stage, holding positions within that stage's card list.
	/// </summary>
	protected List<List<int>> newCardFoodWList;		//food new card
	//<-Card Tab State Item
	readonly protected int iCreateEfc = 8;	//max effect count

	/********************
	* Card UI
	* ******************/
	[Header("Card UI")]
	//prf
	public GameObject prfCardItem;
	
	//node
	public Transform trfCard;			//card item parent
	protected UIGrid gridCard;			//card item grid
	protected List<CardItem> cardItemList;		//card item list
	public Transform trfCardFoodTemp;	//card item food temp parent
	public Transform[] arTrfCardFood;	//card item food parent
	protected UIGrid[] arGridCardFood;	//card item food grid
	//->Card Tab State Item
	protected List<List<CardItem>> cardItemFoodWList;	//card item food list
	//<-Card Tab State Item
	
	public UILabel lblCardMenu;		//card menu label
	public UILabel lblCardHave;		//card have label
	public UIScrollView[] arSvCard;	//card list view
	public UISprite[] arUi2dScroll;	//card list bg height
	public UIToggle[] arTglTab;			//tab toggle
	public Transform[] arTrfTab;		//tab pos [0]Achieve [1]Food [2]City
	public GameObject[] arTabBadge;	//tab new badge
	
	public GameObject goBtnLeft;		//btn left show
	public GameObject goBtnRight;		//btn right show
	
	//atlas
	public UIAtlas atlasCard;
	public static readonly string[] AR_STR_ICON = new string[] {
		"cardchef",		//[0]chef
		"cardmanage",		//[1]arr
		"cardresearch",		//[2]research
		string.Empty,		//[3]-
		"cardprestige",		//[4]advert
		string.Empty,		//[5]-
		string.Empty,		//[6]-
		"cardskill",		//[7]skill
		string.Empty,		//[8]-
		"cardmission"		//[9]mission
	};
	public UIAtlas[] arAtlasCardFood;	//food atlas
	
	/********************
	* Get Card Effect
	* ******************/
	[Header("Get Card Effect")]
	//prf
	public GameObject prfGetCardEfc;
	
	//node
	public Transform trfWarpperEfc;
	protected GetCardEfc[] arGetCardEfc;
	public GetCardTextEfc getCardTextEfc;
	
	/// <summary>
	/// Each entry is {type, index, step}, as passed to ShowCardEffect.
	/// </summary>
	protected List<int[]> iNewCardList;		//show delay card pos + step

	/********************
	* Manager Component
	* ******************/
	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;	//DB Mgr
	public ResMgr cmpResMgr;				//Res Mgr
	public AchieveMgr cmpAchieveMgr;		//Achieve Mgr
	public UIGame cmpUIGame;				//UI Game
	/********************
	* function
	* ******************/
	void Awake()
	{
		bLoading = true;
		
		//->Card Tab State Item
		cardItemList = new List<CardItem>();
		// GetCard and GetCardFood create these lists when they are null, so cards recorded before
		// Awake are kept and badged later in CreateItems and CreateItemsFood.
		if (newCardList == null)
		{
			newCardList = new List<int>();
		}
		gridCard = trfCard.GetComponent<UIGrid>();

		cardItemFoodWList = new List<List<CardItem>>();
		arGridCardFood = new UIGrid[arTrfCardFood.Length];
		// arTrfCardFood must have at least one parent per food stage in cardFoodDataWList, or the
		// loop indexes past its end.
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
		{
			cardItemFoodWList.Add(new List<CardItem>());
			arGridCardFood[i] = arTrfCardFood[i].GetComponent<UIGrid>();
		}
		
		if (newCardFoodWList == null)
		{
			newCardFoodWList = new List<List<int>>();
			for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
			{
				newCardFoodWList.Add(new List<int>());
			}
		}
		//<-Card Tab State Item
	}

	void Start()
	{
		ReloadLanguage(false);
		CreateItems();
		CreateItemsFood();
		
		// iCurTab is still -1 here, so the leave-tab branch and its ResetNewCard are skipped and
		// badges from earlier cards stay visible.
		BtnSelectTabItem(Index_Achieve);
		goBtnLeft.SetActive(false);
		goBtnRight.SetActive(false);
		
		for (int i = 0; i < arTrfCardFood.Length; i++)
		{
			arGridCardFood[i].gameObject.SetActive(false);
		}arGridCardFood[iCurPageFood].gameObject.SetActive(true);
		
		CreateEffect();
		
		// bLoading stays true from Awake until here, so the page and card buttons ignore input
		// while the lists are built.
		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		//->Card Tab State Item
		switch (iCurTab)
		{
		case Index_Achieve:
			lblCardMenu.text = LocalizationText.GetText("card_menuach");
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
			break;
		case Index_Food:
			lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
				Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
			break;
		default:
			break;
		}
		//<-Card Tab State Item
		
		if (!bdetail)
		{
			return;
		}
	}
	
	//card item 생성
	protected void CreateItems()
	{	
		//생성목록 clear
		cardItemList.Clear();
		
		//->Card Tab State Item
		//데이터 수만큼 생성
		for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardDataList.Count; i++)
		{
			//item prefab 생성
			GameObject goItem = Instantiate(prfCardItem);
			goItem.transform.SetParent(trfCard);

			goItem.transform.localScale = Vector3.one;
			goItem.transform.localPosition = Vector3.zero;
			
			//item 목록에 추가
			cardItemList.Add(goItem.GetComponent<CardItem>());

			//변수 초기화
			cardItemList[i].cmpCardMgr = this;

			cardItemList[i].itype = Index_Achieve;
			cardItemList[i].index = Singleton<TCDataMgr>.Instance.cardDataList[i].ID;
			cardItemList[i].istep = 0;
			cardItemList[i].SetImg(Singleton<TCDataMgr>.Instance.cardDataList[i].Path,
				Index_Achieve, 0);
			cardItemList[i].SetItemHave(Singleton<TCDataMgr>.Instance.cardDataList[i].IHave);
			cardItemList[i].SetBadge(false);
			cardItemList[i].SetSound(asCommon);
		}
		
		// newCardList holds positions in cardItemList (the order of cardDataList), not card IDs.
		for (int i = 0; i < newCardList.Count; i++)
		{
			cardItemList[newCardList[i]].SetItemHave(CardItem.Index_New);
			cardItemList[newCardList[i]].SetBadge(true);
		}
		//<-Card Tab State Item
		
		//card list height
		//grid height
		float fsize_grid = gridCard.cellHeight;
		
		//scroll view
		int ititlesize = 24;
		float ftotalheight = arSvCard[Index_Achieve].GetComponent<UIPanel>().GetViewSize().y;
		
		//visible line : firstitem - ititlesize < (line * height) + ititlesize <= ftotalheight
		int imaxvisibleline = (int)(ftotalheight / fsize_grid);
		if (((fsize_grid * imaxvisibleline) + ititlesize) > ftotalheight)
			imaxvisibleline--;
		
		//line concept (grid max per line)
		int itotalline = (trfCard.childCount + gridCard.maxPerLine - 1) / gridCard.maxPerLine;
		
		//height
		arUi2dScroll[Index_Achieve].height = (int)(itotalline * fsize_grid) + ititlesize;
		
		//grid
		gridCard.repositionNow = true;

		//scroll
		arSvCard[Index_Achieve].ResetPosition();
		//scroll view - center(/egg)
		arSvCard[Index_Achieve].enabled = (imaxvisibleline < itotalline);
	}

	//card item food 생성
	protected void CreateItemsFood()
	{
		//->Card Tab State Item
		//데이터 수만큼 생성
		for (int j = 0; j < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; j++)
		{
			//생성목록 clear
			cardItemFoodWList[j].Clear();
			
			for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList[j].Count; i++)
			{
				//item prefab 생성
				GameObject goItem = Instantiate(prfCardItem);
				goItem.transform.SetParent(trfCardFoodTemp);
				
				goItem.transform.localScale = Vector3.one;
				goItem.transform.localPosition = Vector3.zero;
				
				//item 목록에 추가
				cardItemFoodWList[j].Add(goItem.GetComponent<CardItem>());
				
				//변수 초기화
				cardItemFoodWList[j][i].cmpCardMgr = this;
				
				cardItemFoodWList[j][i].itype = Index_Food;
				cardItemFoodWList[j][i].index = Singleton<TCDataMgr>.Instance.cardFoodDataWList[j][i].Num + 1;
				cardItemFoodWList[j][i].istep = j;
				cardItemFoodWList[j][i].SetImg(Singleton<TCDataMgr>.Instance.cardFoodDataWList[j][i].Path, Index_Food, j);
				cardItemFoodWList[j][i].SetItemHave(Singleton<TCDataMgr>.Instance.cardFoodDataWList[j][i].IHave);
				cardItemFoodWList[j][i].SetBadge(false);
				cardItemFoodWList[j][i].SetSound(asCommon);
			}
			
			// SetParent appends at the end, so moving from last to first leaves each page's
			// children in reverse data order.
			for (int i = (cardItemFoodWList[j].Count - 1); i >= 0; i--)
			{
				cardItemFoodWList[j][i].transform.SetParent(arTrfCardFood[j]);
			}
		}
		
		for (int j = 0; j < newCardFoodWList.Count; j++)
		{
			for (int i = 0; i < newCardFoodWList[j].Count; i++)
			{
				cardItemFoodWList[j][newCardFoodWList[j][i]].SetItemHave(CardItem.Index_New);
				cardItemFoodWList[j][newCardFoodWList[j][i]].SetBadge(true);
			}
		}
		//<-Card Tab State Item
		
		//card list height
		//grid height
		float fsize_grid = arGridCardFood[0].cellHeight;
		
		//scroll view
		int ititlesize = 24;
		float ftotalheight = arSvCard[Index_Food].GetComponent<UIPanel>().GetViewSize().y;
		
		//visible line : firstitem - ititlesize < (line * height) + ititlesize <= ftotalheight
		int imaxvisibleline = (int)(ftotalheight / fsize_grid);
		if (((fsize_grid * imaxvisibleline) + ititlesize) > ftotalheight)
			imaxvisibleline--;
		
		//line concept (grid max per line)
		int itotalline = (arTrfCardFood[0].childCount + arGridCardFood[0].maxPerLine - 1) / arGridCardFood[0].maxPerLine;
		
		//height
		arUi2dScroll[Index_Food].height = (int)(itotalline * fsize_grid) + ititlesize;
		
		//grid
		for (int i = 0; i < arTrfCardFood.Length; i++)
		{
			arGridCardFood[i].repositionNow = true;
		}
		
		//scroll
		arSvCard[Index_Food].ResetPosition();
		//scroll view - center(/egg)
		arSvCard[Index_Food].enabled = (imaxvisibleline < itotalline);
	}
	
	//->Card Tab State Item
	//tab item 선택 처리
	public void BtnSelectTabItem(int iitemindex)
	{
		if (iitemindex.Equals(iCurTab))
		{
			return;
		}
		
		if ((iCurTab >= Index_Achieve) && (iCurTab < arSvCard.Length))
		{
			//set current card list off
			arSvCard[iCurTab].gameObject.SetActive(false);
			
			//set current page pos
			arTglTab[iCurTab].Set(false);
			arTrfTab[iCurTab].localPosition =
				new Vector3(arTrfTab[iCurTab].localPosition.x, 0.0f, 0.0f);
			
			// This clears the new-card marks of the tab being left, so it must run before iCurTab
			// changes. ToggleTabItem skips it, so tab switches made by code keep their badges.
			ResetNewCard();
		}
		
		//set cur index
		iCurTab = iitemindex;
		
		if ((iCurTab >= Index_Achieve) && (iCurTab < arSvCard.Length))
		{
			//set next card list on
			arSvCard[iCurTab].gameObject.SetActive(true);
			
			//set next page pos
			arTglTab[iCurTab].Set(true);
			// The active tab is raised 8 units; a tab that is left returns to 0.
			arTrfTab[iCurTab].localPosition =
				new Vector3(arTrfTab[iCurTab].localPosition.x, 8.0f, 0.0f);
		}
		
		switch (iCurTab)
		{
		case Index_Achieve:
			lblCardMenu.text = LocalizationText.GetText("card_menuach");
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
			goBtnLeft.SetActive(false);
			goBtnRight.SetActive(false);
			break;
		case Index_Food:
			lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
				Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
			goBtnLeft.SetActive(true);
			goBtnRight.SetActive(true);
			break;
		default:
			break;
		}
	}

	//tab item 토글 처리
	public void ToggleTabItem(int iitemindex)
	{
		if (iitemindex.Equals(iCurTab))
		{
			return;
		}
		
		if ((iCurTab >= Index_Achieve) && (iCurTab < arSvCard.Length))
		{
			//set current card list off
			arSvCard[iCurTab].gameObject.SetActive(false);
			
			//set current page pos
			arTglTab[iCurTab].Set(false);
			arTrfTab[iCurTab].localPosition =
				new Vector3(arTrfTab[iCurTab].localPosition.x, 0.0f, 0.0f);
		}
		
		//set cur index
		iCurTab = iitemindex;
		
		if ((iCurTab >= Index_Achieve) && (iCurTab < arSvCard.Length))
		{
			//set next card list on
			arSvCard[iCurTab].gameObject.SetActive(true);
			
			//set next page pos
			arTglTab[iCurTab].Set(true);
			arTrfTab[iCurTab].localPosition =
				new Vector3(arTrfTab[iCurTab].localPosition.x, 8.0f, 0.0f);
		}

		switch (iCurTab)
		{
		case Index_Achieve:
			lblCardMenu.text = LocalizationText.GetText("card_menuach");
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
			goBtnLeft.SetActive(false);
			goBtnRight.SetActive(false);
			break;
		case Index_Food:
			lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
				Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
			goBtnLeft.SetActive(true);
			goBtnRight.SetActive(true);
			break;
		default:
			break;
		}
	}
	
	//이전 음식 요리 card page 이동 처리
	public void BtnLeftPressed()
	{	
		if (bLoading == true)
		{
			return;
		}
		
		//set loading on
		bLoading = true;
		
		//show new card process
		ResetNewCard();
		
		//set page position reset
		arSvCard[Index_Food].ResetPosition();
		
		//현재 요리 card page 비활성 처리
		arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
		
		//현재 요리 card page index 처리
		iCurPageFood--;
		// Paging wraps: left from page 0 goes to the last page, and right from the last page
		// returns to page 0.
		if (iCurPageFood < 0)
		{
			iCurPageFood = (arTrfCardFood.Length - 1);
		}
		
		//현재 요리 card page 활성화 처리
		arTrfCardFood[iCurPageFood].gameObject.SetActive(true);
		
		//popup label에 card page 이동 처리
		lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
		lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
			Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
			Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
		
		//set loading off
		bLoading = false;
	}
	
	//다음 음식 요리 card page 이동 처리
	public void BtnRightPressed()
	{	
		if (bLoading == true)
		{
			return;
		}
		
		//set loading on
		bLoading = true;
		
		//show new card process
		ResetNewCard();
		
		//set page position reset
		arSvCard[Index_Food].ResetPosition();
		
		//현재 요리 card page 비활성 처리
		arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
		
		//현재 요리 card page index 처리
		iCurPageFood++;
		if (iCurPageFood >= arTrfCardFood.Length)
		{
			iCurPageFood = 0;
		}
		
		//현재 요리 card page 활성화 처리
		arTrfCardFood[iCurPageFood].gameObject.SetActive(true);
		
		//popup label에 card page 이동 처리
		lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
		lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
			Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
			Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
		
		//set loading off
		bLoading = false;
	}
	//<-Card Tab State Item
	
	//card press 처리(opencardinfo)
	public void BtnCardPressed(int itype, int inum, int istep)
	{
		if (bLoading == true)
		{
			return;
		}
		
		//set loading on
		bLoading = true;

		// inum is one-based: inum 1 reads entry 0. For food cards istep picks the stage list.
		int inextnum = (inum - 1);
		string[] ardesc = new string[3];
		int icondtype1 = -1, icondtype2 = -1;
		string scondtext1 = null, scondtext2 = null, scondtext3 = null, sbg = null;
		switch (itype)
		{
		case Index_Achieve:
			ardesc[0] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcType1,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].SubType1,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcValue1);
			ardesc[1] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcType2,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].SubType2,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcValue2);
			ardesc[2] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcType3,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].SubType3,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].EfcValue3);
			icondtype1 = Singleton<TCDataMgr>.Instance.cardDataList[inextnum].CondType1;
			icondtype2 = Singleton<TCDataMgr>.Instance.cardDataList[inextnum].CondType2;
			
			// A negative condition type means the card has no such condition. The newline
			// separator is added only when a second condition exists.
			if (icondtype1 >= 0)
			{
				scondtext1 = Singleton<StringCombineMgr>.Instance.GetCondText(icondtype1, Singleton<TCDataMgr>.Instance.cardDataList[inextnum].CondValue1);
			}
			if (icondtype2 >= 0)
			{
				scondtext2 = "\n";
				scondtext3 = Singleton<StringCombineMgr>.Instance.GetCondText(icondtype2, Singleton<TCDataMgr>.Instance.cardDataList[inextnum].CondValue2);
			}
			sbg = Singleton<StringCombineMgr>.Instance.CombineCardPath(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].Path, Index_Achieve, 0);
			
			cmpUIGame.OpenPanelCardInfo(itype,
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].IHave, Singleton<TCDataMgr>.Instance.cardDataList[inextnum].BGColor, sbg,
			    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].Name),
			    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardDataList[inextnum].Desc),
			    Singleton<TCDataMgr>.Instance.cardDataList[inextnum].RewPrs.ToStringFormatComma(),
			    Singleton<StringCombineMgr>.Instance.CombineAllString(new string[]{scondtext1, scondtext2, scondtext3}),
			    ardesc);
			break;
		case Index_Food:
			ardesc[0] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcType1,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].SubType1,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcValue1);
			ardesc[1] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcType2,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].SubType2,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcValue2);
			ardesc[2] = Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcType3,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].SubType3,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].EfcValue3);
			icondtype2 = Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].CondType2;

			// The food condition reads foodDataList at the same position as the card, so card and
			// food entries are expected to share one order.
			scondtext1 = Singleton<StringCombineMgr>.Instance.GetFoodCondText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].CondValue,
				Singleton<TCDataMgr>.Instance.foodDataList[inextnum].arCntStep[istep],
				istep, inextnum);
			if (icondtype2 >= 0)
			{
				scondtext2 = "\n";
				scondtext3 = Singleton<StringCombineMgr>.Instance.GetCondText(icondtype2, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].CondValue2);
			}
			sbg = Singleton<StringCombineMgr>.Instance.CombineCardPath(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].Path, Index_Food, istep);
			
			cmpUIGame.OpenPanelCardInfo(itype,
			    Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].IHave, Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].BGColor, sbg,
			    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].Name),
			    LocalizationText.GetText(Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][inextnum].Desc),
			    Global.CARDF_RewPrs[istep].ToStringFormatComma(),
			    Singleton<StringCombineMgr>.Instance.CombineAllString(new string[]{scondtext1, scondtext2, scondtext3}),
			    ardesc);
			break;
		default:
			break;
		}
		
		//set loading off
		bLoading = false;
	}
	
	//new card badge reset
	public void ResetNewCard()
	{
		bool bcheckfood = true;
		switch (iCurTab)
		{
		case Index_Achieve:
			if (newCardList.Count > 0)
			{
				for (int i = 0; i < newCardList.Count; i++)
				{
					cardItemList[newCardList[i]].SetBadge(false);
				}
				
				newCardList.Clear();
			}
			break;
		case Index_Food:
			if (newCardFoodWList[iCurPageFood].Count > 0)
			{
				for (int i = 0; i < newCardFoodWList[iCurPageFood].Count; i++)
				{
					cardItemFoodWList[iCurPageFood][newCardFoodWList[iCurPageFood][i]].SetBadge(false);
				}
				
				newCardFoodWList[iCurPageFood].Clear();
			}

			//all new card check
			for (int i = 0; i < newCardFoodWList.Count; i++)
			{
				if (newCardFoodWList[i].Count > 0)
				{
					return;
				}
			}bcheckfood = false;
			break;
		default:
			break;
		}
		
		arTabBadge[iCurTab].SetActive(false);
		
		//all new card check
		if (newCardList.Count > 0)
		{
			return;
		}
		// bcheckfood is false only when the food branch has just found every food page empty, so the
		// food lists are scanned again only when leaving another tab. The menu badge turns off
		// only when no achievement or food card is still marked new.
		if (bcheckfood == true && (iCurTab.Equals(Index_Food) == false))
		{
			for (int i = 0; i < newCardFoodWList.Count; i++)
			{
				if (newCardFoodWList[i].Count > 0)
				{
					return;
				}
			}
		}
		
		cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_Card, false);
	}
	//<-Card Tab State Item
	
	//card tab 이동 처리
	protected void MoveCardTab(int itype, int ipage = 0)
	{
		//->Card Tab State Item
		if (cmpUIGame.GetCurPanel() != (int)UIGame.panelIndex.Card)
		{
			ToggleTabItem(itype);
		}
		
		if (itype.Equals(Index_Food))
		{
			if (false == iCurPageFood.Equals(ipage))
			{
				//set page position reset
				arSvCard[Index_Food].ResetPosition();
				
				//현재 요리 card page 비활성 처리
				arTrfCardFood[iCurPageFood].gameObject.SetActive(false);
				
				//현재 요리 card page index 처리
				iCurPageFood = ipage;
				// ipage is clamped to the range 0 to arTrfCardFood.Length - 1.
				if (iCurPageFood < 0)
				{
					iCurPageFood = 0;
				}else if (iCurPageFood >= arTrfCardFood.Length)
				{
					iCurPageFood = (arTrfCardFood.Length - 1);
				}
				
				//현재 요리 card page 활성화 처리
				arTrfCardFood[iCurPageFood].gameObject.SetActive(true);
				
				//popup label에 card page 이동 처리
				if (cmpUIGame.GetCurPanel() != (int)UIGame.panelIndex.Card || iCurTab.Equals(Index_Food))
				{
					lblCardMenu.text = string.Format(LocalizationText.GetText("card_menucook"), (iCurPageFood + 1));
					lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
						Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood],
						Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
				}
			}
		}
		//<-Card Tab State Item
	}
	
	//card new effect create
	protected void CreateEffect()
	{
		arGetCardEfc = new GetCardEfc[iCreateEfc];
		
		//max 생성
		for (int i = 0; i < iCreateEfc; i++)
		{
			//prefab 생성 & 참조처리
			GameObject goitem = Instantiate(prfGetCardEfc);
			goitem.transform.SetParent(trfWarpperEfc);

			goitem.transform.localScale = Vector3.one;
			goitem.transform.localPosition = Vector3.zero;
			
			//init
			arGetCardEfc[i] = goitem.GetComponent<GetCardEfc>();
			arGetCardEfc[i].SetCardMgr(this);
		}
		
		//init var
		if (iNewCardList == null)
		{
			iNewCardList = new List<int[]>();
		}
		if (iNewCardList.Count > 0)
		{
			StartCoroutine(ShowNewCard());
		}
	}
	
	//새로 추가된 card를 보여준다.
	protected IEnumerator ShowNewCard()
	{
		// The first queued effect waits 1 second, then each following one waits 0.6 seconds; five
		// queued cards finish starting after 3.4 seconds.
		yield return new WaitForSeconds(1.0f);
		// arGetCardEfc exists by now, so ShowCardEffect never appends to the list while it is
		// being read here.
		for (int i = 0; i < iNewCardList.Count; i++)
		{
			ShowCardEffect(iNewCardList[i][0], iNewCardList[i][1], iNewCardList[i][2]);
			yield return new WaitForSeconds(0.6f);
		}
		iNewCardList.Clear();
	}
	
	//effect가 아직 생성되지 않았다면 대기목록에 추가
	protected void ShowCardEffect(int itype, int index, int istep = 0)
	{	
		if (iNewCardList == null)
		{
			iNewCardList = new List<int[]>();
		}
		
		//get card effect 실행처리
		if (GetCardEfc.GetPlayedCount() < iCreateEfc)
		{
			// Cards earned before CreateEffect has built the pool are queued as {type, index,
			// step} and replayed by ShowNewCard.
			if (arGetCardEfc == null)
			{
				iNewCardList.Add(new int[] {itype, index, istep});
			}else
			{
				for (int i = 0; i < arGetCardEfc.Length; i++)
				{
					if (false == arGetCardEfc[i].GetIsPlaying())
					{
						arGetCardEfc[i].SetDepth();
						getCardTextEfc.SetNewText(LocalizationText.GetText("efc_getcard"), 1.1f);
						arGetCardEfc[i].StartEffect(cmpUIGame.GetIsPanelFull(), cmpUIGame.GetIsSideMenu(),
					    	true, itype, index, istep);
						asNewCard.Play();
						break;
					}
				}
			}
		}
	}
	
	//card achieve 획득 (card add)
	public void GetCard(int index)
	{
		//set loading on
		bLoading = true;

		//->Card Tab State Item
		//신규 카드 작업처리
		if (newCardList == null)
		{
			newCardList = new List<int>();
		}
		// index is a position in cardItemList. The bounds check lets this run before CreateItems
		// has built the items, and CreateItems later badges it from newCardList.
		newCardList.Add(index);

		//신규 카드 1개만 갱신
		if ((cardItemList != null) && (index < cardItemList.Count))
		{
			cardItemList[index].SetItemHave(CardItem.Index_New);
			cardItemList[index].SetBadge(true);
		}

		//reload label
		Singleton<TCDataMgr>.Instance.iCardCount++;
		// Counts both kinds of card toward the CardAll achievement, so GetCardFood increments it
		// too.
		Singleton<TCDataMgr>.Instance.iCardAllCount++;	//for achieve
		cmpAchieveMgr.ReInitItem((int)AchieveMgr.MissionType.CardAll);

		if (iCurTab.Equals(Index_Achieve))
		{
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardCount, Singleton<TCDataMgr>.Instance.cardDataList.Count);
		}
		
		//new card badge on
		cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_Card, true);
		cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_NationCard, true);

		//Set prestige
		cmpUIGame.SetGamePrestige();
		//<-Card Tab State Item

		//new card badge
		arTabBadge[Index_Achieve].SetActive(true);

		//move card tab
		MoveCardTab(Index_Achieve);

		Singleton<TCDataMgr>.Instance.CheckCard(3);

		//get card new effect
		ShowCardEffect(Index_Achieve, index);
		
		//set loading off
		bLoading = false;
	}
	
	//card food 획득 (card add)
	public void GetCardFood(int istep, int index)
	{
		//set loading on
		bLoading = true;
		
		//->Card Tab State Item
		//신규 카드 작업처리
		if (newCardFoodWList == null)
		{
			newCardFoodWList = new List<List<int>>();
			for (int i = 0; i < Singleton<TCDataMgr>.Instance.cardFoodDataWList.Count; i++)
			{
				newCardFoodWList.Add(new List<int>());
			}
		}
		// istep must be below the number of food stages; index is a position within that stage's
		// list.
		newCardFoodWList[istep].Add(index);
		
		//신규 카드 1개만 갱신
		if ((cardItemFoodWList != null) && (cardItemFoodWList[istep] != null) &&
			(index < cardItemFoodWList[istep].Count) )
		{
			cardItemFoodWList[istep][index].SetItemHave(CardItem.Index_New);
			cardItemFoodWList[istep][index].SetBadge(true);
		}

		//reload label
		Singleton<TCDataMgr>.Instance.iCardFoodCountList[istep]++;
		Singleton<TCDataMgr>.Instance.iCardAllCount++;	//for achieve
		cmpAchieveMgr.ReInitItem((int)AchieveMgr.MissionType.CardAll);

		// The label changes only when the earned card's page is the one on screen.
		if (iCurTab.Equals(Index_Food) && iCurPageFood.Equals(istep))
		{
			lblCardHave.text = string.Format(LocalizationText.GetText("card_have"),
				Singleton<TCDataMgr>.Instance.iCardFoodCountList[iCurPageFood], Singleton<TCDataMgr>.Instance.cardFoodDataWList[iCurPageFood].Count);
		}
		
		//new card badge on
		cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_Card, true);
		cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_NationCard, true);

		//Set prestige
		cmpUIGame.SetGamePrestige();
		//<-Card Tab State Item
		
		//new card badge
		arTabBadge[Index_Food].SetActive(true);
		
		//move card tab
		MoveCardTab(Index_Food, istep);

		//get card new effect
		ShowCardEffect(Index_Food, index, istep);
		
		//set loading off
		bLoading = false;
	}
}
