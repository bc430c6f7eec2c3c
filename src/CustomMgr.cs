/*
 * Drives a costume screen with two menus. Menu 0 dresses the character one part at a time across
 * six part types, and menu 1 picks a whole preset character. Awake turns the saved part numbers
 * into list indices, and Start builds the item grids and dresses both characters in the equipped
 * outfit. After that, selecting an item only previews it on cmpCharVisible, and BtnInUsePressed
 * equips it on cmpCharacterFSM and writes its number to TCDataMgr.customizeData. Buying and
 * granting go through GetModule, which records ownership, persists it, and may mark the item with
 * a "new" badge until ResetNewCustom clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomMgr : MonoBehaviour
{
    public const int COS_PARTS = 0;
    public const int COS_COMP = 1;

    //SET TYPE CONST
    public const int SET_NONE = 1;

    /// <summary>
    /// Menu ids compared against iCurrentMenu: iIndex0 is the part-by-part menu (switch case 0) and
    /// iIndex1 the preset-character menu (case 1).
    /// </summary>
    public readonly int iIndex0 = 0;
    public readonly int iIndex1 = 1;
    public readonly int iIndex2 = 2;

    //POSITION VECTOR
    protected readonly Vector3[] arV3_PartsPos = new Vector3[] {
        new Vector3(-256f, 0f, 0f), new Vector3(-85f, 0f, 0f),
        new Vector3(85f, 0f, 0f), new Vector3(256f, 0f, 0f)
    };
    /// <summary>
    /// Local x offsets of the three slots in one row of the character grid, used by CreateCItems.
    /// </summary>
    protected readonly Vector3[] arV3_CompPos = new Vector3[] {
		new Vector3(-208f, 0f, 0f), new Vector3(0f, 0f, 0f), new Vector3(208f, 0f, 0f)
	};

    //MENU VAR
    protected const string MENU_SELECT = "sidetapgreen";
    protected const string MENU_NONE = "sidetapblue";

    /// <summary>
    /// Re-entry guard for the button handlers. It starts true so input is ignored until Start ends,
    /// and each handler sets it during its work and clears it afterwards.
    /// </summary>
    protected bool bLoading = true;

    [Header("Customize Sound")]
    public AudioSource asCommon;
    public AudioSource asGetBeautyItem;

    [Header("Customize UI")]
    public GameObject goSprInUse;
    public GameObject goBtnInUse;
    public GameObject goBtnBuyDia;
    public GameObject goBtnGetDia;
    public GameObject goBtnGetDiaFake;
    public GameObject goBtnSkinColor;
    public UILabel lblCustomName;
    public UILabel lblCustomDesc;
    public UILabel lblBtnBuyDia;
    public UITable tblBtnBuyDia;
    public UILabel lblBtnGetDiaTime;
    public UITable tblBtnGetDiaFake;

    /// <summary>
    /// Part type currently shown in menu 0; indexes every per-type array below.
    /// </summary>
    protected int iCurrentModuleType;
    protected int iCurrentMenu;
    /// <summary>
    /// Price last written to the buy button by SetModuleInfo.
    /// </summary>
    protected ulong iCurDiaPrice;

    /// <summary>
    /// Per part type, the list indices of items granted with a badge and not yet seen; filled by
    /// GetModule and emptied by ResetNewCustom.
    /// </summary>
    protected List<List<int>> newCustomPWList;
    /// <summary>
    /// Indices in customCDataList of preset characters granted with a badge and not yet seen.
    /// </summary>
    protected List<int> newCustomCList;

    // for custom panel
    [Header("Customize Parts Item UI")]
    public GameObject prfModuleSelectItem;
    public GameObject prfModuleLine;
    /// <summary>
    /// One grid root per part type; each gets row objects holding up to four items.
    /// </summary>
    public Transform[] arTrfMDList;
    protected UITable[] arTblMDList;
    /// <summary>
    /// Per part type, the item components in the same order as customPDataWList[type], so a list
    /// index addresses both.
    /// </summary>
    protected List<ModuleSelectItem>[] arCmpMDItemList;
    public UIScrollView[] arSvModule;
    public GameObject[] arGoBadge;
    public UIToggle[] arTglTab;
    public Transform[] arTrfTab;
    public GameObject[] arGoModuleTapGrid;
    public UIAtlas[] arAtlasIcon;
    /// <summary>
    /// bOpen, arBOpen and bOpenC are set by CloseModule and consumed by OpenModule, which then
    /// drops unsaved previews and returns to the equipped items.
    /// </summary>
    protected bool bOpen;
    protected bool[] arBOpen;
    /// <summary>
    /// arISelectedItem holds the previewed item index per type and arIUsedItem the equipped one;
    /// they differ only while a preview is shown.
    /// </summary>
    protected int[] arISelectedItem;
    protected int[] arIUsedItem;
    /// <summary>
    /// Combined module paths matching the previewed and equipped parts; the equipped array is what
    /// gets applied to cmpCharacterFSM.
    /// </summary>
    protected string[] arStrSelectedPath;
    protected string[] arStrUsedPath;

    //for Character Style Panel
    [Header("Customize Character Item UI")]
    public GameObject prfModuleCSelectItem;
    public GameObject prfModuleCLine;
    public Transform trfMDC;
    protected UITable tblMDC;
    protected List<ModuleSelectItem> cmpMDCItemList;
    public UIScrollView svModuleC;
    public UIAtlas atlasIconC;
    public GameObject prfCharCIcon;
    /// <summary>
    /// Icon placed on the preset entry whose ID is SET_CHAR.CUSTOMIZE; it shows the player's own
    /// part outfit.
    /// </summary>
    protected CharacterCIcon cmpCharCIcon;
    protected bool bOpenC;
    /// <summary>
    /// Previewed and equipped indices into customCDataList.
    /// </summary>
    protected int iSelectedItemC;
    protected int iUsedItemC;
    /// <summary>
    /// Six module paths of the previewed and equipped preset character, filled in the same slot
    /// order as the part arrays.
    /// </summary>
    protected string[] arStrSelectedPathC;
    protected string[] arStrUsedPathC;

    [Header("Manager Component")]
    public CharacterUIFSM cmpCharVisible;
    /// <summary>
    /// Character that receives only the equipped outfit, set in Start and BtnInUsePressed.
    /// </summary>
    public CharacterFSM cmpCharacterFSM;
    public ConnectDBMgr cmpConnectDBMgr;
    public UIGame cmpUIGame;
    public AdsMgr cmpAdsMgr;
    public ShopMgr cmpShopMgr;
    public AchieveMgr cmpAchieveMgr;
    public TutoMgr cmpTutoMgr;

    [Header("Language UI")]
    public UILabel lblOwnEfcTitle;
    public UILabel lblSprUse;
    public UILabel lblBtnUse;
    public UILabel lblBtnGetDia;
    public UILabel lblBtnGetDiaFake;
    public UITable tblBtnGetDia;

    /// <summary>
    /// Reads the saved outfit and allocates state; it must run before Start, whose CreateItems and
    /// CreateCItems rely on these arrays.
    /// </summary>
    void Awake()
    {
        bLoading = true;

        //modules
        arISelectedItem = new int[6] {
            NumToIndex(CT.HAIR, TCDataMgr.customizeData.Hair),
            NumToIndex(CT.EYES, TCDataMgr.customizeData.Eyes),
            NumToIndex(CT.MOUTH, TCDataMgr.customizeData.Mouth),
            NumToIndex(CT.BODY, TCDataMgr.customizeData.Body),
            NumToIndex(CT.ACC, TCDataMgr.customizeData.Acc),
            NumToIndex(CT.TOOLS, TCDataMgr.customizeData.Tools)
        };
        bOpen = false;
        arBOpen = new bool[6];
        arIUsedItem = new int[6];
        // At load nothing is being previewed, so the equipped index equals the selected one for
        // each of the six types.
        for (int i = 0; i < 6; i++)
        {
            arBOpen[i] = false;
            arIUsedItem[i] = arISelectedItem[i];
        }

        //character
        iSelectedItemC = NumToIndex(CT.COMP, TCDataMgr.customizeData.ModuleC);
        iUsedItemC = iSelectedItemC;
        bOpenC = false;
        
        //string var
        arStrSelectedPath = new string[6];
        arStrUsedPath = new string[6];

        //create items for custom met
        arCmpMDItemList = new List<ModuleSelectItem>[6];
        for (int i = 0; i < 6; i++)
        {
            arCmpMDItemList[i] = new List<ModuleSelectItem>();
        }
        // Cached so CreateItems can read each grid's column count without a lookup per item.
        arTblMDList = new UITable[arTrfMDList.Length];
        for (int i = 0; i < arTblMDList.Length; i++)
        {
            arTblMDList[i] = arTrfMDList[i].GetComponent<UITable>();
        }

        //create items for character met
        arStrSelectedPathC = new string[6];
        arStrUsedPathC = new string[6];
        cmpMDCItemList = new List<ModuleSelectItem>();
        tblMDC = trfMDC.GetComponent<UITable>();

        //reset grid
        for (int i = 0; i < arGoModuleTapGrid.Length; i++)
        {
            arGoModuleTapGrid[i].SetActive(false);
        }

        // Created only when absent, so anything already recorded is kept; the part list gets one
        // sub-list per part type in customPDataWList.
        if (newCustomCList == null)
        {
            newCustomCList = new List<int>();
        }
        if (newCustomPWList == null)
        {
            newCustomPWList = new List<List<int>>();
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList.Count; i++)
            {
                newCustomPWList.Add(new List<int>());
            }
        }

        ReloadLanguage(false);
    }

    /// <summary>
    /// Builds the grids first because CreateItems and CreateCItems are what fill arStrUsedPath and
    /// arStrUsedPathC, which are applied just after.
    /// </summary>
    void Start()
    {
        CreateItems();
        CreateCItems();
        // With SET_CHAR.CUSTOMIZE equipped, the individual parts and the palette skin color are
        // shown; otherwise the preset's paths and its own skin colors.
        if (TCDataMgr.customizeData.ModuleC == SET_CHAR.CUSTOMIZE)
        {
            iCurrentMenu = iIndex0;
            cmpCharacterFSM.SetModuleAll(arStrUsedPath);
            cmpCharVisible.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
            cmpCharacterFSM.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
        }
        else
        {
            iCurrentMenu = iIndex1;
            cmpCharacterFSM.SetModuleAll(arStrUsedPathC);
            int charIndex = iSelectedItemC;
            // Stored skin components are 0 to 255 and Unity's Color takes 0 to 1, so each is
            // divided by 255f; for example 255 gives 1.0 and 128 about 0.502.
            Color skinCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinGreen/ 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinBlue / 255f);
            Color skinShadCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowGreen / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowBlue / 255f);
            cmpCharVisible.ChangeSkinColor(skinCol, skinShadCol);
            cmpCharacterFSM.ChangeSkinColor(skinCol, skinShadCol);
        }

        // Opens on the hair tab, raising its tab transform to y 8 as BtnSelectTabItem does for the
        // active tab.
        arTglTab[CT.HAIR].value = true;
        arTrfTab[CT.HAIR].localPosition = new Vector3(arTrfTab[CT.HAIR].localPosition.x, 8f, 0f);

        bLoading = false;
    }
    /// <summary>
    /// Frees assets left unreferenced once this screen's objects are gone, then forces a garbage
    /// collection.
    /// </summary>
    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Refreshes the fixed button texts in the current language. With bdetail true it also rewrites
    /// the name and effect text of the item selected in the active menu.
    /// </summary>
    public void ReloadLanguage(bool bdetail)
    {
        lblOwnEfcTitle.text = LocalizationText.GetText("all_ownefc");
        lblSprUse.text = LocalizationText.GetText("all_inuse");
        lblBtnUse.text = LocalizationText.GetText("all_use");
        lblBtnGetDia.text = LocalizationText.GetText("all_rubyget");
        lblBtnGetDiaFake.text = LocalizationText.GetText("all_seeagain");
        // Labels changed length, so their tables are told to lay out again.
        tblBtnGetDia.repositionNow = true;
        tblBtnGetDiaFake.repositionNow = true;

        if (!bdetail)
            return;
        
        int iefctype = 0;
        int isubtype = 0;
        int ieffectvalue = 0;
        // Menu 0 reads the selected item of the current part type, menu 1 the selected preset; any
        // other value leaves the effect arguments at 0.
        switch (iCurrentMenu)
        {
            case 0:
                lblCustomName.text = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].Name);
                iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].EfcType;
                isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SubType;
                ieffectvalue = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].EfcValue;
                break;
            case 1:
                lblCustomName.text = LocalizationText.GetText(Singleton<TCDataMgr>.Instance.customCDataList[iSelectedItemC].Name);
                iefctype = Singleton<TCDataMgr>.Instance.customCDataList[iSelectedItemC].EfcType;
                isubtype = Singleton<TCDataMgr>.Instance.customCDataList[iSelectedItemC].SubType;
                ieffectvalue = Singleton<TCDataMgr>.Instance.customCDataList[iSelectedItemC].EfcValue;
                break;
            default:
                break;
        }
        SetModuleDesc(iefctype, isubtype, ieffectvalue);
    }

    /// <summary>
    /// Opens the event panel until GetEventOpenGG has stored 1 under the "ggopenevent" key.
    /// </summary>
    public void EventOpenGG()
    {
        if (PlayerPrefs.GetInt("ggopenevent", 0) != 1)
        {
            cmpUIGame.OpenEventOpenPanel();
        }
    }
    /// <summary>
    /// Grants two fixed items by type and number, with badges and without the purchase panel, then
    /// records the event as claimed so EventOpenGG stops opening it.
    /// </summary>
    public void GetEventOpenGG()
    {
        GetModuleByNum(3, 3, true, false);
        GetModuleByNum(4, 3, true, false);
        PlayerPrefs.SetInt("ggopenevent", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Exactly one of the two diamond buttons is shown: the live one when bactive, otherwise the
    /// countdown one.
    /// </summary>
    public void SetDiaBtn(bool bactive)
    {
        if (bactive)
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
    /// Two-digit minutes and seconds, so 5 and 7 show as "05:07".
    /// </summary>
    public void SetDiaTime(int imin, int isec)
    {
        lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", imin, isec);
        tblBtnGetDiaFake.repositionNow = true;
    }
    /// <summary>
    /// Ignored while another handler runs or while the first shop timer has more than 1 left. On
    /// success it shows the countdown button at 20:00 and hands the reward to the shop manager.
    /// </summary>
    public void BtnGetDiaPressed()
    {
        if (bLoading || cmpShopMgr.leftTimeList[0].LeftTime > 1)
        {
            return;
        }
        bLoading = true;
        //reset timer
        int imin = 20;
        int isec = 0;
        lblBtnGetDiaTime.text = string.Format("{0:00}:{1:00}", imin, isec);
        tblBtnGetDiaFake.repositionNow = true;
        goBtnGetDia.SetActive(false);
        goBtnGetDiaFake.SetActive(true);
        //add dia
        cmpShopMgr.BtnBuyShopPressed(1, 0);
        bLoading = false;
    }

    #region Custom Parts
    /// <summary>
    /// Builds one grid per part type from customPDataWList, four items per row, marks the equipped
    /// item, and enables scrolling only when the rows exceed what the view shows.
    /// </summary>
    protected void CreateItems()
    {
        // Rows that fit in the view: for a view 500 high and rows 120 high, 500 / 120 truncates to
        // 4, and 4 * 120 = 480 does not exceed 500, so 4 stays.
        float fitemsize = prfModuleLine.GetComponent<UISprite>().height;
        int itableheight = 0;
        float fscrollviewheight = arSvModule[0].GetComponent<UIPanel>().GetViewSize().y;
        int iscrollviewable = (int)(fscrollviewheight / fitemsize);
        if (fitemsize * iscrollviewable + itableheight > fscrollviewheight)
        {
            iscrollviewable--;
        }

        for (int i = 0; i < arCmpMDItemList.Length; i++)
        {
            arCmpMDItemList[i].Clear();
            int index = 0;
            GameObject goicontable = null;
            for (int j = 0; j < Singleton<TCDataMgr>.Instance.customPDataWList[i].Count; j++)
            {
                // index is the slot within the current row; at 0 a new row object is created and
                // later items are parented to it.
                if (index == 0)
                {
                    goicontable = Instantiate(prfModuleLine);
                    goicontable.transform.SetParent(arTrfMDList[i]);
                    goicontable.transform.localScale = Vector3.one;
                    goicontable.transform.localPosition = Vector3.zero;
                }

                GameObject go = Instantiate(prfModuleSelectItem);
                go.transform.SetParent(goicontable.transform);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = arV3_PartsPos[index];
                arCmpMDItemList[i].Add(go.GetComponent<ModuleSelectItem>());
                arCmpMDItemList[i][j].cmpCustomMgr = this;
                // The equipped item starts both selected and used, and its path seeds both the
                // selected and the equipped path for that type.
                bool buse = j.Equals(arIUsedItem[i]);
                arCmpMDItemList[i][j].SetItemInfo(i, j, Singleton<TCDataMgr>.Instance.customPDataWList[i][j].Path, buse, buse);
                arCmpMDItemList[i][j].SetItemAvailable(Singleton<TCDataMgr>.Instance.customPDataWList[i][j].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE));
                arCmpMDItemList[i][j].SetSound(asCommon);
                arCmpMDItemList[i][j].SetBadge(false);
                if (buse)
                {
                    // Path helpers take a 1-based type, hence i + 1.
                    arStrSelectedPath[i] = Singleton<StringCombineMgr>.Instance.CombineModulePath(i + 1, Singleton<TCDataMgr>.Instance.customPDataWList[i][j].Path);
                    arStrUsedPath[i] = arStrSelectedPath[i];
                }

                index++;
                if (index >= 4)
                {
                    index = 0;
                }
            }

            // Ceiling division of row objects by columns; with 10 items there are 3 rows (4, 4,
            // 2), and with 1 column icheight is 3, so scrolling stays off when 4 rows are visible.
            int icheight = (arTrfMDList[i].childCount + arTblMDList[i].columns - 1) / arTblMDList[i].columns;
            arTblMDList[i].repositionNow = true;
            arSvModule[i].ResetPosition();
            arSvModule[i].enabled = iscrollviewable < icheight;
        }
    }
    /// <summary>
    /// Same layout as CreateItems for preset characters, three per row; the equipped preset fills
    /// the six preset paths, and the SET_CHAR.CUSTOMIZE entry gets the outfit icon.
    /// </summary>
    protected void CreateCItems()
    {
        cmpMDCItemList.Clear();
        int index = 0;
        GameObject goicontable = null;
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.customCDataList.Count; i++)
        {
            if (index == 0)
            {
                goicontable = Instantiate(prfModuleCLine);
                goicontable.transform.SetParent(trfMDC);
                goicontable.transform.localScale = Vector3.one;
                goicontable.transform.localPosition = Vector3.zero;
            }

            GameObject go = Instantiate(prfModuleCSelectItem);
            go.transform.SetParent(goicontable.transform);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = arV3_CompPos[index];
            cmpMDCItemList.Add(go.GetComponent<ModuleSelectItem>());
            cmpMDCItemList[i].cmpCustomMgr = this;
            bool buse = i.Equals(iUsedItemC);
            cmpMDCItemList[i].SetItemInfo(CT.COMP, i, Singleton<TCDataMgr>.Instance.customCDataList[i].Path, buse, buse);
            cmpMDCItemList[i].SetItemAvailable(Singleton<TCDataMgr>.Instance.customCDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE));
            cmpMDCItemList[i].SetSound(asCommon);
            cmpMDCItemList[i].SetBadge(false);
            // The icon is parented to the item, scaled 1.3 and shifted so it sits inside the
            // entry; cmpCharCIcon keeps the last such entry.
            if (Singleton<TCDataMgr>.Instance.customCDataList[i].ID.Equals(SET_CHAR.CUSTOMIZE))
            {
                GameObject goicon = Instantiate(prfCharCIcon);
                goicon.transform.SetParent(cmpMDCItemList[i].transform);
                goicon.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                goicon.transform.localPosition = new Vector3(-12f, -78f, 0f);
                cmpCharCIcon = goicon.GetComponent<CharacterCIcon>();
            }
            // A preset stores one item number per part type; each is turned into a path with its
            // 1-based type and copied to the equipped array.
            if (buse)
            {
                arStrSelectedPathC[CT.HAIR] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.HAIR + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Hair);
                arStrSelectedPathC[CT.EYES] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.EYES + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Eyes);
                arStrSelectedPathC[CT.MOUTH] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.MOUTH + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Mouth);
                arStrSelectedPathC[CT.BODY] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.BODY + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Body);
                arStrSelectedPathC[CT.ACC] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.ACC + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Acc);
                arStrSelectedPathC[CT.TOOLS] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.TOOLS + 1, Singleton<TCDataMgr>.Instance.customCDataList[i].Tools);
                for (int j = 0; j < arStrUsedPath.Length; j++)
                {
                    arStrUsedPathC[j] = arStrSelectedPathC[j];
                }
            }

            index++;
            if (index >= 3)
            {
                index = 0;
            }
        }

        float fitemsize = prfModuleCLine.GetComponent<UISprite>().height;
        int itableheight = 0;
        float fscrollviewheight = svModuleC.GetComponent<UIPanel>().GetViewSize().y;
        int iscrollviewable = (int)(fscrollviewheight / fitemsize);
        if (fitemsize * iscrollviewable + itableheight > fscrollviewheight)
        {
            iscrollviewable--;
        }

        int iccheight = (trfMDC.childCount + tblMDC.columns - 1) / tblMDC.columns;
        tblMDC.repositionNow = true;
        svModuleC.ResetPosition();
        svModuleC.enabled = iscrollviewable < iccheight;
    }

    /// <summary>
    /// Flags every menu so the next OpenModule discards previews, puts the equipped outfit back on
    /// the preview character, and clears the badges of the tab being viewed.
    /// </summary>
    public void CloseModule()
    {
        bOpen = true;
        for (int i = 0; i < arBOpen.Length; i++)
        {
            arBOpen[i] = true;
        }
        bOpenC = true;
        //rechange character
        if (TCDataMgr.customizeData.ModuleC.Equals(SET_CHAR.CUSTOMIZE))
        {
            cmpCharVisible.SetModuleAll(arStrUsedPath);
            cmpCharVisible.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
        }
        else
        {
            cmpCharVisible.SetModuleAll(arStrUsedPathC);
            int charIndex = iUsedItemC;
            Color skinCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinGreen / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinBlue / 255f);
            Color skinShadCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowGreen / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowBlue / 255f);
            cmpCharVisible.ChangeSkinColor(skinCol, skinShadCol);
        }

        ResetNewCustom();
    }
    /// <summary>
    /// Brings the screen back to the equipped state before showing it. It calls
    /// BtnModuleMenuPressed, which returns at once when it is itself the caller because bLoading is
    /// set, so the two do not recurse more than one level.
    /// </summary>
    public void OpenModule()
    {
        cmpUIGame.SetGameDiamond();
        //change to current character page
        if (TCDataMgr.customizeData.ModuleC.Equals(SET_CHAR.CUSTOMIZE))
        {
            BtnModuleMenuPressed(iIndex0);
        }
        else
        {
            BtnModuleMenuPressed(iIndex1);
        }

        //customize menu
        if (bOpen)
        {
            bOpen = false;
            for (int i = 0; i < 6; i++)
            {
                arStrSelectedPath[i] = arStrUsedPath[i];
                arStrSelectedPathC[i] = arStrUsedPathC[i];
            }
        }
        // Only the visible menu and, in menu 0, only the visible part type is reset here; the
        // other types keep their flag until their tab is opened.
        if (arBOpen[iCurrentModuleType] && iCurrentMenu.Equals(iIndex0))
        {
            arBOpen[iCurrentModuleType] = false;

            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(false);
            arISelectedItem[iCurrentModuleType] = arIUsedItem[iCurrentModuleType];
            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(true);
            arStrSelectedPath[iCurrentModuleType] = arStrUsedPath[iCurrentModuleType];
        }

        else if (bOpenC && iCurrentMenu.Equals(iIndex1))
        {
            bOpenC = false;

            cmpMDCItemList[iSelectedItemC].SetItemSelected(false);
            iSelectedItemC = iUsedItemC;
            cmpMDCItemList[iSelectedItemC].SetItemSelected(true);
        }

    }
    #endregion

    #region Custom Event
    /// <summary>
    /// Switches menus. Menu 0 is refused while a preset other than SET_CHAR.CUSTOMIZE is equipped
    /// and the unequip panel opens instead.
    /// </summary>
    public void BtnModuleMenuPressed(int index)
    {
        if (bLoading)
            return;
        bLoading = true;

        if (index.Equals(iIndex0))
        {
            if (!TCDataMgr.customizeData.ModuleC.Equals(SET_CHAR.CUSTOMIZE))
            {
                cmpUIGame.OpenPanelUnequip();
                bLoading = false;
                return;
            }
        }

        iCurrentMenu = index;
        OpenModule();
        
        // Menu 0 shows the part outfit and the skin button. Menu 1 reselects the equipped preset,
        // refreshes the outfit icon from the previewed parts, and shows either the part outfit or
        // the preset's paths.
        switch (iCurrentMenu)
        {
            case 0:
                goBtnSkinColor.SetActive(true);
                ChangeModuleC(null);
                ShowModuleInfo(iCurrentModuleType, arISelectedItem[iCurrentModuleType]);
                break;
            case 1:
                goBtnSkinColor.SetActive(false);
                cmpMDCItemList[iSelectedItemC].SetItemSelected(false);
                iSelectedItemC = iUsedItemC;
                cmpMDCItemList[iSelectedItemC].SetItemSelected(true);
                cmpCharCIcon.SetModuleAll(arStrSelectedPath);
                cmpCharCIcon.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
                if (IndexToNum(CT.COMP, iSelectedItemC).Equals(SET_CHAR.CUSTOMIZE))
                {
                    ChangeModuleC(null);
                }
                else
                {
                    ChangeModuleC(arStrSelectedPathC);
                }
                ShowModuleInfo(CT.COMP, iSelectedItemC);
                break;
            default:
                break;
        }

        bLoading = false;
    }

    /// <summary>
    /// Leaves the current tab first: its grid is hidden, its tab lowered to y 0, and its badges
    /// cleared, which ResetNewCustom does for iCurrentModuleType, so that must happen before the
    /// type changes.
    /// </summary>
    public void BtnSelectTabItem(int typeindex)
    {
        arGoModuleTapGrid[iCurrentModuleType].SetActive(false);
        arTrfTab[iCurrentModuleType].localPosition = new Vector3(arTrfTab[iCurrentModuleType].localPosition.x, 0f, 0f);

        ResetNewCustom();

        iCurrentModuleType = typeindex;
        arGoModuleTapGrid[typeindex].SetActive(true);
        arTrfTab[iCurrentModuleType].localPosition = new Vector3(arTrfTab[iCurrentModuleType].localPosition.x, 8f, 0f);

        OpenModule();
        cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Costume, false);

        // Reselects the stored item only when that index exists in the list; an empty list skips
        // it.
        if (arCmpMDItemList[typeindex].Count > arISelectedItem[typeindex])
        {
            BtnSelectItem(typeindex, arISelectedItem[typeindex]);
        }
    }

    /// <summary>
    /// Fills the detail area for an item. Calls for a part type other than the visible one, or for
    /// a non-preset type in menu 1, are ignored.
    /// </summary>
    protected void ShowModuleInfo(int itype, int index)
    {
        if (iCurrentMenu.Equals(iIndex0) && !itype.Equals(iCurrentModuleType))
        {
            return;
        }
        if (iCurrentMenu.Equals(iIndex1) && !itype.Equals(CT.COMP))
        {
            return;
        }

        bool bhave = false;
        bool buse = false;

        int ieffectvalue = 0;
        int iefctype = 0;
        int isubtype = 0;
        switch (iCurrentMenu)
        {
            case 0:
                bhave = Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                // "In use" means the selection of this type equals the equipped item, not that
                // index itself is equipped.
                buse = arISelectedItem[itype].Equals(arIUsedItem[itype]);
                iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].EfcType;
                isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].SubType;
                ieffectvalue = Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].EfcValue;

                SetModuleInfo(
                    Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].Name, false, bhave, buse,
                    Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].BuyPrice,
                    iefctype, isubtype, ieffectvalue);
                break;
            case 1:
                bhave = Singleton<TCDataMgr>.Instance.customCDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                buse = iSelectedItemC.Equals(iUsedItemC);
                iefctype = Singleton<TCDataMgr>.Instance.customCDataList[index].EfcType;
                isubtype = Singleton<TCDataMgr>.Instance.customCDataList[index].SubType;
                ieffectvalue = Singleton<TCDataMgr>.Instance.customCDataList[index].EfcValue;

                SetModuleInfo(
                    Singleton<TCDataMgr>.Instance.customCDataList[index].Name, false, bhave, buse,
                    Singleton<TCDataMgr>.Instance.customCDataList[index].BuyPrice,
                    iefctype, isubtype, ieffectvalue);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Button rules: owned and not equipped shows the use button; equipped shows the in-use sprite
    /// unless bnousebtn; not owned shows the buy button.
    /// </summary>
    public void SetModuleInfo(string infoname, bool bnousebtn, bool bhave, bool buse, ulong idia, int iefctype, int isubtype, int ieffect)
    {
        lblCustomName.text = LocalizationText.GetText(infoname);
        SetModuleDesc(iefctype, isubtype, ieffect);
        goBtnInUse.SetActive(bhave && !buse);
        goSprInUse.SetActive(!bnousebtn && buse);
        goBtnBuyDia.SetActive(!bhave);
        // Price with group separators, for example 12500 becomes "12,500" under an English
        // culture.
        lblBtnBuyDia.text = string.Format("{0:#,0}", idia);
        tblBtnBuyDia.repositionNow = true;
        iCurDiaPrice = idia;
    }
    protected void SetModuleDesc(int iefctype, int isubtype, int iefcvalue)
    {
        // A null description text is shown as "-".
        string desc = Singleton<StringCombineMgr>.Instance.GetEfcText(iefctype, isubtype, iefcvalue);
        if(desc == null)
        {
            desc = "-";
        }
        lblCustomDesc.text = desc;
    }

    /// <summary>
    /// Clears the "new" badges of what is being viewed, then turns off the costume menu badge only
    /// if no part type and no preset still has a pending entry.
    /// </summary>
    public void ResetNewCustom()
    {
        bool bhaveother = true;
        switch (iCurrentMenu)
        {
            case 0:
                // Menu 0 handles only the current part type; other types keep their badges.
                if (newCustomPWList[iCurrentModuleType].Count > 0)
                {
                    for (int i = 0; i < newCustomPWList[iCurrentModuleType].Count; i++)
                    {
                        arCmpMDItemList[iCurrentModuleType][newCustomPWList[iCurrentModuleType][i]].SetBadge(false);
                    }
                    newCustomPWList[iCurrentModuleType].Clear();
                }
                arGoBadge[iCurrentModuleType].SetActive(false);
                // Any other part type still pending keeps the menu badge on; reaching the end sets
                // bhaveother false so the same scan is not repeated below.
                for (int i = 0; i < newCustomPWList.Count; i++)
                {
                    if (newCustomPWList[i].Count > 0)
                    {
                        return;
                    }
                }
                bhaveother = false;
                break;
            case 1:
                if (newCustomCList.Count > 0)
                {
                    for (int i = 0; i < newCustomCList.Count; i++)
                    {
                        cmpMDCItemList[newCustomCList[i]].SetBadge(false);
                    }
                    newCustomCList.Clear();
                }
                break;
            default:
                break;
        }

        if (newCustomCList.Count > 0)
        {
            return;
        }
        
        // Reached from menu 1 or another value with bhaveother still true, so the part lists are
        // scanned here instead.
        if(!iCurrentMenu.Equals(iIndex0) && bhaveother)
        {
            for (int i = 0; i < newCustomPWList.Count; i++)
            {
                if (newCustomPWList[i].Count > 0)
                {
                    return;
                }
            }
        }

        cmpUIGame.SetMenuBadge((int)GAME_MENU.COSTUME, false);
    }

    /// <summary>
    /// Charges the selected item's price when the balance covers it, grants it through GetModule
    /// (which opens the purchase panel), saves the play data and refreshes the diamond display;
    /// otherwise opens the diamond shop.
    /// </summary>
    public void BtnBuyDiaPressed()
    {
        if (bLoading)
            return;
        bLoading = true;
        ulong idia = 0;
        switch (iCurrentMenu)
        {
            case 0:
                idia = Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].BuyPrice;
                if (TCDataMgr.playData.GameDiamond >= idia)
                {
                    Singleton<GameMoneyMgr>.Instance.SubDiamond(idia);
                    GetModule(iCurrentModuleType, arISelectedItem[iCurrentModuleType], false, true);
                    cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
                    cmpUIGame.SetGameDiamond();
                }
                else
                {
                    cmpUIGame.OpenDiaBuyPanel();
                }
                break;
            case 1:
                idia = Singleton<TCDataMgr>.Instance.customCDataList[iSelectedItemC].BuyPrice;
                if (TCDataMgr.playData.GameDiamond >= idia)
                {
                    Singleton<GameMoneyMgr>.Instance.SubDiamond(idia);
                    GetModule(CT.COMP, iSelectedItemC, false, true);
                    cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
                    cmpUIGame.SetGameDiamond();
                }
                else
                {
                    cmpUIGame.OpenDiaBuyPanel();
                }
                break;
            default:
                break;
        }
        bLoading = false;
	}

    //just use this for outgame
    public void GetModuleByNum(int itype, int inum, bool bbadge = false, bool bpasv = true)
    {
        GetModule(itype, NumToIndex(itype, inum), bbadge, bpasv);
    }

    /// <summary>
    /// Grants an item. Types below 6 address customPDataWList[type][index] and CT.COMP addresses
    /// customCDataList[index]; other types only play the sound and may open the panel. bbadge
    /// records it as new, bpasv opens the purchase panel.
    /// </summary>
    public void GetModule(int type, int index, bool bbadge = false, bool bpasv = true)
    {
        // The detail buttons switch to the owned state; SetModuleInfo sets them again on the next
        // selection.
        goBtnInUse.SetActive(true);
        goBtnBuyDia.SetActive(false);

        //input db
        if (type < 6)
        {
            // Ownership is set in memory and then sent with the item ID to the database manager.
            Singleton<TCDataMgr>.Instance.customPDataWList[type][index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
            cmpConnectDBMgr.UpdateCustomPData(Singleton<TCDataMgr>.Instance.customPDataWList[type][index].ID,
                Singleton<TCDataMgr>.Instance.customPDataWList[type][index].IHave);
            arCmpMDItemList[type][index].SetItemAvailable(true);

            // Parts raise both the total and the part counter; presets raise only the total.
            Singleton<TCDataMgr>.Instance.iCustomCount++;
            Singleton<TCDataMgr>.Instance.iCustomPCount++;
            Singleton<TCDataMgr>.Instance.CheckCard(9);
            cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Costume);
            AnalyticsMgr.EventGetCustomP(Singleton<TCDataMgr>.Instance.iCustomPCount);

            LBACGCMgr.Instance.SaveACScore(2, Singleton<TCDataMgr>.Instance.iCustomCount, 1);
            //bonus
            int iefctype = Singleton<TCDataMgr>.Instance.customPDataWList[type][index].EfcType;
            int isubtype = Singleton<TCDataMgr>.Instance.customPDataWList[type][index].SubType;
            // The item's effect is registered with the owned flag.
            Singleton<TCDataMgr>.Instance.SetModuleBonus(iefctype, isubtype,
                Singleton<TCDataMgr>.Instance.customPDataWList[type][index].EfcValue, (int)TapChefDataFormat.eItemExits.HAVE);

            if (bbadge)
            {
                arCmpMDItemList[type][index].SetBadge(true);
                arGoBadge[type].SetActive(true);
                cmpUIGame.SetMenuBadge((int)GAME_MENU.COSTUME, true);

                // Created here too so a grant before the list exists still records the badge.
                if (newCustomPWList == null)
                {
                    newCustomPWList = new List<List<int>>();
                    for (int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList.Count; i++)
                    {
                        newCustomPWList.Add(new List<int>());
                    }
                }
                newCustomPWList[type].Add(index);
            }
        }
        else if (type.Equals(CT.COMP))
        {
            Singleton<TCDataMgr>.Instance.customCDataList[index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
            cmpConnectDBMgr.UpdateCustomCData(Singleton<TCDataMgr>.Instance.customCDataList[index].ID,
                Singleton<TCDataMgr>.Instance.customCDataList[index].IHave);
            cmpMDCItemList[index].SetItemAvailable(true);

            Singleton<TCDataMgr>.Instance.iCustomCount++;
            Singleton<TCDataMgr>.Instance.CheckCard(9);
            cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Costume);
            AnalyticsMgr.EventGetCustomC(Singleton<TCDataMgr>.Instance.customCDataList[index].Name);

            LBACGCMgr.Instance.SaveACScore(2, Singleton<TCDataMgr>.Instance.iCustomCount, 1);
            //bonus
            int iefctype = Singleton<TCDataMgr>.Instance.customCDataList[index].EfcType;
            int isubtype = Singleton<TCDataMgr>.Instance.customCDataList[index].SubType;
            Singleton<TCDataMgr>.Instance.SetModuleBonus(iefctype, isubtype,
                Singleton<TCDataMgr>.Instance.customCDataList[index].EfcValue, (int)TapChefDataFormat.eItemExits.HAVE);

            if (bbadge)
            {
                cmpMDCItemList[index].SetBadge(true);
                cmpUIGame.SetMenuBadge((int)GAME_MENU.COSTUME, true);
                if (newCustomCList == null)
                {
                    newCustomCList = new List<int>();
                }
                newCustomCList.Add(index);
            }
        }

        asGetBeautyItem.Play();

        if (bpasv)
        {
            cmpUIGame.OpenPanelCBuy((int)GAME_MENU.COSTUME);
        }
    }

    /// <summary>
    /// Equips the previewed item of the visible menu, updates the main character and stores the
    /// item number in customizeData.
    /// </summary>
    public void BtnInUsePressed()
    {
        if (bLoading)
            return;
        bLoading = true;

        if (iCurrentMenu.Equals(iIndex0))
        {
            arCmpMDItemList[iCurrentModuleType][arIUsedItem[iCurrentModuleType]].SetItemUsed(false);
            arIUsedItem[iCurrentModuleType] = arISelectedItem[iCurrentModuleType];
            arStrUsedPath[iCurrentModuleType] = arStrSelectedPath[iCurrentModuleType];
            arCmpMDItemList[iCurrentModuleType][arIUsedItem[iCurrentModuleType]].SetItemUsed(true);
            goSprInUse.SetActive(true);
            goBtnInUse.SetActive(false);

            cmpCharacterFSM.SetModule(iCurrentModuleType, arStrUsedPath[iCurrentModuleType]);

            // Types map in the order of Awake's array: 1 hair, 2 eyes, 3 mouth, 4 body, 5 acc, 6
            // tools. Equipping acc also advances the costume tutorial.
            switch (iCurrentModuleType + 1)
            {
                case 1:
                    TCDataMgr.customizeData.Hair = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    break;
                case 2:
                    TCDataMgr.customizeData.Eyes = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    break;
                case 3:
                    TCDataMgr.customizeData.Mouth = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    break;
                case 4:
                    TCDataMgr.customizeData.Body = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    break;
                case 5:
                    TCDataMgr.customizeData.Acc = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Costume, false);
                    break;
                case 6:
                    TCDataMgr.customizeData.Tools = IndexToNum(iCurrentModuleType, arIUsedItem[iCurrentModuleType]);
                    break;
                default:
                    break;
            }
        }
        else if (iCurrentMenu.Equals(iIndex1))
        {
            cmpMDCItemList[iUsedItemC].SetItemUsed(false);
            iUsedItemC = iSelectedItemC;
            for (int i = 0; i < arStrUsedPath.Length; i++)
            {
                arStrUsedPathC[i] = arStrSelectedPathC[i];
            }
            cmpMDCItemList[iUsedItemC].SetItemUsed(true);
            goSprInUse.SetActive(true);
            goBtnInUse.SetActive(false);

            // The preset's ID is saved; equipping SET_CHAR.CUSTOMIZE puts the equipped part outfit
            // and palette skin color back on the main character.
            TCDataMgr.customizeData.ModuleC = IndexToNum(CT.COMP, iUsedItemC);
            if (TCDataMgr.customizeData.ModuleC.Equals(SET_CHAR.CUSTOMIZE))
            {
                cmpCharacterFSM.SetModuleAll(arStrUsedPath);
                cmpCharacterFSM.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
            }
            else
            {
                int charIndex = iSelectedItemC;
                cmpCharacterFSM.SetModuleAll(arStrUsedPathC);
                Color skinCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinRed / 255f,
                    Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinGreen / 255f,
                    Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinBlue / 255f);
                Color skinShadCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowRed / 255f,
                    Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowGreen / 255f,
                    Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowBlue / 255f);
                cmpCharacterFSM.ChangeSkinColor(skinCol, skinShadCol);
            }
        }

        bLoading = false;
    }
    #endregion

    #region Custom Item
    /// <summary>
    /// Previews an item without equipping it. Repeating the current selection returns early.
    /// </summary>
    public void BtnSelectItem(int type, int index)
    {
        if (iCurrentMenu.Equals(iIndex0))
        {
            if (iCurrentModuleType.Equals(type) && arISelectedItem[type].Equals(index))
            {
                return;
            }

            iCurrentModuleType = type;
            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(false);
            arISelectedItem[iCurrentModuleType] = index;
            arCmpMDItemList[iCurrentModuleType][arISelectedItem[iCurrentModuleType]].SetItemSelected(true);
            // Updates the selected path for this type and the preview character together through
            // ChangeModule.
            ChangeModule(iCurrentModuleType, Singleton<StringCombineMgr>.Instance.CombineModulePath(iCurrentModuleType + 1, Singleton<TCDataMgr>.Instance.customPDataWList[iCurrentModuleType][index].Path));
            ShowModuleInfo(iCurrentModuleType, index);

            if (iCurrentModuleType == CT.ACC)
            {
                cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Costume, false);
            }
        }
        else if (iCurrentMenu.Equals(iIndex1))
        {
            if (iSelectedItemC.Equals(index))
            {
                return;
            }

            cmpMDCItemList[iSelectedItemC].SetItemSelected(false);
            iSelectedItemC = index;
            cmpMDCItemList[iSelectedItemC].SetItemSelected(true);

            string[] arpath = null;
            // The SET_CHAR.CUSTOMIZE entry has no path set of its own, so arpath stays null and
            // ChangeModuleC shows the player's part outfit.
            if (!IndexToNum(CT.COMP, iSelectedItemC).Equals(SET_CHAR.CUSTOMIZE))
            {
                arpath = new string[6];
                arpath[CT.HAIR] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.HAIR + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Hair);
                arpath[CT.EYES] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.EYES + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Eyes);
                arpath[CT.MOUTH] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.MOUTH + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Mouth);
                arpath[CT.BODY] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.BODY + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Body);
                arpath[CT.ACC] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.ACC + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Acc);
                arpath[CT.TOOLS] = Singleton<StringCombineMgr>.Instance.CombineModulePath(CT.TOOLS + 1, Singleton<TCDataMgr>.Instance.customCDataList[index].Tools);
            }

            ChangeModuleC(arpath);
            ShowModuleInfo(CT.COMP, index);
        }
    }
    #endregion

    #region Character UI
    /// <summary>
    /// Cycles the saved skin color index through Global.AR_CLR_SKIN; with a length of 4 the steps
    /// are 0, 1, 2, 3, then back to 0. Both characters are updated at once.
    /// </summary>
    public void BtnChangeCharClrPressed()
    {
        if (bLoading)
            return;
        bLoading = true;

        TCDataMgr.customizeData.SkinColor++;
        if (TCDataMgr.customizeData.SkinColor >= Global.AR_CLR_SKIN.Length)
        {
            TCDataMgr.customizeData.SkinColor = 0;
        }
        cmpCharacterFSM.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
        cmpCharVisible.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);

        bLoading = false;
    }
    /// <summary>
    /// Drops every preview and shows the equipped outfit again. With SET_CHAR.CUSTOMIZE equipped,
    /// all six part selections are reset; otherwise only the preset selection.
    /// </summary>
    public void BtnReturnCharPressed()
    {
        if (bLoading)
            return;
        bLoading = true;

        if (TCDataMgr.customizeData.ModuleC.Equals(SET_CHAR.CUSTOMIZE))
        {
            for (int i = 0; i < arStrUsedPath.Length; i++)
            {
                arCmpMDItemList[i][arISelectedItem[i]].SetItemSelected(false);
                arISelectedItem[i] = arIUsedItem[i];
                arCmpMDItemList[i][arISelectedItem[i]].SetItemSelected(true);
                ChangeModule(i, arStrUsedPath[i]);
                ChangeModule(i, Singleton<StringCombineMgr>.Instance.CombineModulePath(i + 1, Singleton<TCDataMgr>.Instance.customPDataWList[i][arISelectedItem[i]].Path));
            }
            if (iCurrentMenu.Equals(iIndex0))
            {
                ShowModuleInfo(iCurrentModuleType, arISelectedItem[iCurrentModuleType]);
            }
            else if (iCurrentMenu.Equals(iIndex1))
            {
                cmpMDCItemList[iSelectedItemC].SetItemSelected(false);
                iSelectedItemC = iUsedItemC;
                cmpMDCItemList[iSelectedItemC].SetItemSelected(true);
                ChangeModuleC(null);
                cmpCharCIcon.SetModuleAll(arStrUsedPath);
                cmpCharCIcon.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
                ShowModuleInfo(CT.COMP, iSelectedItemC);
            }
        }
        else
        {
            cmpMDCItemList[iSelectedItemC].SetItemSelected(false);
            iSelectedItemC = iUsedItemC;
            cmpMDCItemList[iSelectedItemC].SetItemSelected(true);
            ChangeModuleC(arStrUsedPathC);
            ShowModuleInfo(CT.COMP, iSelectedItemC);
        }

        bLoading = false;
    }
    #endregion

    /// <summary>
    /// Types outside 0 to 5 for the six-slot array are ignored; otherwise the path becomes the
    /// selected path and goes onto the preview character.
    /// </summary>
    public void ChangeModule(int type, string path)
    {
        if (type < 0 || type > arStrSelectedPath.Length - 1)
        {
            return;
        }

        arStrSelectedPath[type] = path;
        cmpCharVisible.SetModule(type, path);
    }
    /// <summary>
    /// Null shows the selected part outfit with the palette skin color. An array needs at least six
    /// entries; they become the selected preset paths and are shown with the skin colors of
    /// customCDataList[iSelectedItemC].
    /// </summary>
    public void ChangeModuleC(string[] arpath)
    {
        if (arpath == null)
        {
            cmpCharVisible.SetModuleAll(arStrSelectedPath);
            cmpCharVisible.ChangeSkinColor(TCDataMgr.customizeData.SkinColor);
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                arStrSelectedPathC[i] = arpath[i];
            }
            cmpCharVisible.SetModuleAll(arpath);
            int charIndex = iSelectedItemC;
            Color skinCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinGreen / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinBlue / 255f);
            Color skinShadCol = new Color(Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowRed / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowGreen / 255f,
                Singleton<TCDataMgr>.Instance.customCDataList[charIndex].ISkinShadowBlue / 255f);
            cmpCharVisible.ChangeSkinColor(skinCol, skinShadCol);
        }
    }

    /// <summary>
    /// Turns a list position into the stored item number: ID for presets, MNum for parts.
    /// NumToIndex is its inverse.
    /// </summary>
    public int IndexToNum(int itype, int index)
    {
        if (itype.Equals(CT.COMP))
        {
            return Singleton<TCDataMgr>.Instance.customCDataList[index].ID;
        }
        else
        {
            return Singleton<TCDataMgr>.Instance.customPDataWList[itype][index].MNum;
        }
    }
    /// <summary>
    /// Linear search for the first entry with that number; when none matches it returns 0, the
    /// first item's index.
    /// </summary>
    public int NumToIndex(int itype, int inum)
    {
        int resultindex = 0;
        if (itype.Equals(CT.COMP))
        {
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.customCDataList.Count; i++)
            {
                if (inum.Equals(Singleton<TCDataMgr>.Instance.customCDataList[i].ID))
                {
                    return i;
                }
            }
        }
        else
        {
            for (int i = 0; i < Singleton<TCDataMgr>.Instance.customPDataWList[itype].Count; i++)
            {
                if (inum.Equals(Singleton<TCDataMgr>.Instance.customPDataWList[itype][i].MNum))
                {
                    return i;
                }
            }
        }
        return resultindex;
    }
    /// <summary>
    /// CT.COMP in menu 1, otherwise the visible part type.
    /// </summary>
    public int GetCurMenu()
    {
        if (iCurrentMenu.Equals(iIndex1))
        {
            return CT.COMP;
        }
        else
        {
            return iCurrentModuleType;
        }
    }
    /// <summary>
    /// Item number of the current selection, in the same form as saved in customizeData.
    /// </summary>
    public int GetCurItem()
    {
        if (iCurrentMenu.Equals(iIndex1))
        {
            return IndexToNum(CT.COMP, iSelectedItemC);
        }
        else
        {
            return IndexToNum(iCurrentModuleType, arISelectedItem[iCurrentModuleType]);
        }
    }
    /// <summary>
    /// Ownership of the item with that number; an unmatched number checks the item at index 0.
    /// </summary>
    public bool IsHaveCustom(int itype, int inum)
    {
        if (itype.Equals(CT.COMP))
        {
            return Singleton<TCDataMgr>.Instance.customCDataList[NumToIndex(itype, inum)].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
        }
        else
        {
            return Singleton<TCDataMgr>.Instance.customPDataWList[itype][NumToIndex(itype, inum)].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
        }
    }
    /// <summary>
    /// Compares against the saved equipped numbers, not against the preview; a type outside 1 to 6
    /// after adding 1 returns false.
    /// </summary>
    public bool IsUsedCustom(int itype, int inum)
    {
        if (itype.Equals(CT.COMP))
        {
            return TCDataMgr.customizeData.ModuleC.Equals(inum);
        }
        else
        {
            switch (itype + 1)
            {
                case 1:
                    return TCDataMgr.customizeData.Hair.Equals(inum);
                case 2:
                    return TCDataMgr.customizeData.Eyes.Equals(inum);
                case 3:
                    return TCDataMgr.customizeData.Mouth.Equals(inum);
                case 4:
                    return TCDataMgr.customizeData.Body.Equals(inum);
                case 5:
                    return TCDataMgr.customizeData.Acc.Equals(inum);
                case 6:
                    return TCDataMgr.customizeData.Tools.Equals(inum);
                default:
                    break;
            }
        }
        return false;
    }

}
