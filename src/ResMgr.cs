using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The restaurants (the card panel's city tab): one ResItem per row of TCDataMgr.resDataList, owned
/// (IHave 2) or locked until the cook level reaches its NeedLv. Tapping one shows its name and its
/// effects, or its condition while locked; an owned one is also put in use as the city outside the
/// kitchen window (CustomizeData.CitySelected, -1 meaning the first).
/// </summary>
public class ResMgr : MonoBehaviour
{
	protected bool bLoading = true;
	protected List<ResItem> resItemList;
	protected int iSelectedRes;
	protected int iUsedRes;

	[Header("Res Sound")]
	public AudioSource asCommon;

	[Header("Res UI")]
	public GameObject prfResItem;
	public UITable tblRes;
	public UILabel lblResName;
	public UILabel lblResDesc;

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public KitchenMgr cmpKitchenMgr;
	public CardMgr cmpCardMgr;
	public UIGame cmpUIGame;

	void Awake()
	{
		bLoading = true;

		// A restaurant whose NeedLv the cook level has reached while the game was closed opens now.
		Singleton<TCDataMgr>.Instance.CheckNewRes();

		iUsedRes = Mathf.Max(0, TCDataMgr.customizeData.CitySelected);
		iSelectedRes = iUsedRes;

		CreateItems();
	}

	void Start()
	{
		cmpKitchenMgr.SetCityImage(Singleton<TCDataMgr>.Instance.resDataList[iUsedRes].Path);
		ShowResInfo(iSelectedRes);

		bLoading = false;
	}

	public void ReloadLanguage(bool bdetail)
	{
		if(!bdetail)
		{
			return;
		}

		ShowResInfo(iSelectedRes);
	}

	protected void CreateItems()
	{
		resItemList = new List<ResItem>();

		for(int i = 0; i < Singleton<TCDataMgr>.Instance.resDataList.Count; i++)
		{
			GameObject go = Instantiate(prfResItem);
			go.transform.SetParent(tblRes.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;

			resItemList.Add(go.GetComponent<ResItem>());
			resItemList[i].index = i;
			resItemList[i].cmpResMgr = this;
			resItemList[i].SetSound(asCommon);
			resItemList[i].SetImg(Singleton<TCDataMgr>.Instance.resDataList[i].Path);
			resItemList[i].SetItemAvailable(Singleton<TCDataMgr>.Instance.resDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE));
			resItemList[i].SetBadge(false);
			resItemList[i].SetItemUsed(i.Equals(iUsedRes));
			resItemList[i].SetItemSelected(i.Equals(iSelectedRes));
		}

		tblRes.repositionNow = true;
	}

	/// <summary>
	/// Owned: its three effects, one a line. Locked: the cook level it needs.
	/// </summary>
	protected void ShowResInfo(int index)
	{
		TapChefDataFormat.sResData resData = Singleton<TCDataMgr>.Instance.resDataList[index];

		lblResName.text = LocalizationText.GetText(resData.Name);

		if(resData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
		{
			lblResDesc.text = Singleton<StringCombineMgr>.Instance.CombineAllString(
				Singleton<StringCombineMgr>.Instance.GetEfcText(resData.EfcType1, resData.SubType1, resData.EfcValue1), "\n",
				Singleton<StringCombineMgr>.Instance.GetEfcText(resData.EfcType2, resData.SubType2, resData.EfcValue2), "\n",
				Singleton<StringCombineMgr>.Instance.GetEfcText(resData.EfcType3, resData.SubType3, resData.EfcValue3)).Trim('\n');
		}
		else
		{
			lblResDesc.text = Singleton<TCDataMgr>.Instance.GetResCondition(index);
		}
	}

	/// <summary>
	/// The restaurant of a cook level: the last one whose NeedLv it has reached (rows in NeedLv
	/// order), the boss dish of that level.
	/// </summary>
	public int GetNewResIndex(int icooklv)
	{
		int index = 0;

		while(index + 1 < Singleton<TCDataMgr>.Instance.resDataList.Count && Singleton<TCDataMgr>.Instance.resDataList[index + 1].NeedLv <= icooklv)
		{
			index++;
		}

		return index;
	}

	/// <summary>
	/// Opens the restaurant (TCDataMgr.GetNewRes saves it and applies its effects); a new one gets
	/// its badges (bnew) and a message.
	/// </summary>
	public void GetRes(int index, bool bnew)
	{
		if(!Singleton<TCDataMgr>.Instance.GetNewRes(index))
		{
			return;
		}

		resItemList[index].SetItemAvailable(true);
		resItemList[index].SetBadge(bnew);

		if(bnew)
		{
			cmpCardMgr.arTabBadge[CardMgr.Index_City].SetActive(true);
			cmpUIGame.SetMenuBadge((int)UIGame.btnIndex.Btn_Card, true);
			cmpUIGame.OpenToastMsgMid(string.Format(LocalizationText.GetText("msg_newres"),
				LocalizationText.GetText(Singleton<TCDataMgr>.Instance.resDataList[index].Name)), true);
		}

		if(index.Equals(iSelectedRes))
		{
			ShowResInfo(index);
		}
	}

	#region Event Function
	/// <summary>
	/// Selects the restaurant and shows it; an owned one also becomes the city in use, saved.
	/// </summary>
	public void BtnSelectItem(int index)
	{
		if(bLoading)
		{
			return;
		}
		bLoading = true;

		resItemList[iSelectedRes].SetItemSelected(false);
		iSelectedRes = index;
		resItemList[index].SetItemSelected(true);
		resItemList[index].SetBadge(false);

		if(Singleton<TCDataMgr>.Instance.resDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
		{
			resItemList[iUsedRes].SetItemUsed(false);
			iUsedRes = index;
			resItemList[index].SetItemUsed(true);

			TCDataMgr.customizeData.CitySelected = index;
			cmpConnectDBMgr.UpdateCustomizeData(TCDataMgr.customizeData);
			cmpKitchenMgr.SetCityImage(Singleton<TCDataMgr>.Instance.resDataList[index].Path);
		}

		ShowResInfo(index);

		bLoading = false;
	}
	#endregion
}
