/*
 * Builds and drives the prestige screen: one row per entry in TCDataMgr's prestigeDataList, each
 * showing icon, name, level, effect text and a price. Awake creates the rows and the parallel
 * price list biPrsPriceList, so both lists share the data list's indexes; Start then enables the
 * new-restaurant button and clears bLoading so upgrades are accepted. UpgradePrestigeItem spends
 * prestige, raises the level, applies the bonus through TCDataMgr, saves via ConnectDBMgr, redraws
 * the row and scrolls it into view. NewRestaurant grants prestige earned from the cook level and
 * restarts the run through the other managers. ResetItems and ReInitPrice rebuild bonuses or
 * prices for rows that already exist.
 */
using UnityEngine;
using System.Collections.Generic;
using ScottGarland;

public class PrestigeMgr : MonoBehaviour
{
#region Prestige Sound
    /// <summary>
    /// Playback points: asNewRestaurant plays in NewRestaurant, asUsePrestige is handed to every
    /// row, asGetPrestigeItem plays on a row's first purchase and asUpgradePrestige on later
    /// levels.
    /// </summary>
    [Header("Prestige Sound")]
    public AudioSource asNewRestaurant;
    public AudioSource asUsePrestige;
    public AudioSource asGetPrestigeItem;
    public AudioSource asUpgradePrestige;
#endregion
#region Prestige UI
    [Header("Prestige UI")]
    public GameObject goBtnNewRestaurant;
    public GameObject goBtnNewRestaurantFake;
#endregion
#region Prestige Item UI

    //Item
    [Header("Prestige Item UI")]
    public GameObject prfPrestigeItem;
    /// <summary>
    /// Rows are parented under this table; the scroll view's UIPanel supplies the view height and
    /// the clip offset used for cell metrics and scrolling.
    /// </summary>
    public UITable tblPrestigeItem;
    public UIScrollView svPrestigeItem;
    protected UIPanel panelPrestigeItem;

    protected Transform trfTblPrestigeItem;
    /// <summary>
    /// Row i shows prestigeDataList[i]; the code relies on both lists having the same count and
    /// order.
    /// </summary>
    protected List<PrestigeItem> prsItemList;
    /// <summary>
    /// Price shown and charged for row i: CurPrice scaled by PPriceMgr's total percent, except the
    /// entry with ID 13, which uses CurPrice unscaled.
    /// </summary>
    protected List<BigInteger> biPrsPriceList;
    /// <summary>
    /// Part of the view height left over after whole cells, e.g. a 450 view with 100 cells gives
    /// 50; used to align a row with the view's bottom edge.
    /// </summary>
    protected float fSvOffset;
#endregion
#region Manager Component
    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;
    public CharMgr cmpCharMgr;
    public ManageMgr cmpManageMgr;
    public CookMgr cmpCookMgr;
    public SkillMgr cmpSkillMgr;
#endregion
#region Language UI
    [Header("Language UI")]
    public UILabel lblBtnNewRestaurant;
    public UILabel lblBtnNewRestaurantFake;
    public UILabel lblBtnNewRestaurantMore;
#endregion
    /// <summary>
    /// True from construction until Start and while an upgrade runs; UpgradePrestigeItem returns at
    /// once while it is set.
    /// </summary>
    protected bool bLoading = true;
    /// <summary>
    /// Placeholder values; Awake replaces both from the prefab and panel sizes.
    /// </summary>
    protected int iMaxCellCount = 1;
    protected float fCellHeight = 100f;

    /// <summary>
    /// Cell metrics must be computed before CreateItems, because each row's draggable flag compares
    /// iMaxCellCount with the row count.
    /// </summary>
    void Awake()
    {
        bLoading = true;

        trfTblPrestigeItem = tblPrestigeItem.GetComponent<Transform>();
        panelPrestigeItem = svPrestigeItem.GetComponent<UIPanel>();

        fCellHeight = prfPrestigeItem.GetComponent<UISprite>().height;
        fSvOffset = panelPrestigeItem.GetViewSize().y % fCellHeight;
        // Whole cells that fit, truncated: a 450 view with 100 cells gives 4.
        iMaxCellCount = (int)(panelPrestigeItem.GetViewSize().y / fCellHeight);

        CreateItems();
        // false updates only the button labels; the rows already got their text in CreateItems.
        ReloadLanguage(false);
    }

    /// <summary>
    /// Runs after every Awake, so the button state and the unlocking of bLoading come after the
    /// rows exist.
    /// </summary>
    void Start()
    {
        SetNewResAvail();
        bLoading = false;
    }

    /// <summary>
    /// Labels take NewResCount + 2, so a player with no restarts yet sees 2. With bdetail true each
    /// row's name, level and description are redone; prices and buttons are left unchanged. Needs
    /// prsItemList from Awake.
    /// </summary>
    public void ReloadLanguage(bool bdetail)
    {
        lblBtnNewRestaurant.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2);
        lblBtnNewRestaurantFake.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2);
        lblBtnNewRestaurantMore.text = string.Format(LocalizationText.GetText("newres_morelevel"));

        if (bdetail == false)
            return;

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            bool level1 = (Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0);
            // MaxLevel of 0 or less means no cap; otherwise the row is maxed once Level reaches
            // MaxLevel, e.g. MaxLevel 5 and Level 5.
            bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel));
            if (islevelmax)
            {
                // Maxed rows show the current effect from iPrsEffectList and no next-level text.
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
            }
            else if (!level1)
            {
                // Unbought rows preview BaseEffect, since iPrsEffectList has no effect to show for
                // them.
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
            }
            else
            {
                // Value for the next-level text, e.g. BaseEffect 10, AddEffect 5, Level 2 gives 10
                // + 5 × 2 = 20.
                int efcvalue = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + (Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, efcvalue));
            }
        }
    }

    /// <summary>
    /// Instantiates every row; called once from Awake. ResetItems later reuses these objects
    /// instead of creating new ones.
    /// </summary>
    protected void CreateItems()
    {
        prsItemList = new List<PrestigeItem>();
        biPrsPriceList = new List<BigInteger>();

        // Dragging is enabled only when rows outnumber the cells that fit, e.g. 12 rows with 4
        // visible.
        bool bdraggable = (iMaxCellCount < Singleton<TCDataMgr>.Instance.prestigeDataList.Count);

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            GameObject go = Instantiate(prfPrestigeItem);
            // After reparenting, scale and position are reset so the table positions each row
            // itself when it repositions.
            go.transform.SetParent(trfTblPrestigeItem);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            prsItemList.Add(go.GetComponent<PrestigeItem>());

            prsItemList[i].index = i;
            // Gives each row a reference back to this manager and its own index.
            prsItemList[i].cmpPrestigeMgr = this;
            prsItemList[i].SetSound(asUsePrestige);

            prsItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Path);
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            // ID 13 is priced at CurPrice without the PPriceMgr factor; the same split is repeated
            // in ResetItems, ReInitPrice and UpgradePrestigeItem.
            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList.Add(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice);
            }
            else
            {
                biPrsPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent()));
            }
            
            bool level1 = (Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0);
            bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel));
            if (islevelmax)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
                // A maxed row has nothing left to buy, so "-" replaces the price.
                prsItemList[i].SetPrice("-");
            }
            else if (!level1)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }
            else
            {
                int efcvalue = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + (Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, efcvalue));
                prsItemList[i].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }

            // First flag: still upgradable; second: already bought.
            prsItemList[i].SetUpgradeBtn(!islevelmax, level1);
            prsItemList[i].SetAvailableLock(level1);
            prsItemList[i].SetDraggable(bdraggable);
        }

        // The table lays out the new rows on its next update rather than now.
        tblPrestigeItem.repositionNow = true;
    }

    /// <summary>
    /// Clears every prestige bonus, then reapplies each row's bonus from its stored level and
    /// redraws the row. It assumes prestigeDataList still has as many entries as prsItemList.
    /// </summary>
    public void ResetItems()
    {
        ResetPrestigeBonus();
        // Emptied so each Add in the loop lands at index i again.
        biPrsPriceList.Clear();

        bool bdraggable = (iMaxCellCount < Singleton<TCDataMgr>.Instance.prestigeDataList.Count);

        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            prsItemList[i].gameObject.SetActive(true);

            prsItemList[i].index = i;
            prsItemList[i].SetSound(asUsePrestige);

            prsItemList[i].SetIcon(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Path);
            prsItemList[i].SetName(LocalizationText.GetText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Name));
            prsItemList[i].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);

            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList.Add(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice);
            }
            else
            {
                biPrsPriceList.Add(BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent()));
            }

            // Applies row i's bonus before the branch below, which reads iPrsEffectList[i] for
            // maxed and bought rows. The final true differs from the false passed in
            // UpgradePrestigeItem.
            Singleton<TCDataMgr>.Instance.SetPrestigeBonus(
                        i,
                        Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType,
                        Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType,
                        Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level,
                        Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect,
                        Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect,
                        true);

            bool level1 = (Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0);
            bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel));
            if (islevelmax)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_master"));
                prsItemList[i].SetPrice("-");
            }
            else if (!level1)
            {
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect), string.Empty);
                prsItemList[i].SetEffectAdd(LocalizationText.GetText("all_buyitem"));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }
            else
            {
                int efcvalue = Singleton<TCDataMgr>.Instance.prestigeDataList[i].BaseEffect + (Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level);
                prsItemList[i].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[i]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, efcvalue));
                prsItemList[i].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[i].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[i].AddEffect));
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
            }

            prsItemList[i].SetUpgradeBtn(!islevelmax, level1);
            prsItemList[i].SetAvailableLock(level1);
            prsItemList[i].SetDraggable(bdraggable);
        }
    }

    /// <summary>
    /// Recomputes every stored price from CurPrice and the current PPriceMgr factor, so a change in
    /// that factor shows up. Returns without effect if any list is still null, as before Awake.
    /// Maxed rows keep their "-" label.
    /// </summary>
    public void ReInitPrice()
    {
        if ((Singleton<TCDataMgr>.Instance.prestigeDataList == null) || (prsItemList == null) || (biPrsPriceList == null))
            return;

        for (int i = 0; i < biPrsPriceList.Count; i++)
        {
            if (Singleton<TCDataMgr>.Instance.prestigeDataList[i].ID.Equals(13))
            {
                biPrsPriceList[i] = Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice;
            }
            else
            {
                biPrsPriceList[i] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent());
            }

            bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel));
            if (!islevelmax)
                prsItemList[i].SetPrice(biPrsPriceList[i].ToStringFormatL());
        }
    }
    
    /// <summary>
    /// Refreshes only the upgrade buttons of every row from the current levels.
    /// </summary>
    public void ReInitItems()
    {
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            bool level1 = (Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level > 0);
            bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[i].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[i].MaxLevel));

            prsItemList[i].SetUpgradeBtn(!islevelmax, level1);
        }
    }

    /// <summary>
    /// Flow: refuse if busy or maxed, check funds, raise the level, apply the bonus, charge, grow
    /// CurPrice, save, redraw and scroll. bLoading is cleared on every return path.
    /// </summary>
    public void UpgradePrestigeItem(int index)
    {
        if (bLoading == true)
            return;

        bLoading = true;

        bool islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel));
        if (islevelmax == true)
        {
            bLoading = false;
            return;
        }

        // The comparison uses the scaled price stored for the row, which is also the amount
        // charged below.
        if (TCDataMgr.playData.GamePrestige < biPrsPriceList[index])
        {
            cmpUIGame.OpenPanelNoPrestige();
            bLoading = false;
            return;
        }

        // The level goes up before SetPrestigeBonus so the bonus is computed from the new level.
        Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level++;
        Singleton<TCDataMgr>.Instance.SetPrestigeBonus(
                index, 
                Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, 
                Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, 
                Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level, 
                Singleton<TCDataMgr>.Instance.prestigeDataList[index].BaseEffect, 
                Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect, 
                false);
        // Charges the price computed for the old level; biPrsPriceList[index] is replaced only
        // after CurPrice has grown.
        Singleton<GameMoneyMgr>.Instance.SubPrestige(biPrsPriceList[index]);
        // Next base price is CurPrice × MulPrice + AddPrice; the new level and price go to
        // ConnectDBMgr straight away.
        Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice, Singleton<TCDataMgr>.Instance.prestigeDataList[index].MulPrice) + Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddPrice;
        cmpConnectDBMgr.UpdatePrestigeData(
                            Singleton<TCDataMgr>.Instance.prestigeDataList[index].ID, 
                            Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level,
                            Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice.ToString());

        if (Singleton<TCDataMgr>.Instance.prestigeDataList[index].ID.Equals(13))
        {
            biPrsPriceList[index] = Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice;
        }
        else
        {
            biPrsPriceList[index] = BigInteger.MultiplyFloat(Singleton<TCDataMgr>.Instance.prestigeDataList[index].CurPrice, Singleton<PPriceMgr>.Instance.GetTotalPercent());
        }

        AnalyticsMgr.EventUsePrs(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Name, Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level);

        prsItemList[index].SetLevel(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level);
        // Recomputed because the new level may have just reached MaxLevel.
        islevelmax = ((Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel > 0) && !(Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level < Singleton<TCDataMgr>.Instance.prestigeDataList[index].MaxLevel));
        if (islevelmax == true)
        {
            prsItemList[index].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[index]), string.Empty);
            prsItemList[index].SetEffectAdd(LocalizationText.GetText("all_master"));
            prsItemList[index].SetPrice("-");
        }
        else
        {
            int efcvalue = Singleton<TCDataMgr>.Instance.prestigeDataList[index].BaseEffect + (Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect * Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level);
            prsItemList[index].SetDesc(Singleton<StringCombineMgr>.Instance.GetEfcText(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.iPrsEffectList[index]), Singleton<StringCombineMgr>.Instance.GetEfcTextNextLv(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, efcvalue));
            prsItemList[index].SetEffectAdd(Singleton<StringCombineMgr>.Instance.GetEfcTextAdd(Singleton<TCDataMgr>.Instance.prestigeDataList[index].EfcType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].SubType, Singleton<TCDataMgr>.Instance.prestigeDataList[index].AddEffect));
            prsItemList[index].SetPrice(biPrsPriceList[index].ToStringFormatL());
        }
        
        // The row now has at least level 1, so it is shown as bought.
        prsItemList[index].SetAvailableLock(true);
        ReInitItems();

        prsItemList[index].ShowLevelUpEfc();
        cmpUIGame.SetGamePrestige();

        // Level 1 means this was the first purchase, so the count of owned items grows by one.
        if (Singleton<TCDataMgr>.Instance.prestigeDataList[index].Level.Equals(1))
        {
            asGetPrestigeItem.Play();
            Singleton<TCDataMgr>.Instance.iPrestigeCount++;
        }
        else
        {
            asUpgradePrestige.Play();
        }

        //나의 현재 오프셋 값을 구하고
        float fcellBotoffset = (index - iMaxCellCount + 1) * (fCellHeight * -1) + fSvOffset;
        // Clip offsets at which the row would sit at the bottom or top of the view. Example: cell
        // 100, 4 visible, fSvOffset 50, index 6 gives bottom −250 and top −600.
        float fcellTopoffset = index * fCellHeight*-1;
        float fclipoffset = panelPrestigeItem.clipOffset.y;
        
        // With clip offset 0 in that example, 0 > −250, so the view moves by 250 until the row
        // rests on its bottom edge. A clip offset below −600 moves it the other way until the row
        // is at the top. A row already visible triggers neither move.
        if (fclipoffset > fcellBotoffset)
        {
            svPrestigeItem.MoveRelative(new Vector3(0, fclipoffset - (fcellBotoffset), 0));
        }
        else if (fclipoffset < fcellTopoffset)
        {
            svPrestigeItem.MoveRelative(new Vector3(0, fclipoffset - (fcellTopoffset), 0));
        }

        bLoading = false;
    }

    /// <summary>
    /// Does nothing below cook level 101. Prestige is granted from the cook level before the run
    /// state is reset, because the reset would change that state. bads applies the ad bonus.
    /// </summary>
    public void NewRestaurant(bool bads = false)
    {
        if (TCDataMgr.playData.CookLevel < 101)
            return;

        // Marks this step of the restaurant tutorial as reached.
        cmpTutoMgr.SetTutoSubStep(TutoMgr.TUTO_Res, 4);

        BigInteger biTotPrestige = GetAvailablePrestige((ulong)TCDataMgr.playData.CookLevel, bads);
        Singleton<GameMoneyMgr>.Instance.AddPrestige(biTotPrestige);
        cmpUIGame.SetGamePrestige();

        asNewRestaurant.Play();
        TCDataMgr.playData.NewResCount++;
        Singleton<TCDataMgr>.Instance.CheckCard(5);
        AnalyticsMgr.EventNewRes();
        TrackMgr.Instance.HaveExperience(TCDataMgr.playData.NewResCount.Equals(1ul), "NewRestaurant");
        LBACGCMgr.Instance.SaveACScore(_ACGroupType.AC_GROUP_CHEF, (int)TCDataMgr.playData.NewResCount, _ACType.REQ_RESTAURANT);

        bool isAvail = false;
        // The badge lights when any entry's unscaled CurPrice is affordable; the PPriceMgr factor
        // is not applied here.
        for (int i = 0; i < Singleton<TCDataMgr>.Instance.prestigeDataList.Count; i++)
        {
            if (TCDataMgr.playData.GamePrestige >= Singleton<TCDataMgr>.Instance.prestigeDataList[i].CurPrice)
            {
                isAvail = true;
                break;
            }
        }
        cmpUIGame.SetMenuBadge((int)GAME_MENU.RESTAURANT, isAvail);

        // The run starts again: money, chef, staff, dish and skill cooldowns go back to their first
        // values; tools, cards and prestige items stay.
        TCDataMgr.playData.GameMoney = 0;
        cmpCharMgr.ResetChar();
        Singleton<CAbilMgr>.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);
        cmpCharMgr.SetCurCAbilInfo();
        cmpConnectDBMgr.ResetManageData();
        cmpManageMgr.ResetItems();
        cmpCookMgr.ResetCook();
        cmpSkillMgr.ResetReuseSkill();
        SetNewResAvail();
        // Saves playData only after all resets have run, so the stored data matches the restarted
        // state.
        cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
        cmpUIGame.SetGameMoney();
    }

    /// <summary>
    /// Leaves bLoading false on return, whatever it was before the call.
    /// </summary>
    public void SetNewResAvail()
    {
        bLoading = true;
        goBtnNewRestaurant.SetActive(TCDataMgr.playData.CookLevel >= 101);
        goBtnNewRestaurantFake.SetActive(!goBtnNewRestaurant.activeSelf);

        lblBtnNewRestaurant.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2);
        lblBtnNewRestaurantFake.text = string.Format(LocalizationText.GetText("menu_prs_newrestaurant"), TCDataMgr.playData.NewResCount + 2);

        bLoading = false;
    }

    /// <summary>
    /// The reward depends on ulevel, while the threshold check reads playData.CookLevel. Formula:
    /// level² × 0.01 × (1 + ⌊level × 0.01⌋ × 0.2), truncated to whole prestige. For level 150 that
    /// is 22500 × 0.01 = 225, ⌊1.5⌋ = 1, 225 × 1.2 ≈ 270. The result is then scaled by PGetMgr's
    /// percent, and by GetResAdsBonus when bads is true. Below level 101 it returns 0.
    /// </summary>
    public BigInteger GetAvailablePrestige(ulong ulevel, bool bads = false)
    {
        BigInteger biValue = new BigInteger(0L);
        if (TCDataMgr.playData.CookLevel >= 101)
        {
            biValue = new BigInteger((ulong)((ulevel * ulevel) * (0.01f) * (1 + ((int)(ulevel * 0.010001f)) * (0.200001f))));
            biValue = BigInteger.MultiplyFloat(biValue, Singleton<PGetMgr>.Instance.GetTotalPercent());

            if (bads == true)
                biValue = BigInteger.MultiplyFloat(biValue, GetResAdsBonus());
        }

        return biValue;
    }

    public float GetResAdsBonus()
    {
        // Fixed multiplier applied to the reward when bads is true.
        return 1.100001f;
    }

    /// <summary>
    /// Calls ResetPrestige on twelve managers, then empties iPrsEffectList. ResetItems calls this
    /// first and then reapplies each row's bonus.
    /// </summary>
    public void ResetPrestigeBonus()
    {
        Singleton<CAbilMgr>.Instance.ResetPrestige();
        Singleton<CHpMgr>.Instance.ResetPrestige();
        Singleton<CRewardMgr>.Instance.ResetPrestige();
        Singleton<MMoneyMgr>.Instance.ResetPrestige();
        Singleton<MPriceMgr>.Instance.ResetPrestige();
        Singleton<MTimeMgr>.Instance.ResetPrestige();
        Singleton<PGetMgr>.Instance.ResetPrestige();
        Singleton<PPriceMgr>.Instance.ResetPrestige();
        Singleton<SPriceMgr>.Instance.ResetPrestige();
        Singleton<SRTimeMgr>.Instance.ResetPrestige();
        Singleton<SUTimeMgr>.Instance.ResetPrestige();
        Singleton<TPriceMgr>.Instance.ResetPrestige();

        Singleton<TCDataMgr>.Instance.iPrsEffectList.Clear();
    }
}
