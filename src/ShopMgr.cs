using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ScottGarland;
using Stores.Renmevex;

/// <summary>
/// The shop: one ShopItem per row of TCDataMgr.shopDataWList, one table per tab (ShopType). It is
/// ShopReadMgr grown: the ad items' waits are its leftTimeList (LeftTimeData TYPE 3, row = the ad
/// item's ItemType), counted down here every second and saved by ProcessAtQuit.
/// ItemType: 0 diamonds, 1 gold, 2 boost (SubType = UseTimeMgr boost, ItemCount hours), 3 upgrade
/// (SubType = shopUpgradeDataList index). BuyType: 1 diamonds, 2 cash (the store), 3 ad.
/// </summary>
public class ShopMgr : ShopReadMgr
{
	public const int ITEM_DIA = 0;
	public const int ITEM_GOLD = 1;
	public const int ITEM_BOOST = 2;
	public const int ITEM_UPGRADE = 3;

	public const int BUY_DIA = 1;
	public const int BUY_CASH = 2;
	public const int BUY_ADS = 3;

	/// <summary>
	/// Wait after an ad item is taken: 20 minutes, as the kitchen and costume buttons show.
	/// </summary>
	protected const int I_AdsTime = 1200;

	/// <summary>
	/// Ad zone of the ad items by ItemType.
	/// </summary>
	protected readonly string[] arStrAdsZone = new string[] {
		AdsMgr.ZN_SHOP_DIA, AdsMgr.ZN_SHOP_GOLD, AdsMgr.ZN_SHOP_ETC
	};

	protected bool bLoading = true;
	protected List<List<ShopItem>> shopItemWList;

	[Header("Shop Sound")]
	public AudioSource asUseCash;
	public AudioSource asUseDia;
	public AudioSource asCommon;

	[Header("Shop UI")]
	public GameObject prfShopItem;
	public UITable[] arTblShop;

	[Header("Shop Manager Component")]
	public UIGame cmpUIGame;
	public AdsMgr cmpAdsMgr;
	public UseTimeMgr cmpUTMgr;
	public ManageMgr cmpManageMgr;
	public KitchenMgr cmpKitchenMgr;
	public CustomMgr cmpCustomMgr;

	// leftTimeList is loaded by ShopReadMgr's Awake; the count runs here instead of AutoAddTime, so
	// the list always holds the time left and ProcessAtQuit only saves it.
	void Start()
	{
		CreateItems();
		BtnSelectTabItem(0);
		StartCoroutine(CountBuyTime());

		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		if(!bdetail)
		{
			return;
		}

		ReInitItems(false);
	}

	/// <summary>
	/// Gold items show the gold they give, which follows the cook reward.
	/// </summary>
	public void ReInitGoldItem()
	{
		ReInitItems(true);
	}

	public void SaveBuyTime()
	{
		ProcessAtQuit();
	}

	protected void CreateItems()
	{
		shopItemWList = new List<List<ShopItem>>();

		for(int i = 0; i < Singleton<TCDataMgr>.Instance.shopDataWList.Count; i++)
		{
			shopItemWList.Add(new List<ShopItem>());

			for(int j = 0; j < Singleton<TCDataMgr>.Instance.shopDataWList[i].Count; j++)
			{
				GameObject go = Instantiate(prfShopItem);
				go.transform.SetParent(arTblShop[i].transform);
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;

				ShopItem item = go.GetComponent<ShopItem>();
				item.index = j;
				item.ishoptype = i;
				item.ishopindex = j;
				item.ilefttimeindex = Singleton<TCDataMgr>.Instance.shopDataWList[i][j].ItemType;
				item.cmpShopMgr = this;
				item.SetSound(asUseCash, asUseDia, asCommon);
				item.SetIcon(Singleton<TCDataMgr>.Instance.shopDataWList[i][j].Path);
				shopItemWList[i].Add(item);

				SetItemInfo(i, j);
			}

			arTblShop[i].repositionNow = true;
		}

		ShowBuyTime();
	}

	/// <summary>
	/// Returns before Start has made the items, as CookMgr and TGoldMgr call in early.
	/// </summary>
	protected void ReInitItems(bool bgoldonly)
	{
		if(shopItemWList == null)
		{
			return;
		}

		for(int i = 0; i < shopItemWList.Count; i++)
		{
			for(int j = 0; j < shopItemWList[i].Count; j++)
			{
				if(!bgoldonly || Singleton<TCDataMgr>.Instance.shopDataWList[i][j].ItemType.Equals(ITEM_GOLD))
				{
					SetItemInfo(i, j);
				}
			}
		}
	}

	/// <summary>
	/// Name, text, price, level and buttons of one item. The text is the Desc key formatted with
	/// the item's amount: diamonds or hours, the gold it gives, or an upgrade's current effect.
	/// </summary>
	protected void SetItemInfo(int ishoptype, int ishopindex)
	{
		TapChefDataFormat.sShopData data = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex];
		ShopItem item = shopItemWList[ishoptype][ishopindex];
		int ilevel = 0;
		int imaxlevel = 0;

		item.ChangeLanguage();
		item.SetName(LocalizationText.GetText(data.Name));

		switch(data.ItemType)
		{
			case ITEM_GOLD:
				item.SetDesc(string.Format(LocalizationText.GetText(data.Desc), GetGoldItem(data).ToStringFormat()));
				break;
			case ITEM_UPGRADE:
				TapChefDataFormat.sShopUpgradeData upgradeData = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[data.SubType];
				ilevel = upgradeData.Level;
				imaxlevel = upgradeData.MaxLevel;
				item.SetDesc(string.Format(LocalizationText.GetText(data.Desc), upgradeData.CurEfc));
				item.SetEffectAdd(string.Format("+{0}", upgradeData.AddEfc));
				break;
			default:
				item.SetDesc(string.Format(LocalizationText.GetText(data.Desc), data.ItemCount));
				break;
		}

		item.SetLevel(ilevel, ilevel > 0);
		item.SetPrice(GetPrice(data));
		item.SetBtnAvailable(data.BuyType, data.BuyMulti, data.BuyCount, ilevel, imaxlevel);
	}

	/// <summary>
	/// An upgrade costs its current price (ShopUpgradeData), any other item its BuyPrice.
	/// </summary>
	protected float GetPrice(TapChefDataFormat.sShopData data)
	{
		if(data.ItemType.Equals(ITEM_UPGRADE))
		{
			return Singleton<TCDataMgr>.Instance.shopUpgradeDataList[data.SubType].CurPrice;
		}

		return data.BuyPrice;
	}

	/// <summary>
	/// ItemCount times one cooking's gold: the cook reward with its percent and the gold percent,
	/// as the drink's gold reward counts it.
	/// </summary>
	protected BigInteger GetGoldItem(TapChefDataFormat.sShopData data)
	{
		return BigInteger.MultiplyFloat(TCDataMgr.playData.CurCookRew,
			Singleton<CRewardMgr>.Instance.GetTotalPercent(TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex(), TCDataMgr.playData.BonusCook)
			* Singleton<TGoldMgr>.Instance.GetTotalPercent()) * (BigInteger)data.ItemCount;
	}

	/// <summary>
	/// Gives the item, counts the purchase (ShopData) and saves.
	/// </summary>
	protected void GetItem(int ishoptype, int ishopindex)
	{
		TapChefDataFormat.sShopData data = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex];

		switch(data.ItemType)
		{
			case ITEM_DIA:
				Singleton<GameMoneyMgr>.Instance.AddDiamond((ulong)data.ItemCount);
				cmpUIGame.SetGameDiamond();
				break;
			case ITEM_GOLD:
				Singleton<GameMoneyMgr>.Instance.AddMoney(GetGoldItem(data));
				cmpUIGame.SetGameMoney();
				break;
			case ITEM_BOOST:
				cmpUTMgr.SetBoostTime(data.SubType, data.ItemCount * 3600);
				break;
			case ITEM_UPGRADE:
				// Same effect and price rule as TCDataMgr.LoadShopUpgradeData. The first upgrade is
				// the staff cash box's hours.
				TapChefDataFormat.sShopUpgradeData upgradeData = Singleton<TCDataMgr>.Instance.shopUpgradeDataList[data.SubType];
				upgradeData.Level++;
				upgradeData.CurEfc = upgradeData.BaseEfc + (upgradeData.Level - 1) * upgradeData.AddEfc;
				upgradeData.CurPrice = upgradeData.BasePrice + (upgradeData.Level - 1) * upgradeData.AddPrice;
				cmpConnectDBMgr.UpdateShopUpgradeData(upgradeData.ID, upgradeData.Level);
				cmpManageMgr.CalcCashBoxTime();
				Singleton<TCDataMgr>.Instance.CheckCard(23);
				break;
		}

		data.BuyCount++;
		cmpConnectDBMgr.UpdateShopData(data.ID, data.BuyCount);
		cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);

		SetItemInfo(ishoptype, ishopindex);
		shopItemWList[ishoptype][ishopindex].ShowBuyEfc();
	}

	/// <summary>
	/// Shows each ad item's wait, and the first (the diamond ad) on the kitchen and costume get-diamond
	/// buttons.
	/// </summary>
	protected void ShowBuyTime()
	{
		for(int i = 0; i < shopItemWList.Count; i++)
		{
			for(int j = 0; j < shopItemWList[i].Count; j++)
			{
				if(Singleton<TCDataMgr>.Instance.shopDataWList[i][j].BuyType.Equals(BUY_ADS))
				{
					int ileft = leftTimeList[Singleton<TCDataMgr>.Instance.shopDataWList[i][j].ItemType].LeftTime;
					shopItemWList[i][j].SetBuyTime(ileft / 60, ileft % 60);
				}
			}
		}

		int idia = leftTimeList[ITEM_DIA].LeftTime;
		cmpKitchenMgr.SetDiaBtn(idia < 1);
		cmpKitchenMgr.SetDiaTime(idia / 60, idia % 60);
		cmpCustomMgr.SetDiaBtn(idia < 1);
		cmpCustomMgr.SetDiaTime(idia / 60, idia % 60);
	}

	protected IEnumerator CountBuyTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			DecreaseTime(1);
			ShowBuyTime();
		}
	}

	#region Event Function
	/// <summary>
	/// Shows that tab's table and hides the others.
	/// </summary>
	public void BtnSelectTabItem(int inum)
	{
		for(int i = 0; i < arTblShop.Length; i++)
		{
			arTblShop[i].gameObject.SetActive(i.Equals(inum));
		}

		arTblShop[inum].repositionNow = true;
	}

	/// <summary>
	/// Diamond items are paid at once (too few diamonds opens the diamond panel), cash items go to
	/// the store and ad items to AdsMgr, which answer through GetItem, ShopAdsComplete or ShopBuyFail.
	/// </summary>
	public void BtnBuyShopPressed(int ishoptype, int ishopindex)
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		TapChefDataFormat.sShopData data = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex];

		switch(data.BuyType)
		{
			case BUY_DIA:
				// Rounded as ShopItem shows it.
				ulong uprice = (ulong)(GetPrice(data) + 0.5f);
				if(TCDataMgr.playData.GameDiamond < uprice)
				{
					cmpUIGame.OpenDiaBuyPanel();
					break;
				}
				Singleton<GameMoneyMgr>.Instance.SubDiamond(uprice);
				cmpUIGame.SetGameDiamond();
				AnalyticsMgr.EventUseDia(data.Name, (int)uprice);
				GetItem(ishoptype, ishopindex);
				break;
			case BUY_CASH:
				Purchasing.Purchase(data.ItemSKU, bpaid =>
				{
					if(bpaid)
					{
						AnalyticsMgr.EventUseCash(data.ItemSKU);
						GetItem(ishoptype, ishopindex);
					}
					else
					{
						ShopBuyFail(ishoptype, ishopindex);
					}
				});
				break;
			case BUY_ADS:
				// An ad item waits out its time before the next ad.
				if(leftTimeList[data.ItemType].LeftTime > 0)
				{
					break;
				}
				cmpAdsMgr.ShowRewardAds(AdsMgr.AD_Admob, AdsMgr.ADS_TYPE_SHOP, arStrAdsZone[data.ItemType], ishoptype, ishopindex);
				break;
		}

		bLoading = false;
	}

	/// <summary>
	/// The ad was watched: the item, an ad item only, is given and its wait starts.
	/// </summary>
	public void ShopAdsComplete(int ishoptype, int ishopindex)
	{
		TapChefDataFormat.sShopData data = Singleton<TCDataMgr>.Instance.shopDataWList[ishoptype][ishopindex];
		if(data.BuyType != BUY_ADS)
		{
			return;
		}
		leftTimeList[data.ItemType].LeftTime = I_AdsTime;
		GetItem(ishoptype, ishopindex);
		SaveBuyTime();
		ShowBuyTime();
	}

	/// <summary>
	/// Unpaid purchase or unwatched ad: nothing is given; the message shows and the buttons come
	/// back as they were.
	/// </summary>
	public void ShopBuyFail(int ishoptype, int ishopindex)
	{
		cmpUIGame.OpenToastMsg(LocalizationText.GetText("msg_buyfail"));
		ShowBuyTime();
	}
	#endregion
}
