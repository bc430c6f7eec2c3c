/*
 * Builds and maintains the achievement list UI, with one AchieveItem row per entry of
 * TCDataMgr.Instance.achieveDataList in the same order, so a row index and a data index name the
 * same achievement. Awake measures the scroll panel and the cell size. Start creates the rows,
 * then re-checks progress. Afterwards ReInitItems or ReInitItem promote entries whose live counter
 * has reached TargetCond. BtnGetRewPressed pays the diamond reward, advances the level and target,
 * saves the entry through ConnectDBMgr and scrolls the row into view. iAvailCount counts claimable
 * entries and drives the menu badge through CheckAvailCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchieveMgr : MonoBehaviour
{
    [Header("Achieve Sound")]
    public AudioSource asGetDia;

    [Header("Achieve Item UI")]
    public GameObject prfAchieveItem;
    public UITable tblAchieve;
    protected Transform trfTblAchieve;
    public UIScrollView svAchieve;
    protected UIPanel panelAchieve;

    protected Vector3 v3ZeroPos;

    /// <summary>
    /// Rows in the same order as achieveDataList, so code indexes both lists with the same i.
    /// </summary>
    protected List<AchieveItem> achieveItemList;
    /// <summary>
    /// Number of entries whose IHave is 1. It goes up on each promotion and down on each claim, and
    /// the achievement badge is shown while it is above zero.
    /// </summary>
    protected int iAvailCount;

    /// <summary>
    /// Part of the view height left over after whole cells fit; the scroll-into-view step in
    /// BtnGetRewPressed adds it to the bottom limit.
    /// </summary>
    protected float fSvOffset;

    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public UIGame cmpUIGame;

    /// <summary>
    /// True from Awake until Start has built the rows, and during a claim; BtnGetRewPressed ignores
    /// presses while it is set.
    /// </summary>
    protected bool bLoading = true;

    /// <summary>
    /// Placeholder until Awake derives it from the panel height.
    /// </summary>
    protected int iMaxCellCount = 1;

    protected float fCellHeight = 100;

    /* Achieve Cond Id */
    public const int TYPE_Ads = 2;
    public const int TYPE_Drink = 4;
    public const int TYPE_Costume = 6;
    public const int TYPE_Mission = 8;
    public const int TYPE_CookLv = 16;
    public const int TYPE_Card = 31;
    public const int TYPE_Kitchen = 32;
    public const int TYPE_Skill = 39;
    /* end */

    public enum MissionType {
        CardAll = TYPE_Card,
    }

    // Use this for initialization
    void Awake()
    {
        bLoading = true;
        panelAchieve = svAchieve.GetComponent<UIPanel>();
        // Row pitch is taken to be the prefab sprite's height; the offset and scroll arithmetic
        // rest on this.
        fCellHeight = prfAchieveItem.GetComponent<UISprite>().height;
        // Example: a view 650 high with cells 100 high gives fSvOffset 50 and iMaxCellCount 6.
        fSvOffset = panelAchieve.GetViewSize().y % fCellHeight;
        iMaxCellCount = (int)(panelAchieve.GetViewSize().y / fCellHeight);
        v3ZeroPos = panelAchieve.transform.localPosition;

        achieveItemList = new List<AchieveItem>();
        trfTblAchieve = tblAchieve.GetComponent<Transform>();

        // The rows are only created in Start, so this call passes false, which returns before any
        // row is indexed.
        ReloadLanguage(false);
	}

    void Start()
    {
        // CreateItems shows the stored IHave. ReInitItems then promotes any entry still at 0 whose
        // counter already meets its target, so progress reached since the last save shows on load.
        CreateItems();
        ReInitItems();
        bLoading = false;
    }

    /// <summary>
    /// With true, rewrites each row's "Name(Level)" title and condition text in the current
    /// language. The level uses the #,0 format, which groups digits, e.g. 1200 becomes "1,200"
    /// under a culture that groups with commas.
    /// </summary>
    public void ReloadLanguage(bool bdetail)
    {
        if (!bdetail)
            return;
        int i;
        for (i = 0; i < TCDataMgr.Instance.achieveDataList.Count; i++)
        {
            achieveItemList[i].SetName(string.Format("{0}({1:#,0})",
                LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[i].Name), TCDataMgr.Instance.achieveDataList[i].Level));
            achieveItemList[i].SetDesc(StringCombineMgr.Instance.GetCondText(
                TCDataMgr.Instance.achieveDataList[i].CondType, TCDataMgr.Instance.achieveDataList[i].TargetCond));
            achieveItemList[i].ChangeLanguage();
        }
    }

    protected void CreateItems()
    {
        // Rows are appended in data order, so each index i written to AchieveItem.index matches
        // achieveDataList[i].
        achieveItemList = new List<AchieveItem>();
        GameObject goItem;
        int i;
        for (i = 0; i < TCDataMgr.Instance.achieveDataList.Count; i++)
        {
            goItem = Instantiate(prfAchieveItem);
            // Each row is parented under the table, and its scale and position are reset before
            // UITable lays it out.
            goItem.transform.SetParent(this.trfTblAchieve);
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localPosition = Vector3.zero;
            achieveItemList.Add(goItem.GetComponent<AchieveItem>());
            achieveItemList[i].index = i;
            achieveItemList[i].cmpAchieveMgr = this;
            achieveItemList[i].SetSound(asGetDia);
            achieveItemList[i].ChangeLanguage();
            achieveItemList[i].SetName(string.Format("{0}({1:#,0})",
               LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[i].Name), TCDataMgr.Instance.achieveDataList[i].Level));
            achieveItemList[i].SetDesc(StringCombineMgr.Instance.GetCondText(
               TCDataMgr.Instance.achieveDataList[i].CondType, TCDataMgr.Instance.achieveDataList[i].TargetCond));
            achieveItemList[i].SetRew(TCDataMgr.Instance.achieveDataList[i].RewCnt);
            achieveItemList[i].SetBtnAvailable(TCDataMgr.Instance.achieveDataList[i].IHave);
            achieveItemList[i].SetProgress(GetCurCond(TCDataMgr.Instance.achieveDataList[i].CondType),
                TCDataMgr.Instance.achieveDataList[i].TargetCond);
            // Only entries saved as claimable (1) add to the badge count.
            if (TCDataMgr.Instance.achieveDataList[i].IHave == 1)
                iAvailCount++;
        }

        // Asks UITable to lay out the new rows. Scrolling is enabled only when there are more rows
        // than fit, e.g. 8 rows with 6 visible.
        tblAchieve.repositionNow = true;
        svAchieve.enabled = iMaxCellCount < TCDataMgr.Instance.achieveDataList.Count;
        CheckAvailCount();
    }

    public void ReInitItems()
    {
        for (int i = 0; i < TCDataMgr.Instance.achieveDataList.Count; i++)
        {
            ulong ulCur = GetCurCond(TCDataMgr.Instance.achieveDataList[i].CondType);
            achieveItemList[i].SetProgress(ulCur, TCDataMgr.Instance.achieveDataList[i].TargetCond);
            // Only entries at 0 are promoted; entries at 1 or 2 are left alone, so none is counted
            // twice in iAvailCount.
            if (TCDataMgr.Instance.achieveDataList[i].IHave == 0 && ulCur >= TCDataMgr.Instance.achieveDataList[i].TargetCond)
            {
                TCDataMgr.Instance.achieveDataList[i].IHave = 1;
                achieveItemList[i].SetBtnAvailable(1);
                iAvailCount++;
            }
        }
        CheckAvailCount();
    }

    public void ReInitItem(int icondtype)
    {
        // A card granted while ConnectDBMgr loads or starts comes before the rows exist;
        // CreateItems sets their progress at Start.
        if (achieveItemList == null || achieveItemList.Count == 0)
            return;
        // Fixed map from condition type to row position; it holds only while achieveDataList keeps
        // this order.
        int iachieveindex = GetCurCondIndex(icondtype);
        // Entries that are already claimable or finished keep their row unchanged.
        if (TCDataMgr.Instance.achieveDataList[iachieveindex].IHave != 0)
            return;
        ulong ulCur = GetCurCond(icondtype);
        achieveItemList[iachieveindex].SetProgress(ulCur, TCDataMgr.Instance.achieveDataList[iachieveindex].TargetCond);
        if (ulCur >= TCDataMgr.Instance.achieveDataList[iachieveindex].TargetCond)
        {
            TCDataMgr.Instance.achieveDataList[iachieveindex].IHave = 1;
            achieveItemList[iachieveindex].SetBtnAvailable(1);
            iAvailCount++;
            CheckAvailCount();
        }
    }

    public void BtnGetRewPressed(int index)
    {
        if (bLoading)
            return;
        // A press whose index is past the end of the list is ignored.
        if (index >= TCDataMgr.Instance.achieveDataList.Count)
            return;
        // Blocks further presses until the claim, save and scroll below finish.
        bLoading = true;        
        Singleton<GameMoneyMgr>.Instance.AddDiamond(TCDataMgr.Instance.achieveDataList[index].RewCnt);
        cmpUIGame.SetGameDiamond();
        // The claimed entry leaves the claimable count. It is added back below if the counter
        // already meets the next target.
        iAvailCount--;        
        // Counter read once, before the level changes, and compared against the new target below.
        ulong ulCur = GetCurCond(TCDataMgr.Instance.achieveDataList[index].CondType);
        // A MaxLevel of 0 or less means no cap. At the cap, IHave becomes 2 and the level and
        // target stay as they are.
        if (TCDataMgr.Instance.achieveDataList[index].MaxLevel > 0 && TCDataMgr.Instance.achieveDataList[index].Level >= TCDataMgr.Instance.achieveDataList[index].MaxLevel)
        {
            TCDataMgr.Instance.achieveDataList[index].IHave = 2;
        }
        else
        {
            TCDataMgr.Instance.achieveDataList[index].Level++;
            // Target schedule: up to level 2 it is BaseCond2, at level 3 it is BaseCond3, and
            // beyond that BaseCond3 + (Level - 3) * AddCond; e.g. BaseCond3 100, AddCond 50, Level
            // 5 gives 200.
            if (TCDataMgr.Instance.achieveDataList[index].Level > 3)
            {
                TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond3 +
                    (ulong)(TCDataMgr.Instance.achieveDataList[index].Level - 3) * (ulong)TCDataMgr.Instance.achieveDataList[index].AddCond;
            }
            else if (TCDataMgr.Instance.achieveDataList[index].Level == 3)
            {
                TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond3;
            }
            else
            {
                TCDataMgr.Instance.achieveDataList[index].TargetCond = (ulong)TCDataMgr.Instance.achieveDataList[index].BaseCond2;
            }            
            // If progress already covers the new target, the entry is claimable again at once, so
            // rewards can be claimed back to back.
            if(ulCur >= TCDataMgr.Instance.achieveDataList[index].TargetCond)
            {
                TCDataMgr.Instance.achieveDataList[index].IHave = 1;
                iAvailCount++;
            }
            else
            {
                TCDataMgr.Instance.achieveDataList[index].IHave = 0;
            }
            achieveItemList[index].SetName(string.Format("{0}({1:#,0})", LocalizationText.GetText(TCDataMgr.Instance.achieveDataList[index].Name), TCDataMgr.Instance.achieveDataList[index].Level));
            achieveItemList[index].SetDesc(StringCombineMgr.Instance.GetCondText(
                TCDataMgr.Instance.achieveDataList[index].CondType, TCDataMgr.Instance.achieveDataList[index].TargetCond));
            achieveItemList[index].SetProgress(GetCurCond(TCDataMgr.Instance.achieveDataList[index].CondType), TCDataMgr.Instance.achieveDataList[index].TargetCond);
        }
        // The button reflects the final state: 0, 1 or 2.
        achieveItemList[index].SetBtnAvailable(TCDataMgr.Instance.achieveDataList[index].IHave);
        
        // Saves the entry after its level, target and IHave are final.
        cmpConnectDBMgr.UpdateAchieveData(TCDataMgr.Instance.achieveDataList[index]);
        achieveItemList[index].ShowRewEfc();
        CheckAvailCount();
        // Clip-offset limits for showing row index. Example: index 8, 6 visible, cell 100, offset
        // 50 gives fbottom -250 and ftop -800; an offset above fbottom or below ftop moves the
        // view by the difference.
        float fbottom = (index - iMaxCellCount + 1) * fCellHeight * -1 + fSvOffset;
        float fcur = panelAchieve.clipOffset.y;
        float ftop = index * fCellHeight * -1;
        if(fcur > fbottom)
        {
            svAchieve.MoveRelative(new Vector3(0, fcur - fbottom, 0));
        }
        else if(fcur < ftop)
        {
            svAchieve.MoveRelative(new Vector3(0, fcur - ftop, 0));
        }
        bLoading = false;
    }


    /// <summary>
    /// Live counter for a condition type, read from playData or the TCDataMgr singleton. Unknown
    /// types give 0, which meets only a target of 0.
    /// </summary>
    protected ulong GetCurCond(int icondtype)
    {
        switch(icondtype)
        {
            case TYPE_Ads:
                return TCDataMgr.playData.AdsCount;
            case TYPE_Drink:
                return TCDataMgr.playData.DrinkCount;
            case TYPE_Costume:
                return (ulong)Singleton<TCDataMgr>.Instance.iCustomCount;
            case TYPE_Mission:
                return Singleton<TCDataMgr>.Instance.iMissionCountMax;
            case TYPE_CookLv:
                return (ulong)TCDataMgr.playData.CookLevelMax;
            case TYPE_Card:
                return Singleton<TCDataMgr>.Instance.iCardAllCount;
            case TYPE_Kitchen:
                return (ulong)Singleton<TCDataMgr>.Instance.iKitchenCount;
            case TYPE_Skill:
                return Singleton<TCDataMgr>.Instance.iSkillCount;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns -1 for condition types not in the map.
    /// </summary>
    protected int GetCurCondIndex(int icondtype)
    {
        switch(icondtype)
        {
            case TYPE_CookLv:
                return 0;
            case TYPE_Mission:
                return 1;
            case TYPE_Skill:
                return 2;
            case TYPE_Drink:
                return 3;
            case TYPE_Ads:
                return 4;
            case TYPE_Costume:
                return 5;
            case TYPE_Kitchen:
                return 6;
            case TYPE_Card:
                return 7;
            default:
                return -1;
        }
    }
    /// <summary>
    /// The badge shows while at least one reward is claimable.
    /// </summary>
    protected void CheckAvailCount()
    {
        cmpUIGame.SetMenuBadge((int)GAME_MENU.ACHIEVEMENT, (iAvailCount > 0));
    }
}
