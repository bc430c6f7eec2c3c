using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml;
using ScottGarland;
using Stores.Renmevex;

/// <summary>
/// Keeps all loaded tables, counters and totals as instance state. Only playData, curAttendData and
/// customizeData are static, so they are shared by every reader regardless of instance.
/// </summary>
public class TCDataMgr : Singleton<TCDataMgr>
{
    /// <summary>
    /// Resources folder prefix for every table; each loader appends a file name, so "FoodData"
    /// resolves to "Xml/FoodData".
    /// </summary>
    public const string PATH_XML = "Xml/";

    /// <summary>
    /// Each UPDATE_ value is a marker written to PlayerPrefs. For skills, manage, prestige and left
    /// time, the loader compares the stored value against the constant; GetInt returns -1 when the
    /// key is absent, so the first run always differs. Changing one of these constants forces the
    /// matching recomputation once on the next load.
    /// </summary>
    public const int UPDATE_SKILL = 0;
    public const int UPDATE_MANAGE = 0;
    public const int UPDATE_PRESTIGE = 0;
    /// <summary>
    /// UPDATE_ALL, UPDATE_PLAY and UPDATE_CUSTOMIZE are only written to PlayerPrefs in SetDBMgr;
    /// nothing in this class reads them back.
    /// </summary>
    public const int UPDATE_ALL = 7;
    public const int UPDATE_PLAY = 0;
    public const int UPDATE_CUSTOMIZE = 0;
    public const int UPDATE_LEFTTIME = 0;

    // check & load
    protected bool bCheck = false;
    /// <summary>
    /// bCheck and bLoad make SetDBMgr run the version check and the full load once each until
    /// ResetCheckLoad clears both. CheckDBVer clears bLoad after a schema upgrade so that the data
    /// is reloaded from the upgraded database.
    /// </summary>
    protected bool bLoad = false;

    // play data
    public static TapChefDataFormat.sPlayData playData;

    /// <summary>
    /// Static and shared, but never assigned or read inside this class.
    /// </summary>
    public static AttendData curAttendData;

    /// <summary>
    /// Filled from the database by LoadCurMissionData; it is not merged with any XML table.
    /// </summary>
    public CurMissionData curMissionData;


    /// <summary>
    /// Food row count. ResetAllValuemgr first sets it from the raw FoodData node count, and
    /// LoadFoodData then overwrites it with the list count, which is the same number of rows.
    /// </summary>
    public int iCntFood;
    /// <summary>
    /// Manage row count, set the same two ways as iCntFood: from the raw XML nodes in
    /// ResetAllValuemgr and again from the finished list in LoadManageData.
    /// </summary>
    public int iCntManage;
    /// <summary>
    /// Indexed by mission MssType and holding the sum of MssRate over all missions of that type. It
    /// is grown with zeros so that every type up to the highest one has a slot.
    /// </summary>
    public List<int> iMssRateList;

    /// <summary>
    /// Copy of playData.MissionCountMax converted to ulong through its string form; it stays 0 if
    /// that text does not parse as a ulong.
    /// </summary>
    public ulong iMissionCountMax;

    /// <summary>
    /// Database sum of skill levels, read after the skills are loaded. Card condition type 33
    /// compares against it.
    /// </summary>
    public int iSkillLvSum;

    /// <summary>
    /// Database sum of skill use counts, cast to ulong from whatever the database manager returns.
    /// </summary>
    public ulong iSkillCount;
    /// <summary>
    /// Database sum of manager levels. Card condition type 20 uses it, and ReloadManageData
    /// refreshes it.
    /// </summary>
    public int iManageLevelSum;

    /// <summary>
    /// Number of owned kitchen entries counted by LoadKitchenData under its type rules.
    /// GetKitchenItem increments it and card condition type 32 reads it.
    /// </summary>
    public int iKitchenCount;
    /// <summary>
    /// Indexed by kitchen TYPE, parallel to kitchenDataWList: owned count per type here, and the
    /// total counted entries per type in iKitchenAllList.
    /// </summary>
    public List<int> iKitchenCountList;
    public List<int> iKitchenAllList;

    /// <summary>
    /// Owned kitchen entries of TYPE 4 with a non-zero NUM, counted only during LoadKitchenData.
    /// </summary>
    public int iToolCounterCount;

    /// <summary>
    /// Database count of owned prestige entries. It is refreshed after load and after
    /// ResetPrestigeData, and card condition type 5 reads it.
    /// </summary>
    public int iPrestigeCount;

    // custom data count
    public int iCustomCount;
    /// <summary>
    /// Database counts of owned customize entries. iCustomCount feeds card condition type 6;
    /// iCustomPCount is only stored here.
    /// </summary>
    public int iCustomPCount;
    /// <summary>
    /// Static customize state read from the database on every LoadDBData.
    /// </summary>
    public static CustomizeData customizeData;

    // card data
    public ulong iCardAllCount;
    /// <summary>
    /// Owned entries of the CardData table only. iCardAllCount also includes owned card-food
    /// entries, and LoadDBData resets it to 0 before either card table adds to it.
    /// </summary>
    public int iCardCount;
    /// <summary>
    /// Owned card-food entries per Step, index-parallel to cardFoodDataWList.
    /// </summary>
    public List<int> iCardFoodCountList;

    // achieve data
    public List<int> iAchieveIndexList;

    /// <summary>
    /// Index of the last resource in the unbroken run of owned entries. LoadResData, GetNewRes and
    /// CheckNewRes advance it, and CheckNewRes unlocks the entry right after it.
    /// </summary>
    public int iLastRes;
    /// <summary>
    /// Highest passive index that CheckAllPasv found unlocked, or -1 when none is.
    /// </summary>
    public int iLastPasv;

    /// <summary>
    /// Table totals. iAllPrestige counts every PrestigeData row, hidden ones included. iAllCustom
    /// adds one less than the row count of each custom table. iAllCard sums the CardData and
    /// CardFoodData row counts.
    /// </summary>
    public int iAllKitchen;
    public int iAllPrestige;
    public int iAllCustom;
    public int iAllCard;

    // list datas
    public List<TapChefDataFormat.sNotiRewData> notiRewDataList;             // notirew data list
    public List<TapChefDataFormat.sSkillData> skillDataList;                 // skill data list
    public List<TapChefDataFormat.sPasvData> pasvDataList;                   // pasv data list
    /// <summary>
    /// Outer index is the kitchen TYPE; types with no rows still get an empty inner list so that
    /// the indices line up.
    /// </summary>
    public List<List<TapChefDataFormat.sKitchenData>> kitchenDataWList;      // kitchen data wlist
    /// <summary>
    /// Comes straight from the database and is extended in LoadKitchenData so that position N holds
    /// the select row for TYPE N.
    /// </summary>
    public List<KitchenSelectData> kitchenSelDataList;                       // kitchen type data
    public List<TapChefDataFormat.sManageData> manageDataList;               // manage data list

    /// <summary>
    /// Outer index is ShopType; each inner list is sorted by SortOrder after loading, so positions
    /// no longer follow the XML order.
    /// </summary>
    public List<List<TapChefDataFormat.sShopData>> shopDataWList;            // shop data wlist
    public List<TapChefDataFormat.sShopUpgradeData> shopUpgradeDataList;     // shop upgrade data list

    public List<TapChefDataFormat.sResData> resDataList;                     // res data list
    public List<TapChefDataFormat.sAchieveData> achieveDataList;             // achieve data list

    public List<TapChefDataFormat.sPrestigeData> prestigeDataList;           // prestige data list
    /// <summary>
    /// Outer index is MGroup minus one, because groups are numbered from 1; each inner list is
    /// sorted by SortOrder.
    /// </summary>
    public List<List<TapChefDataFormat.sCustomPData>> customPDataWList;      // custom P data wlist
    public List<TapChefDataFormat.sCustomCData> customCDataList;             // custom C data list

    // food data
    public List<TapChefDataFormat.sMissionData> missionDataList;             // mission data list
    public List<TapChefDataFormat.sFoodData> foodDataList;                   // food data list
    public List<TapChefDataFormat.sCardData> cardDataList;                   // card data list
    /// <summary>
    /// Outer index is Step and inner index is the food's position in foodDataList. Food-step code
    /// reads [step][foodIndex], so each step's list must hold its rows in FoodData order.
    /// </summary>
    public List<List<TapChefDataFormat.sCardFoodData>> cardFoodDataWList;    // card data wlist

    // effect of prestige
    public List<int> iPrsEffectList = new List<int>();

    /// <summary>
    /// Set only through SetDBMgr. Every loader and update calls into cmpConnectDBMgr, so SetDBMgr
    /// must run before any of them. cmpCardMgr may be null, in which case card awards update the
    /// local counters instead.
    /// </summary>
    protected ConnectDBMgr cmpConnectDBMgr;
    protected CardMgr cmpCardMgr;

    /// <summary>
    /// Clearing both flags makes the next SetDBMgr call rerun the version check and the full load.
    /// </summary>
    public void ResetCheckLoad()
    {
        bCheck = false;
        bLoad = false;
    }

    /// <summary>
    /// Entry point: stores the managers, writes the update markers, and then performs the one-time
    /// version check and load guarded by bCheck and bLoad.
    /// </summary>
    public void SetDBMgr(ConnectDBMgr dbmgr, CardMgr cardmgr)
    {
        cmpConnectDBMgr = dbmgr;
        cmpCardMgr = cardmgr;

        // Written on every call whether or not anything changed. Only "updatelt" below is compared
        // before it is written.
        PlayerPrefs.SetInt("updateall", UPDATE_ALL);
        PlayerPrefs.SetInt("updateplay", UPDATE_PLAY);
        PlayerPrefs.SetInt("updatecs", UPDATE_CUSTOMIZE);
        // Absent key reads as -1. When the stored value differs from UPDATE_LEFTTIME, the saved
        // left-time data is reinitialised once, and the marker written next stops this from
        // repeating until the constant changes.
        int iup = PlayerPrefs.GetInt("updatelt", -1);
        if (false == iup.Equals(UPDATE_LEFTTIME))
        {
            cmpConnectDBMgr.ReinitLeftTimeData();
        }
        PlayerPrefs.SetInt("updatelt", UPDATE_LEFTTIME);
        // Flushes the PlayerPrefs writes so the markers persist even if the app stops before the
        // next save.
        PlayerPrefs.Save();

        // The version check must come first because an upgrade clears bLoad, which guarantees that
        // the load below runs against the upgraded schema.
        if (false == bCheck)
        {
            CheckDBVer();
        }
        if (false == bLoad)
        {
            LoadDBData();
        }
    }

    /// <summary>
    /// Brings the database up to version 1 by running each missing upgrade step in order. It sets
    /// bCheck first so it runs once per cycle.
    /// </summary>
    public void CheckDBVer()
    {
        bCheck = true;
        // At version 1 or higher nothing is done and bLoad keeps its value.
        int iVer = cmpConnectDBMgr.GetDBVer();
        if (iVer >= 1)
        {
            return;
        }

        // Steps from one past the current version up to 1. Version 0 runs UpdateDB(1) only;
        // version -1 runs UpdateDB(0) and then UpdateDB(1).
        for (int i = iVer + 1; i <= 1; ++i)
        {
            cmpConnectDBMgr.UpdateDB(i);
        }
        // Forces LoadDBData to run again after the schema changed.
        bLoad = false;
    }

    /// <summary>
    /// Full load. The order matters: the bonus managers are cleared before any loader pushes
    /// effects into them. playData is read before LoadPasvData and the card checks use CookLevel
    /// and the counters. The summary counts and the cross-table checks run last because they need
    /// every list in place.
    /// </summary>
    protected void LoadDBData()
    {
        bLoad = true;
        // Also sets iCntFood and iCntManage from the raw XML before their tables are loaded.
        ResetAllValuemgr();
        // These totals are accumulated with += by the custom and card loaders, so they must start
        // at 0 on every full load.
        iAllCard = 0;
        iAllCustom = 0;
        iCardAllCount = 0;

        // Both statics are replaced from the database; everything below that reads playData sees
        // this fresh copy.
        playData = cmpConnectDBMgr.GetPlayData();
        customizeData = cmpConnectDBMgr.GetCustomizeData();
        // Runs after the managers were cleared and after playData was read, but before any loader
        // has inserted kitchen, card or module bonuses into CRewardMgr.
        Singleton<CRewardMgr>.Instance.CalcReward();

        // Converts through the value's text. A value that is negative or beyond ulong range fails
        // to parse and leaves the field at 0.
        ulong.TryParse(playData.MissionCountMax.ToString(), out iMissionCountMax);

        // Food loads before card-food, but CurStep stays at the last step until CheckAllFoodStep
        // runs with the card-food thresholds available.
        LoadFoodData();
        LoadCurMissionData();

        // Each loader below replaces its own list and inserts database rows only for XML IDs that
        // have no saved row yet.
        LoadNotiRewData();
        LoadSkillData();
        LoadPasvData();
        LoadManageData();
        LoadKitchenData();
        LoadShopData();
        LoadShopUpgradeData();

        LoadPrestigeData();
        LoadCustomPData();
        LoadCustomCData();
        LoadMissionData();

        LoadResData();
        LoadAchieveData();
        LoadCardData();
        LoadCardFoodData();

        // Database aggregates are read after all loaders have inserted their missing rows, so the
        // card checks below compare against current sums.
        iSkillLvSum = cmpConnectDBMgr.GetSkillLevelSum();
        iSkillCount = (ulong)cmpConnectDBMgr.GetSkillCountSum();

        iManageLevelSum = cmpConnectDBMgr.GetManageLevelSum();

        iPrestigeCount = cmpConnectDBMgr.GetPrestigeHaveCount();
        iCustomCount = cmpConnectDBMgr.GetCustomizeHaveCount();
        iCustomPCount = cmpConnectDBMgr.GetCustomizeHaveCountP();

        // Unlocks passives whose OpenLv the current cook level now reaches, including saved rows
        // that were still at level 0.
        CheckAllPasv();
        // Sets each food's CurStep from the step counts and the card-food thresholds, which only
        // became available after LoadCardFoodData.
        CheckAllFoodStep();

        // Awards any card or card-food whose conditions are already met at load time; this grants
        // prestige and writes to the database.
        CheckAllCard();
        CheckAllCardFood();
    }

    /// <summary>
    /// Reads only the row counts of FoodData and ManageData, then clears every bonus manager that
    /// the Set*Bonus methods and passive or prestige code feed. It must run before the loaders push
    /// effects, or a second load would add to the effects of the first one.
    /// </summary>
    protected void ResetAllValuemgr()
    {
        // Resources.Load returns null when the asset is absent, and then textAsset.text throws.
        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "FoodData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        iCntFood = layerNodeList.Count;

        // Dropping the references lets the first parsed document be collected before the second
        // file is parsed into the same locals.
        layerNodeList  = null;
        xmlDoc = null;
        textAsset = null;

        textAsset = Resources.Load<TextAsset>(PATH_XML + "ManageData");
        xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        iCntManage = layerNodeList.Count;

        // Every manager that a later loader alters or inserts into is cleared here, so its effects
        // are rebuilt only from what this load applies.
        Singleton<CAbilMgr>.Instance.Clear();
        Singleton<CCMultipleMgr>.Instance.Clear();
        Singleton<CCRateMgr>.Instance.Clear();
        Singleton<CHpMgr>.Instance.Clear();
        Singleton<CRewardMgr>.Instance.Clear();
        Singleton<GTapMgr>.Instance.Clear();
        Singleton<MSRewardMgr>.Instance.Clear();
        Singleton<MMoneyMgr>.Instance.Clear();
        Singleton<MPriceMgr>.Instance.Clear();
        Singleton<MTimeMgr>.Instance.Clear();
        Singleton<PGetMgr>.Instance.Clear();
        Singleton<PPriceMgr>.Instance.Clear();
        Singleton<SPowerMgr>.Instance.Clear();
        Singleton<SPriceMgr>.Instance.Clear();
        Singleton<SRTimeMgr>.Instance.Clear();
        Singleton<SUTimeMgr>.Instance.Clear();
        Singleton<TPriceMgr>.Instance.Clear();
        Singleton<TGoldMgr>.Instance.Clear();
    }

    /// <summary>
    /// Replaces the current mission with the database copy; nothing here derives from XML.
    /// </summary>
    public void LoadCurMissionData()
    {
        curMissionData = cmpConnectDBMgr.GetCurMissionData();
    }
    
    /// <summary>
    /// Builds missions purely from XML with no database merge, and rebuilds iMssRateList alongside
    /// them.
    /// </summary>
    public void LoadMissionData()
    {
        if (null != missionDataList)
        {
            missionDataList.Clear();
            missionDataList = null;
        }
        missionDataList = new List<TapChefDataFormat.sMissionData>();

        if (null != iMssRateList)
        {
            iMssRateList.Clear();
            iMssRateList = null;
        }
        iMssRateList = new List<int>();

        // Every field is parsed with int.Parse or float.Parse, so a missing element throws a
        // NullReferenceException and a non-numeric value throws a FormatException.
        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "MissionData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sMissionData missionData;
            missionData = new TapChefDataFormat.sMissionData();

            missionData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            missionData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            missionData.MssRate = int.Parse(layerNodeList[i].SelectSingleNode("MssRate").InnerText);
            missionData.MssType = int.Parse(layerNodeList[i].SelectSingleNode("MssType").InnerText);
            missionData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            missionData.MssCond = int.Parse(layerNodeList[i].SelectSingleNode("MssCond").InnerText);
            missionData.MssReward = float.Parse(layerNodeList[i].SelectSingleNode("MssReward").InnerText);
            missionData.RewType = int.Parse(layerNodeList[i].SelectSingleNode("RewType").InnerText);

            // Grows the list with zeros until MssType is a valid index. With an empty list and
            // MssType 3, four zeros are added and the rate is summed into slot 3, while slots 0-2
            // stay 0 until missions of those types appear.
            while (iMssRateList.Count < missionData.MssType + 1)
            {
                iMssRateList.Add(0);
            }
            // Rates are summed per type, so two type-1 missions with rates 30 and 20 leave 50 in
            // slot 1.
            iMssRateList[missionData.MssType] += missionData.MssRate;

            missionDataList.Add(missionData);
        }
    }

    /// <summary>
    /// Merges FoodData XML with the saved per-step counts. Each food has exactly five step
    /// counters; foods with no saved row start at all zeros and are inserted in one batch.
    /// </summary>
    public void LoadFoodData()
    {
        if (null != foodDataList)
        {
            foodDataList.Clear();
            foodDataList = null;
        }
        foodDataList = new List<TapChefDataFormat.sFoodData>();

        // Saved rows are expected in the same ID order as the XML rows; the merge below relies on
        // that.
        List<FoodData> foodAList = cmpConnectDBMgr.GetFoodData();
        List<FoodData> foodList = new List<FoodData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "FoodData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        
        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // findex points at the last saved row consumed, starting before the first. Each XML row
        // compares only against the next saved row. With XML IDs 1,2,3 and saved IDs 1,3: ID 1
        // consumes saved row 0, ID 2 fails against ID 3 and becomes a new row, and ID 3 then
        // consumes saved row 1.
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sFoodData foodData = new TapChefDataFormat.sFoodData();

            foodData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            foodData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            foodData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;

            // Once every saved row has been consumed, all remaining XML rows fall to the new-row
            // branch below.
            if (findex < foodAList.Count - 1)
            {
                // A saved ID that is absent from the XML never matches, so the cursor stays on it
                // and every later XML row is treated as new and queued for insert.
                if (foodAList[findex + 1].ID.Equals(foodData.ID))
                {
                    ++findex;
                    foodData.arCntStep = new int[5];
                    foodData.arCntStep[0] = foodAList[findex].CntStep0;
                    foodData.arCntStep[1] = foodAList[findex].CntStep1;
                    foodData.arCntStep[2] = foodAList[findex].CntStep2;
                    foodData.arCntStep[3] = foodAList[findex].CntStep3;
                    foodData.arCntStep[4] = foodAList[findex].CntStep4;
                }
                else
                {
                    // The zero counters are copied into a new database row so that later per-step
                    // updates have a row to write to.
                    foodData.arCntStep = new int[5];
                    foodData.arCntStep[0] = 0;
                    foodData.arCntStep[1] = 0;
                    foodData.arCntStep[2] = 0;
                    foodData.arCntStep[3] = 0;
                    foodData.arCntStep[4] = 0;
                    FoodData newfooddata = new FoodData();
                    newfooddata.ID = foodData.ID;
                    newfooddata.CntStep0 = foodData.arCntStep[0];
                    newfooddata.CntStep1 = foodData.arCntStep[1];
                    newfooddata.CntStep2 = foodData.arCntStep[2];
                    newfooddata.CntStep3 = foodData.arCntStep[3];
                    newfooddata.CntStep4 = foodData.arCntStep[4];
                    foodList.Add(newfooddata);
                }
            }
            else
            {
                // Same defaults as the no-match branch, reached once the saved rows are exhausted.
                foodData.arCntStep = new int[5];
                foodData.arCntStep[0] = 0;
                foodData.arCntStep[1] = 0;
                foodData.arCntStep[2] = 0;
                foodData.arCntStep[3] = 0;
                foodData.arCntStep[4] = 0;
                FoodData newfooddata = new FoodData();
                newfooddata.ID = foodData.ID;
                newfooddata.CntStep0 = foodData.arCntStep[0];
                newfooddata.CntStep1 = foodData.arCntStep[1];
                newfooddata.CntStep2 = foodData.arCntStep[2];
                newfooddata.CntStep3 = foodData.arCntStep[3];
                newfooddata.CntStep4 = foodData.arCntStep[4];
                foodList.Add(newfooddata);
            }

            // Provisionally the last step (4). CheckAllFoodStep later lowers it to the first step
            // whose card condition is not yet reached.
            foodData.CurStep = foodData.arCntStep.Length - 1;
            foodDataList.Add(foodData);
        }

        // Matches the XML row count, because every XML row produced exactly one entry.
        iCntFood = foodDataList.Count;

        // Only foods without a saved row are inserted; existing rows are left as they are.
        if (0 < foodList.Count)
        {
            cmpConnectDBMgr.InsertFoodData(foodList);
        }
    }

    /// <summary>
    /// index is the food's position in foodDataList, not its ID, and istep must be 0-4. Both values
    /// also index cardFoodDataWList[istep][index], which must exist. It adds one to the count, may
    /// advance CurStep, writes the new count to the matching database column, and then checks the
    /// step's card.
    /// </summary>
    public void IncreaseFoodStepCount(int index, int istep)
    {
        ++foodDataList[index].arCntStep[istep];
        // CurStep only moves forward to istep + 1 when the count reaches the card's CondValue. For
        // example, with CondValue 10 at step 2, the count going from 9 to 10 sets CurStep to 3. At
        // step 4 there is no next step, so CurStep stays.
        if (foodDataList[index].arCntStep[istep] >= cardFoodDataWList[istep][index].CondValue && istep < foodDataList[index].arCntStep.Length - 1)
        {
            foodDataList[index].CurStep = istep + 1;
        }
        // The incremented value is read back so that the database receives the same count that is
        // held in memory.
        int icnt = foodDataList[index].arCntStep[istep];
        int id = foodDataList[index].ID;
        // Each step has its own database update method; any other istep would already have thrown
        // on the five-element array above.
        switch (istep)
        {
            case 0:
                cmpConnectDBMgr.UpdateFoodDataStep0(id, icnt);
                break;
            case 1:
                cmpConnectDBMgr.UpdateFoodDataStep1(id, icnt);
                break;
            case 2:
                cmpConnectDBMgr.UpdateFoodDataStep2(id, icnt);
                break;
            case 3:
                cmpConnectDBMgr.UpdateFoodDataStep3(id, icnt);
                break;
            case 4:
                cmpConnectDBMgr.UpdateFoodDataStep4(id, icnt);
                break;
            default:
                break;
        }
        // Runs after the count is stored, so the card sees the new value and is awarded once it
        // reaches its threshold.
        CheckCardFood(istep, index);
    }

    /// <summary>
    /// Same flow as IncreaseFoodStepCount but sets an absolute count. A lower count never moves
    /// CurStep back; only reaching the threshold moves it forward.
    /// </summary>
    public void UpdateFoodStepCount(int index, int istep, int icnt)
    {
        // The same CondValue check follows, so setting a count at or above the threshold advances
        // CurStep to istep + 1.
        foodDataList[index].arCntStep[istep] = icnt;
        if (foodDataList[index].arCntStep[istep] >= cardFoodDataWList[istep][index].CondValue && istep < foodDataList[index].arCntStep.Length - 1)
        {
            foodDataList[index].CurStep = istep + 1;
        }

        int id = foodDataList[index].ID;
        switch (istep)
        {
            case 0:
                cmpConnectDBMgr.UpdateFoodDataStep0(id, icnt);
                break;
            case 1:
                cmpConnectDBMgr.UpdateFoodDataStep1(id, icnt);
                break;
            case 2:
                cmpConnectDBMgr.UpdateFoodDataStep2(id, icnt);
                break;
            case 3:
                cmpConnectDBMgr.UpdateFoodDataStep3(id, icnt);
                break;
            case 4:
                cmpConnectDBMgr.UpdateFoodDataStep4(id, icnt);
                break;
            default:
                break;
        }
        // A count set at or above CondValue awards the step's card if it is not yet owned.
        CheckCardFood(istep, index);
    }

    // notirew data load
    public void LoadNotiRewData()
    {
        // Merges NotiRewData XML with the saved ICount per ID; new IDs start at 0 and are
        // batch-inserted. Clearing the old list before dropping it also empties that list object
        // for any code still holding a reference to it.
        if (null != notiRewDataList)
        {
            notiRewDataList.Clear();
            notiRewDataList = null;
        }
        notiRewDataList = new List<TapChefDataFormat.sNotiRewData>();

        // Same ordered cursor merge as LoadFoodData: saved rows must follow the XML ID order.
        List<NotiRewData> dataAList = cmpConnectDBMgr.GetNotiRewData();
        List<NotiRewData> dataList = new List<NotiRewData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "NotiRewData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sNotiRewData notiRewData = new TapChefDataFormat.sNotiRewData();

            notiRewData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            notiRewData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            notiRewData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            notiRewData.RewType = int.Parse(layerNodeList[i].SelectSingleNode("RewType").InnerText);
            notiRewData.RewCntS = int.Parse(layerNodeList[i].SelectSingleNode("RewCntS").InnerText);
            notiRewData.RewCntL = int.Parse(layerNodeList[i].SelectSingleNode("RewCntL").InnerText);

            // The Path, Desc and reward fields always come from XML; only ICount is taken from the
            // database.
            if (findex < dataAList.Count - 1)
            {
                if (dataAList[findex + 1].ID.Equals(notiRewData.ID))
                {
                    ++findex;
                    notiRewData.ICount = dataAList[findex].ICount;
                }
                else
                {
                    NotiRewData newdata = new NotiRewData();
                    newdata.ID = notiRewData.ID;
                    newdata.ICount = 0;
                    dataList.Add(newdata);
                    notiRewData.ICount = newdata.ICount;
                }
            }
            else
            {
                NotiRewData newdata = new NotiRewData();
                newdata.ID = notiRewData.ID;
                newdata.ICount = 0;
                dataList.Add(newdata);
                notiRewData.ICount = newdata.ICount;
            }

            notiRewDataList.Add(notiRewData);
        }
        // Inserts only IDs that had no saved row.
        if (false == dataList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertNotiRewData(dataList);
        }
    }

    // skill data load
    public void LoadSkillData()
    {
        // Merges SkillData XML with the saved level, use count and price. When the skill marker
        // changed, each price is recomputed from the XML base and written back.
        if (null != skillDataList)
        {
            skillDataList.Clear();
            skillDataList = null;
        }
        skillDataList = new List<TapChefDataFormat.sSkillData>();

        List<SkillData> skillAList = cmpConnectDBMgr.GetSkillData();
        List<SkillData> skillList = new List<SkillData>();

        // The stored marker differs from UPDATE_SKILL on the first run (the key is absent and
        // reads as -1) and whenever the constant changes, and only then are prices recomputed.
        int iup = PlayerPrefs.GetInt("updateskill", -1);
        bool bUp = false;
        if (false == iup.Equals(UPDATE_SKILL))
        {
            bUp = true;
        }

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "SkillData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sSkillData skillData = new TapChefDataFormat.sSkillData();

            skillData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            skillData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            skillData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            skillData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            skillData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            skillData.BaseEfc = int.Parse(layerNodeList[i].SelectSingleNode("BaseEfc").InnerText);
            skillData.AddEfc = int.Parse(layerNodeList[i].SelectSingleNode("AddEfc").InnerText);
            skillData.SkillTime = int.Parse(layerNodeList[i].SelectSingleNode("SkillTime").InnerText);
            skillData.ReuseTime = int.Parse(layerNodeList[i].SelectSingleNode("ReuseTime").InnerText);
            // Parsed as int before the conversion, so the XML base price must fit in an int even
            // though the stored price can grow beyond that.
            skillData.BasePrice = (BigInteger)int.Parse(layerNodeList[i].SelectSingleNode("BasePrice").InnerText);
            // add small value, because sometimes have a problem of accuracy
            skillData.MulPrice = float.Parse(layerNodeList[i].SelectSingleNode("MulPrice").InnerText) + 0.00001f;

            // Cursor merge over saved skill rows in XML ID order, as in LoadFoodData.
            if (findex < skillAList.Count - 1)
            {
                if (skillAList[findex + 1].ID.Equals(skillData.ID))
                {
                    ++findex;
                    skillData.Level = skillAList[findex].Level;
                    skillData.UseCount = skillAList[findex].UseCount;
                    // CurPrice is BasePrice multiplied by MulPrice once per level above 1. With
                    // base 100, MulPrice 1.5 and Level 3 that is roughly 100 to 150 to 225. At
                    // Level 1 the loop does not run and the price equals the base. The result is
                    // saved as a string.
                    if (true == bUp)
                    {
                        BigInteger biProd = skillData.BasePrice;
                        // Starts at 1 because a level-1 skill costs exactly BasePrice.
                        for (int j = 1; j < skillData.Level; ++j)
                        {
                            biProd = BigInteger.MultiplyFloat( biProd, skillData.MulPrice );
                        }
                        skillData.CurPrice = biProd;
                        cmpConnectDBMgr.UpdateSkillData(skillData.ID, skillData.CurPrice.ToString());
                    }
                    else
                    {
                        // Without a marker change, the saved price string is trusted as is, even
                        // if the XML base changed.
                        skillData.CurPrice = new BigInteger(skillAList[findex].CurPrice);
                    }
                }
                else
                {
                    // New skills start at level 1 with no uses, priced at BasePrice, and are
                    // inserted with that price as text.
                    SkillData newdata = new SkillData();
                    newdata.ID = skillData.ID;
                    newdata.CurPrice = skillData.BasePrice.ToString();
                    newdata.Level = 1;
                    newdata.UseCount = 0;
                    skillList.Add(newdata);
                    skillData.CurPrice = skillData.BasePrice;
                    skillData.Level = newdata.Level;
                    skillData.UseCount = newdata.UseCount;
                }
            }
            else
            {
                SkillData newdata = new SkillData();
                newdata.ID = skillData.ID;
                newdata.CurPrice = skillData.BasePrice.ToString();
                newdata.Level = 1;
                newdata.UseCount = 0;
                skillList.Add(newdata);
                skillData.CurPrice = skillData.BasePrice;
                skillData.Level = newdata.Level;
                skillData.UseCount = newdata.UseCount;
            }

            skillDataList.Add(skillData);
        }
        // Batch insert of skills that had no saved row.
        if (false == skillList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertSkillData(skillList);
        }

        // Written after the loop so that the recomputation happens once per marker value.
        PlayerPrefs.SetInt("updateskill", UPDATE_SKILL );
        PlayerPrefs.Save();
    }

    // pasv data load
    public void LoadPasvData()
    {
        // Merges PasvData XML with the saved passive levels and pushes each unlocked passive's
        // effect through SetPasvBonus. It needs playData to be loaded first, because new rows are
        // unlocked by cook level.
        if (null != pasvDataList)
        {
            pasvDataList.Clear();
            pasvDataList = null;
        }
        pasvDataList = new List<TapChefDataFormat.sPasvData>();

        List<PasvData> pasvAList = cmpConnectDBMgr.GetPasvData();
        List<PasvData> pasvList = new List<PasvData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "PasvData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sPasvData pasvData = new TapChefDataFormat.sPasvData();

            pasvData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            pasvData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            pasvData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            pasvData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            pasvData.OpenLv = int.Parse(layerNodeList[i].SelectSingleNode("OpenLv").InnerText);
            pasvData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            pasvData.BaseEfc = int.Parse(layerNodeList[i].SelectSingleNode("BaseEfc").InnerText);
            pasvData.AddEfc = int.Parse(layerNodeList[i].SelectSingleNode("AddEfc").InnerText);
            pasvData.BasePrice = int.Parse(layerNodeList[i].SelectSingleNode("BasePrice").InnerText);
            pasvData.AddPrice = int.Parse(layerNodeList[i].SelectSingleNode("AddPrice").InnerText);

            // Same ordered cursor merge as the other loaders; matched rows keep their saved level.
            if (findex < pasvAList.Count - 1)
            {
                if (pasvAList[findex + 1].ID.Equals(pasvData.ID))
                {
                    ++findex;
                    pasvData.Level = pasvAList[findex].Level;
                }
                else
                {
                    PasvData newdata = new PasvData();
                    newdata.ID = pasvData.ID;
                    // A new passive starts at level 1 if the current cook level already reaches
                    // OpenLv, otherwise at 0 (locked).
                    if (playData.CookLevel >= pasvData.OpenLv)
                    {
                        newdata.Level = 1;
                    }
                    else
                    {
                        newdata.Level = 0;
                    }
                    pasvList.Add(newdata);
                    pasvData.Level = newdata.Level;
                }
            }
            else
            {
                PasvData newdata = new PasvData();
                newdata.ID = pasvData.ID;
                if (playData.CookLevel >= pasvData.OpenLv)
                {
                    newdata.Level = 1;
                }
                else
                {
                    newdata.Level = 0;
                }
                pasvList.Add(newdata);
                pasvData.Level = newdata.Level;
            }

            pasvDataList.Add(pasvData);
            // Called for every row; SetPasvBonus returns immediately for level 0, so locked
            // passives add nothing.
            SetPasvBonus(pasvData.ID, pasvData.Level, pasvData.EfcType, pasvData.BaseEfc, pasvData.AddEfc);
        }
        if (false == pasvList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertPasvData(pasvList);
        }
    }

    /// <summary>
    /// Unlocks passives in list order. It stops at the first locked passive whose OpenLv is above
    /// the cook level, so passives are expected in ascending OpenLv order. With cook level 20 and
    /// OpenLv 5, 10, 30, 15, the first two unlock and the scan stops at 30, so 15 is never checked.
    /// </summary>
    public void CheckAllPasv()
    {
        // Reset so that it ends as the last unlocked index reached before the scan stops, or -1 if
        // the first passive is locked.
        iLastPasv = -1;
        int ilast = pasvDataList.Count;
        for (int i = 0; i < ilast; ++i)
        {
            // Already-unlocked passives received their bonus in LoadPasvData, so here they only
            // advance iLastPasv.
            if( 0 < pasvDataList[i].Level )
            {
                iLastPasv = i;
            }
            else
            {
                // The break also stops the scan for every later passive, owned or not.
                if (playData.CookLevel < pasvDataList[i].OpenLv)
                {
                    break;
                }
                pasvDataList[i].Level = 1;
                iLastPasv = i;
                // The bonus is applied only for newly unlocked passives, which keeps a passive
                // from contributing twice after LoadPasvData.
                SetPasvBonus(pasvDataList[i].ID, pasvDataList[i].Level, pasvDataList[i].EfcType, pasvDataList[i].BaseEfc, pasvDataList[i].AddEfc);
                cmpConnectDBMgr.UpdatePasvData(pasvDataList[i].ID, pasvDataList[i].Level);
            }
        }
    }

    /// <summary>
    /// The first argument is the passive ID, not a list position. The effect is ibaseefc + iaddefc
    /// × (level − 1), scaled by 1/1000 for effect type 0 and by 1/10 otherwise. Only IDs 1, 3, 5
    /// and 7 are routed to a manager; other IDs have no effect here.
    /// </summary>
    public void SetPasvBonus(int index, int ilevel, int iefctype, int ibaseefc, int iaddefc)
    {
        // Locked passives (level 0 or below) contribute nothing.
        if (ilevel <= 0)
        {
            return;
        }

        // For example, base 50, add 10 and level 3 give 70, which becomes 0.07 for type 0 or 7 for
        // any other type.
        int iefc = ibaseefc + iaddefc * (ilevel - 1);
        float ffloat = 0f;
        // The scale depends only on the effect type, so the same raw value means 0.07 or 7.
        if (iefctype.Equals(0))
        {
            ffloat = iefc / 1000f;
        }
        else
        {
            ffloat = iefc / 10f;
        }
        // Each routed ID alters a different manager, and each call adds this passive's current
        // effect.
        switch (index)
        {
            case 1:
                Singleton<CAbilMgr>.Instance.AlterPasvUnit10(ffloat);
                break;
            case 3:
                Singleton<TGoldMgr>.Instance.AlterAddChar(ffloat);
                break;
            case 5:
                Singleton<CAbilMgr>.Instance.AlterPasvLv100Add(ffloat);
                break;
            case 7:
                Singleton<SPriceMgr>.Instance.AlterAddChef(ffloat);
                break;
            default:
                break;
        }
    }

    //manage data load
    public void LoadManageData()
    {
        // Merges ManageData XML with the saved manager levels, bonuses and prices. Saved values
        // are recomputed when the manage marker changed or when the XML base bonus or base price
        // no longer match the saved strings.
        if (null != manageDataList)
        {
            manageDataList.Clear();
            manageDataList = null;
        }
        manageDataList = new List<TapChefDataFormat.sManageData>();

        List<ManageData> manageAList = cmpConnectDBMgr.GetManageData();
        List<ManageData> manageList = new List<ManageData>();

        // Same marker scheme as skills: -1 when the key is absent, so a first run recomputes.
        int iup = PlayerPrefs.GetInt("updatemanage", -1);
        bool bUp = false;
        if (false == iup.Equals(UPDATE_MANAGE))
        {
            bUp = true;
        }


        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "ManageData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sManageData manageData = new TapChefDataFormat.sManageData();

            manageData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            manageData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            manageData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            manageData.BonusTime = int.Parse(layerNodeList[i].SelectSingleNode("BonusTime").InnerText);
            // BaseBonus and BasePrice are parsed from text as big integers, so the XML can hold
            // values beyond the long range.
            manageData.BaseBonus = new BigInteger(layerNodeList[i].SelectSingleNode("BaseBonus").InnerText);
            manageData.BasePrice = new BigInteger(layerNodeList[i].SelectSingleNode("BasePrice").InnerText);

            if (findex < manageAList.Count - 1)
            {
                if (manageAList[findex + 1].ID.Equals(manageData.ID))
                {
                    ++findex;
                    manageData.Level = manageAList[findex].Level;
                    // Only owned managers (level 1 and above) carry an accumulated bonus and
                    // price; level 0 falls to the defaults below.
                    if( 0 < manageData.Level )
                    {
                        // Triggers when the marker changed or when either XML base value differs
                        // from its saved string, so editing a base in the XML reprices every owned
                        // manager on the next load.
                        if (true == bUp || !manageData.BaseBonus.ToString().Equals(manageAList[findex].BaseBonus) || !manageData.BasePrice.ToString().Equals(manageAList[findex].BasePrice))
                        {
                            BigInteger biBonus = 0;
                            BigInteger biPrice = 0;
                            // Sums the same per-level amount once per level from 1 to Level, so
                            // the totals are linear in the level.
                            for (int l = 1; l <= manageData.Level; ++l)
                            {
                                // Each level adds BaseBonus × 0.4, and integer division by 100
                                // followed by × 100 drops the last two digits. For example, base
                                // 1234 gives about 493, which becomes 400, so level 3 totals 1200.
                                biBonus += ((BigInteger.MultiplyDouble(manageData.BaseBonus, 0.4) / 100) * 100);
                                // Each level adds BasePrice × 0.10526315789473684 with no rounding
                                // step. A base of 1000 adds about 105 per level.
                                biPrice += (BigInteger.MultiplyDouble(manageData.BasePrice, 0.10526315789473684));
                            }
                            manageData.CurBonus = biBonus;
                            manageData.CurPrice = biPrice;
                            cmpConnectDBMgr.UpdateManageData(manageData.ID, manageData.BaseBonus.ToString(), manageData.CurBonus.ToString(), manageData.BasePrice.ToString(), manageData.CurPrice.ToString());
                        }
                        else
                        {
                            manageData.CurBonus = new BigInteger(manageAList[findex].CurBonus);
                            manageData.CurPrice = new BigInteger(manageAList[findex].CurPrice);
                        }
                        // AddBonus holds the bonus that one more level would add, with the same
                        // rounding as the loop above.
                        manageData.AddBonus = ((BigInteger.MultiplyDouble(manageData.BaseBonus, 0.4) / 100) * 100);
                    }
                    else
                    {
                        // An unowned manager has no bonus yet; its first level would add the full
                        // BaseBonus and cost BasePrice.
                        manageData.CurBonus = 0;
                        manageData.AddBonus = manageData.BaseBonus;
                        manageData.CurPrice = manageData.BasePrice;
                    }
                }
                else
                {
                    // New managers start unowned, and the database row mirrors these defaults as
                    // strings ("0" for the current bonus).
                    manageData.Level = 0;
                    manageData.CurBonus = 0;
                    manageData.CurPrice = manageData.BasePrice;
                    manageData.AddBonus = manageData.BaseBonus;
                    ManageData newdata = new ManageData();
                    newdata.ID = manageData.ID;
                    newdata.BaseBonus = manageData.BaseBonus.ToString();
                    newdata.CurBonus = "0";
                    newdata.BasePrice = manageData.BasePrice.ToString();
                    newdata.CurPrice = newdata.BasePrice;
                    newdata.Level = manageData.Level;
                    manageList.Add(newdata);
                }
            }
            else
            {
                manageData.Level = 0;
                manageData.CurBonus = 0;
                manageData.CurPrice = manageData.BasePrice;
                manageData.AddBonus = manageData.BaseBonus;
                ManageData newdata = new ManageData();
                newdata.ID = manageData.ID;
                newdata.BaseBonus = manageData.BaseBonus.ToString();
                newdata.CurBonus = "0";
                newdata.BasePrice = manageData.BasePrice.ToString();
                newdata.CurPrice = newdata.BasePrice;
                newdata.Level = manageData.Level;
                manageList.Add(newdata);
            }

            manageDataList.Add(manageData);
        }
        // Overwrites the raw XML count that ResetAllValuemgr set; both count every row.
        iCntManage = manageDataList.Count;
        if (false == manageList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertManageData(manageList);
        }
        // Written after the loop so the forced recomputation happens once per marker value.
        PlayerPrefs.SetInt("updatemanage", UPDATE_MANAGE);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Refreshes manager levels, bonuses and prices from the database without rereading the XML,
    /// and then refreshes iManageLevelSum. Saved CurBonus and CurPrice are taken as stored and
    /// never recomputed here.
    /// </summary>
    public void ReloadManageData()
    {
        // Without a previous load there are no XML fields to reuse, so a full load is done
        // instead.
        if (null == manageDataList)
        {
            LoadManageData();
            return;
        }

        // The same ordered cursor merge, but against the in-memory list, which already follows the
        // XML ID order.
        List<ManageData> manageAList = cmpConnectDBMgr.GetManageData();
        List<ManageData> manageList = new List<ManageData>();
        
        int findex = -1;
        for (int i = 0; i < manageDataList.Count; ++i)
        {
            if (findex < manageAList.Count - 1)
            {
                if (manageAList[findex + 1].ID.Equals(manageDataList[i].ID))
                {
                    ++findex;
                    manageDataList[i].Level = manageAList[findex].Level;
                    if( 0 < manageDataList[i].Level )
                    {
                        // Owned managers take their saved bonus and price; only AddBonus is
                        // derived, with the same rounding as in LoadManageData.
                        manageDataList[i].CurBonus = new BigInteger(manageAList[findex].CurBonus);
                        manageDataList[i].AddBonus = ((BigInteger.MultiplyDouble(manageDataList[i].BaseBonus, 0.4) / 100) * 100);
                        manageDataList[i].CurPrice = new BigInteger(manageAList[findex].CurPrice);
                    }
                    else
                    {
                        manageDataList[i].CurBonus = 0;
                        manageDataList[i].AddBonus = manageDataList[i].BaseBonus;
                        manageDataList[i].CurPrice = manageDataList[i].BasePrice;
                    }
                }
                else
                {
                    manageDataList[i].Level = 0;
                    manageDataList[i].CurBonus = 0;
                    manageDataList[i].CurPrice = manageDataList[i].BasePrice;
                    manageDataList[i].AddBonus = manageDataList[i].BaseBonus;
                    ManageData newdata = new ManageData();
                    newdata.ID = manageDataList[i].ID;
                    newdata.BaseBonus = manageDataList[i].BaseBonus.ToString();
                    newdata.CurBonus = "0";
                    newdata.BasePrice = manageDataList[i].BasePrice.ToString();
                    newdata.CurPrice = newdata.BasePrice;
                    newdata.Level = manageDataList[i].Level;
                    manageList.Add(newdata);
                }
            }
            else
            {
                manageDataList[i].Level = 0;
                manageDataList[i].CurBonus = 0;
                manageDataList[i].CurPrice = manageDataList[i].BasePrice;
                manageDataList[i].AddBonus = manageDataList[i].BaseBonus;
                ManageData newdata = new ManageData();
                newdata.ID = manageDataList[i].ID;
                newdata.BaseBonus = manageDataList[i].BaseBonus.ToString();
                newdata.CurBonus = "0";
                newdata.BasePrice = manageDataList[i].BasePrice.ToString();
                newdata.CurPrice = newdata.BasePrice;
                newdata.Level = manageDataList[i].Level;
                manageList.Add(newdata);
            }
        }
        if (false == manageList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertManageData(manageList);
        }
        // Read after any missing rows were inserted, so a manager added here counts with level 0.
        iManageLevelSum = cmpConnectDBMgr.GetManageLevelSum();
    }

    // kitchen data load
    public void LoadKitchenData()
    {
        // Rebuilds the kitchen lists, per-type counts and select rows, and applies the effect of
        // every owned item. The counters are reset here because the loop only increments them.
        iAllKitchen = 0;
        iKitchenCount = 0;
        iToolCounterCount = 0;
        // The count lists are reused and cleared rather than replaced, so references held
        // elsewhere see the new counts.
        if (null == iKitchenCountList)
        {
            iKitchenCountList = new List<int>();
        }
        iKitchenCountList.Clear();
        if (null == iKitchenAllList)
        {
            iKitchenAllList = new List<int>();
        }
        iKitchenAllList.Clear();

        // Both structures are cleared and dropped; the select list is then replaced from the
        // database and the grouped list rebuilt from XML.
        if (null != kitchenSelDataList)
        {
            kitchenSelDataList.Clear();
            kitchenSelDataList = null;
        }
        if (null != kitchenDataWList)
        {
            for (int i = 0; i < kitchenDataWList.Count; ++i)
            {
                if (null != kitchenDataWList[i])
                {
                    kitchenDataWList[i].Clear();
                    kitchenDataWList[i] = null;
                }
            }
            kitchenDataWList.Clear();
            kitchenDataWList = null;
        }

        // Taken directly from the database and extended below so that index N always holds the
        // select row for TYPE N.
        kitchenSelDataList = cmpConnectDBMgr.GetKitchenSelectData();
        List<KitchenSelectData> selDataList = new List<KitchenSelectData>();
        kitchenDataWList = new List<List<TapChefDataFormat.sKitchenData>>();

        List<KitchenData> kitchenAList = cmpConnectDBMgr.GetKitchenData();
        List<KitchenData> kitchenList = new List<KitchenData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "KitchenData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int beftype = -1;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sKitchenData kitchenData = new TapChefDataFormat.sKitchenData();

            kitchenData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            kitchenData.TYPE = int.Parse(layerNodeList[i].SelectSingleNode("TYPE").InnerText);
            kitchenData.NUM = int.Parse(layerNodeList[i].SelectSingleNode("NUM").InnerText);
            kitchenData.BAnim = bool.Parse(layerNodeList[i].SelectSingleNode("BAnim").InnerText);
            kitchenData.BuyPrice = ulong.Parse(layerNodeList[i].SelectSingleNode("BuyPrice").InnerText);
            kitchenData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            kitchenData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            kitchenData.EfcValue = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue").InnerText);

            // findex is the merge cursor into the database rows. Unlike the food
            // merge, new rows take IHave from the XML, so a table can ship items as already owned.
            if (findex < kitchenAList.Count - 1)
            {
                if (kitchenAList[findex + 1].ID.Equals(kitchenData.ID))
                {
                    ++findex;
                    kitchenData.IHave = kitchenAList[findex].IHave;
                }
                else
                {
                    KitchenData newdata = new KitchenData();
                    kitchenData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = kitchenData.IHave;
                    newdata.ID = kitchenData.ID;
                    newdata.TYPE = kitchenData.TYPE;
                    newdata.NUM = kitchenData.NUM;
                    kitchenList.Add(newdata);
                }
            }
            else
            {
                KitchenData newdata = new KitchenData();
                kitchenData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = kitchenData.IHave;
                newdata.ID = kitchenData.ID;
                newdata.TYPE = kitchenData.TYPE;
                newdata.NUM = kitchenData.NUM;
                kitchenList.Add(newdata);
            }

            // When TYPE changes, slots are added up to TYPE. The loop starts at beftype, so from
            // the initial -1 and a first TYPE of 2 it creates lists 0, 1 and 2. If TYPE goes back
            // to a smaller value, the loop does not run and the row joins that type's existing
            // list.
            if (false == beftype.Equals(kitchenData.TYPE))
            {
                // Types with no rows still get an empty list and zero counts, which keeps every
                // per-type list aligned with TYPE.
                for (int j = beftype; j <= kitchenData.TYPE; ++j)
                {
                    if (j >= kitchenDataWList.Count)
                    {
                        kitchenDataWList.Add(new List<TapChefDataFormat.sKitchenData>());
                        iKitchenCountList.Add(0);
                        iKitchenAllList.Add(0);
                    }
                    // Missing select rows are created with SELECTED 0 and an ID one past the
                    // current count. From 3 existing rows, TYPE 3 gets ID 4. They are queued for
                    // insert.
                    if (j >= kitchenSelDataList.Count)
                    {
                        KitchenSelectData newdata = new KitchenSelectData();
                        // The ID is derived from the list size, which assumes the saved select
                        // rows fill positions 0 to Count − 1 in type order.
                        newdata.ID = kitchenSelDataList.Count + 1;
                        newdata.TYPE = j;
                        newdata.SELECTED = 0;
                        kitchenSelDataList.Add(newdata);
                        selDataList.Add(newdata);
                    }
                }
                beftype = kitchenData.TYPE;
            }
            // SetKitchenBonus ignores unowned items, so this only adds effects for owned ones.
            SetKitchenBonus(kitchenData.EfcType, kitchenData.SubType, kitchenData.EfcValue, kitchenData.IHave);
            kitchenDataWList[beftype].Add(kitchenData);

            // Entries with NUM 0 count toward the totals only for TYPEs 5, 8, 11, 13 and 15; for
            // other types they are listed but never counted.
            if (kitchenData.NUM.Equals(0))
            {
                switch (beftype)
                {
                    case 11:
                    case 13:
                    case 15:
                    case 5:
                    case 8:
                        ++iAllKitchen;
                        ++iKitchenAllList[beftype];
                        if (kitchenData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
                        {
                            ++iKitchenCount;
                            ++iKitchenCountList[beftype];
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Every entry with a non-zero NUM counts toward the totals, and the owned ones
                // also toward the owned counts.
                ++iAllKitchen;
                ++iKitchenAllList[beftype];
                if (kitchenData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
                {
                    ++iKitchenCount;
                    ++iKitchenCountList[beftype];

                    // Only TYPE 4 entries with a non-zero NUM feed the tool counter count.
                    if (beftype.Equals(4))
                    {
                        ++iToolCounterCount;
                    }
                }
            }
        }
        // Both batches contain only the rows that were missing from the database.
        if (false == kitchenList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertKitchenData(kitchenList);
        }
        if (false == selDataList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertKitchenSelectData(selDataList);
        }
    }

    /// <summary>
    /// Marks kitchenDataWList[itype][index] as owned in memory and in the database, applies its
    /// bonus, and re-checks card index 18. The counts are incremented unconditionally, so callers
    /// must pass an item that is not yet owned.
    /// </summary>
    public void GetKitchenItem(int itype, int index)
    {
        ++iKitchenCount;
        ++iKitchenCountList[itype];
        // itype is a TYPE and index is the position within that type's list, not the item ID; the
        // database update uses the stored ID.
        kitchenDataWList[itype][index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
        cmpConnectDBMgr.UpdateKitchenData(kitchenDataWList[itype][index].ID, (int)TapChefDataFormat.eItemExits.HAVE);
        SetKitchenBonus(kitchenDataWList[itype][index].EfcType, kitchenDataWList[itype][index].SubType, kitchenDataWList[itype][index].EfcValue, (int)TapChefDataFormat.eItemExits.HAVE);

        // 18 is a position in cardDataList; CheckCard returns early if that card is already owned
        // or the list is shorter.
        CheckCard(18);
    }

    /// <summary>
    /// Applies an owned kitchen item's effect as value / 1000. For example, 25 becomes 0.025. Only
    /// effect type and subtype pairs 0/0, 0/2, 1/2 and 4/1 reach a manager.
    /// </summary>
    protected void SetKitchenBonus(int iefctype, int isubtype, int ivalue, int ihave, int istep = 0)
    {
        // Negative effect types, non-positive values and unowned items are all ignored, which lets
        // loaders call this for every row.
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            return;
        }

        // The early return already guarantees ivalue > 0, so the scaling below always runs.
        float ffloat = 0f;
        if (ivalue > 0)
        {
            ffloat = ivalue / 1000f;
        }
        switch (iefctype)
        {
            case 0:
                switch (isubtype)
                {
                    case 0:
                        Singleton<CAbilMgr>.Instance.InsertKitchenAdd(ffloat);
                        break;
                    case 2:
                        Singleton<CRewardMgr>.Instance.InsertKitchenAdd(ffloat);
                        break;
                }
                break;
            case 1:
                switch (isubtype)
                {
                    case 2:
                        Singleton<MMoneyMgr>.Instance.InsertKitchenAdd(ffloat);
                        break;
                }
                break;
            case 4:
                switch (isubtype)
                {
                    case 1:
                        Singleton<PGetMgr>.Instance.InsertKitchenAdd(ffloat);
                        break;
                }
                break;
            default:
                break;
        }
    }

    // shop data load
    public void LoadShopData()
    {
        // Merges ShopData XML with the saved buy counts, grouping visible items by ShopType and
        // sorting each group by SortOrder. Hidden items are never listed, but they still take part
        // in the database merge.
        if (null != shopDataWList)
        {
            for (int i = 0; i < shopDataWList.Count; ++i)
            {
                if (null != shopDataWList[i])
                {
                    shopDataWList[i].Clear();
                    shopDataWList[i] = null;
                }
            }
            shopDataWList.Clear();
            shopDataWList = null;
        }
        shopDataWList = new List<List<TapChefDataFormat.sShopData>>();

        List<ShopData> dataAList = cmpConnectDBMgr.GetShopData();
        List<ShopData> dataList = new List<ShopData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "ShopData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int beftype = -1;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sShopData shopData = new TapChefDataFormat.sShopData();

            // Hidden rows still advance the merge cursor or queue a database row. Skipping them
            // entirely would leave their saved row unconsumed and turn every later item into a new
            // row.
            if (!bool.Parse( layerNodeList[i].SelectSingleNode("IsVisible").InnerText ))
            {
                int id = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);

                // Same ordered cursor check as for visible items; only the ID is read from a
                // hidden row.
                if (findex < dataAList.Count - 1)
                {
                    if (dataAList[findex + 1].ID.Equals(id))
                    {
                        ++findex;
                    }
                    else
                    {
                        ShopData newdata = new ShopData();
                        newdata.ID = id;
                        newdata.BuyCount = 0;
                        dataList.Add(newdata);
                    }
                }
                else
                {
                    ShopData newdata = new ShopData();
                    newdata.ID = id;
                    newdata.BuyCount = 0;
                    dataList.Add(newdata);
                }

                // Hidden items stop here, so they never appear in shopDataWList.
                continue;
            }

            shopData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            shopData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            shopData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            // Desc and ItemSKU are optional in the XML and default to an empty string; the other
            // fields are required and throw when missing.
            if (null != layerNodeList[i].SelectSingleNode("Desc"))
            {
                shopData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            }
            else
            {
                shopData.Desc = string.Empty;
            }
            shopData.ShopType = int.Parse(layerNodeList[i].SelectSingleNode("ShopType").InnerText);
            shopData.ItemType = int.Parse(layerNodeList[i].SelectSingleNode("ItemType").InnerText);
            shopData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            shopData.SortOrder = int.Parse(layerNodeList[i].SelectSingleNode("SortOrder").InnerText);
            // Only this element and Desc are checked for absence before reading.
            if (null != layerNodeList[i].SelectSingleNode("ItemSKU"))
            {
                shopData.ItemSKU = layerNodeList[i].SelectSingleNode("ItemSKU").InnerText;
            }
            else
            {
                shopData.ItemSKU = string.Empty;
            }
            shopData.BuyMulti = int.Parse(layerNodeList[i].SelectSingleNode("BuyMulti").InnerText);
            shopData.BuyType = int.Parse(layerNodeList[i].SelectSingleNode("BuyType").InnerText);
            // add small value, because sometimes have a problem of accuracy
            shopData.BuyPrice = float.Parse(layerNodeList[i].SelectSingleNode("BuyPrice").InnerText) + 0.00001f;
            shopData.BuyPriceKO = int.Parse( layerNodeList[i].SelectSingleNode("BuyPriceKO").InnerText );
            shopData.ItemCount = int.Parse(layerNodeList[i].SelectSingleNode("ItemCount").InnerText);

            if (findex < dataAList.Count - 1)
            {
                if (dataAList[findex + 1].ID.Equals(shopData.ID))
                {
                    ++findex;
                    shopData.BuyCount = dataAList[findex].BuyCount;
                }
                else
                {
                    shopData.BuyCount = 0;
                    ShopData newdata = new ShopData();
                    newdata.ID = shopData.ID;
                    newdata.BuyCount = shopData.BuyCount;
                    dataList.Add(newdata);
                }
            }
            else
            {
                shopData.BuyCount = 0;
                ShopData newdata = new ShopData();
                newdata.ID = shopData.ID;
                newdata.BuyCount = shopData.BuyCount;
                dataList.Add(newdata);
            }

            // Groups by ShopType with the same padding as the kitchen loader, so every type up to
            // the highest has a list, even an empty one.
            if (false == beftype.Equals(shopData.ShopType))
            {
                for (int j = beftype; j <= shopData.ShopType; ++j)
                {
                    if (j >= shopDataWList.Count)
                    {
                        shopDataWList.Add(new List<TapChefDataFormat.sShopData>());
                    }
                }
                beftype = shopData.ShopType;
            }
            shopDataWList[beftype].Add(shopData);
        }

        // Sort
        for (int i = 0; i < shopDataWList.Count; ++i)
        {
            // Runs after the merge, so the database cursor saw XML order. List.Sort is not stable,
            // so items with equal SortOrder may end up in any order.
            shopDataWList[i].Sort(delegate (TapChefDataFormat.sShopData x, TapChefDataFormat.sShopData y)
            {
                return x.SortOrder.CompareTo(y.SortOrder);
            });
        }

        // Inserts rows for every new ID, hidden ones included.
        if (false == dataList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertShopData(dataList);
        }
    }

    // shop upgrade data load
    public void LoadShopUpgradeData()
    {
        // Merges ShopUpgradeData XML with the saved levels and derives the current effect and
        // price from each level. A new upgrade with ID 1 starts at level 1; all others start at 0.
        if (null != shopUpgradeDataList)
        {
            shopUpgradeDataList.Clear();
            shopUpgradeDataList = null;
        }
        shopUpgradeDataList = new List<TapChefDataFormat.sShopUpgradeData>();

        List<ShopUpgradeData> upgradeDataAList = cmpConnectDBMgr.GetShopUpgradeData();
        List<ShopUpgradeData> upgradeDataList = new List<ShopUpgradeData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "ShopUpgradeData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sShopUpgradeData upgradeData = new TapChefDataFormat.sShopUpgradeData();

            upgradeData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            upgradeData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            upgradeData.BaseEfc = int.Parse(layerNodeList[i].SelectSingleNode("BaseEfc").InnerText);
            upgradeData.AddEfc = int.Parse(layerNodeList[i].SelectSingleNode("AddEfc").InnerText);
            upgradeData.BasePrice = int.Parse(layerNodeList[i].SelectSingleNode("BasePrice").InnerText);
            upgradeData.AddPrice = int.Parse(layerNodeList[i].SelectSingleNode("AddPrice").InnerText);
            upgradeData.MaxLevel = int.Parse(layerNodeList[i].SelectSingleNode("MaxLevel").InnerText);

            if (findex < upgradeDataAList.Count - 1)
            {
                if (upgradeDataAList[findex + 1].ID.Equals(upgradeData.ID))
                {
                    ++findex;
                    upgradeData.Level = upgradeDataAList[findex].Level;
                }
                else
                {
                    // Only ID 1 starts owned. The CurEfc set here is recomputed from the level
                    // after the merge anyway.
                    upgradeData.Level = upgradeData.ID.Equals(1) ? 1 : 0;
                    upgradeData.CurEfc = upgradeData.ID.Equals(1) ? upgradeData.BaseEfc : 0;

                    ShopUpgradeData newData = new ShopUpgradeData();
                    newData.ID = upgradeData.ID;
                    newData.Level = upgradeData.Level;
                    upgradeDataList.Add(newData);
                }
            }
            else
            {
                upgradeData.Level = upgradeData.ID.Equals(1) ? 1 : 0;
                upgradeData.CurEfc = upgradeData.ID.Equals(1) ? upgradeData.BaseEfc : 0;

                ShopUpgradeData newData = new ShopUpgradeData();
                newData.ID = upgradeData.ID;
                newData.Level = upgradeData.Level;
                upgradeDataList.Add(newData);
            }

            // Effect is base + add × (level − 1) and 0 while unowned. For example, base 4, add 1
            // and level 3 give 6.
            upgradeData.CurEfc = upgradeData.Level <= 0 ? 0 : upgradeData.BaseEfc + (upgradeData.Level - 1) * upgradeData.AddEfc;
            // Price uses the same linear form; base 100, add 50 and level 3 give 200.
            upgradeData.CurPrice = upgradeData.BasePrice + (upgradeData.Level - 1) * upgradeData.AddPrice;
            shopUpgradeDataList.Add(upgradeData);
        }
        if (false == upgradeDataList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertShopUpgradeData(upgradeDataList);
        }
    }

    /// <summary>
    /// Loads the upgrade table on demand and returns the first entry's current effect; the table
    /// must contain at least one row.
    /// </summary>
    public int GetCashBoxHour()
    {
        if (null == shopUpgradeDataList)
        {
            LoadShopUpgradeData();
        }

        // Position 0 is the first XML row, because this list is not sorted.
        return shopUpgradeDataList[0].CurEfc;
    }

    // prestige data load
    public void LoadPrestigeData()
    {
        // Merges PrestigeData XML with the saved levels and prices, sorts the visible entries by
        // SortOrder, and then applies every entry's effect. This also rebuilds iPrsEffectList in
        // sorted order.
        if (null != prestigeDataList)
        {
            prestigeDataList.Clear();
            prestigeDataList = null;
        }
        prestigeDataList = new List<TapChefDataFormat.sPrestigeData>();
        // Cleared because SetPrestigeBonus appends one entry per prestige when called with badd
        // true at the end of this load.
        iPrsEffectList.Clear();

        List<PrestigeData> prestigeAList = cmpConnectDBMgr.GetPrestigeData();
        List<PrestigeData> prestigeList = new List<PrestigeData>();

        // Same marker scheme: a missing key (-1) or a changed UPDATE_PRESTIGE forces every saved
        // price to be recomputed.
        int iup = PlayerPrefs.GetInt("updateprestige", -1);
        bool bUp = false;
        if (false == iup.Equals(UPDATE_PRESTIGE))
        {
            bUp = true;
        }


        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "PrestigeData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // Counts all rows, hidden ones included, while prestigeDataList holds only the visible
        // ones.
        iAllPrestige = layerNodeList.Count;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            // Hidden rows keep the database cursor aligned and get a level-0 row priced at their
            // base, but stay out of the list.
            if (!bool.Parse(layerNodeList[i].SelectSingleNode("IsVisible").InnerText))
            {
                int id = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);

                if (findex < prestigeAList.Count - 1)
                {
                    if (prestigeAList[findex + 1].ID.Equals(id))
                    {
                        ++findex;
                    }
                    else
                    {
                        PrestigeData newdata = new PrestigeData();
                        newdata.ID = id;
                        newdata.BasePrice = layerNodeList[i].SelectSingleNode("BasePrice").InnerText;
                        newdata.CurPrice = newdata.BasePrice;
                        newdata.Level = 0;
                        prestigeList.Add(newdata);
                    }
                }
                else
                {
                    PrestigeData newdata = new PrestigeData();
                    newdata.ID = id;
                    newdata.BasePrice = layerNodeList[i].SelectSingleNode("BasePrice").InnerText;
                    newdata.CurPrice = newdata.BasePrice;
                    newdata.Level = 0;
                    prestigeList.Add(newdata);
                }

                // Hidden entries have no effect and no position in iPrsEffectList.
                continue;
            }
            TapChefDataFormat.sPrestigeData prestigeData = new TapChefDataFormat.sPrestigeData();

            prestigeData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            prestigeData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            prestigeData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            prestigeData.MaxLevel = int.Parse(layerNodeList[i].SelectSingleNode("MaxLevel").InnerText);
            prestigeData.SortOrder = int.Parse(layerNodeList[i].SelectSingleNode("SortOrder").InnerText);
            prestigeData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            prestigeData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            prestigeData.BaseEffect = int.Parse(layerNodeList[i].SelectSingleNode("BaseEffect").InnerText);
            prestigeData.AddEffect = int.Parse(layerNodeList[i].SelectSingleNode("AddEffect").InnerText);
            prestigeData.BasePrice = new BigInteger(layerNodeList[i].SelectSingleNode("BasePrice").InnerText);
            prestigeData.AddPrice = new BigInteger(layerNodeList[i].SelectSingleNode("AddPrice").InnerText);
            prestigeData.MulPrice = float.Parse(layerNodeList[i].SelectSingleNode("MulPrice").InnerText);

            // Defaults that the unmatched branches rely on; a matched row overwrites them.
            prestigeData.CurPrice = prestigeData.BasePrice;
            prestigeData.Level = 0;

            if (findex < prestigeAList.Count - 1)
            {
                if (prestigeAList[findex + 1].ID.Equals(prestigeData.ID))
                {
                    ++findex;
                    prestigeData.Level = prestigeAList[findex].Level;
                    // Recomputes when the XML base price differs from the saved string or when the
                    // marker changed; otherwise the saved price is kept.
                    if( !prestigeData.BasePrice.ToString().Equals( prestigeAList[findex].BasePrice ) || bUp )
                    {
                        BigInteger biPrice = prestigeData.BasePrice;
                        // Applies price = price × MulPrice + AddPrice once per level. With base
                        // 100, MulPrice 2, add 10 and level 2 that is 100 to 210 to 430. At level
                        // 0 the price stays at the base.
                        for (int l = 0; l < prestigeData.Level; ++l)
                        {
                            biPrice = BigInteger.MultiplyFloat(biPrice, prestigeData.MulPrice) + prestigeData.AddPrice;
                        }
                        prestigeData.CurPrice = biPrice;

                        cmpConnectDBMgr.UpdatePrestigeData(prestigeData.ID, prestigeData.BasePrice.ToString(), prestigeData.CurPrice.ToString());
                    }
                    else
                    {
                        // Without a base change or marker change, the saved price string is
                        // trusted.
                        prestigeData.CurPrice = new BigInteger(prestigeAList[findex].CurPrice);
                    }
                }
                else
                {
                    prestigeData.Level = 0;
                    prestigeData.CurPrice = prestigeData.BasePrice;
                    PrestigeData newdata = new PrestigeData();
                    newdata.ID = prestigeData.ID;
                    newdata.BasePrice = prestigeData.BasePrice.ToString();
                    newdata.CurPrice = newdata.BasePrice;
                    newdata.Level = prestigeData.Level;
                    prestigeList.Add(newdata);
                }
            }
            else
            {
                prestigeData.Level = 0;
                prestigeData.CurPrice = prestigeData.BasePrice;
                PrestigeData newdata = new PrestigeData();
                newdata.ID = prestigeData.ID;
                newdata.BasePrice = prestigeData.BasePrice.ToString();
                newdata.CurPrice = newdata.BasePrice;
                newdata.Level = prestigeData.Level;
                prestigeList.Add(newdata);
            }

            prestigeDataList.Add(prestigeData);
        }

        // Sort
        prestigeDataList.Sort(delegate (TapChefDataFormat.sPrestigeData x, TapChefDataFormat.sPrestigeData y)
        {
            // List.Sort is not stable, so entries with equal SortOrder may swap. The index passed
            // to SetPrestigeBonus is taken after this sort.
            return x.SortOrder.CompareTo(y.SortOrder);
        });

        // Appends one effect per entry in sorted order, so iPrsEffectList[i] matches
        // prestigeDataList[i]. Later calls with badd false must use the same sorted index.
        for (int i = 0; i < prestigeDataList.Count; ++i)
        {
            SetPrestigeBonus(i, prestigeDataList[i].EfcType, prestigeDataList[i].SubType, prestigeDataList[i].Level, prestigeDataList[i].BaseEffect, prestigeDataList[i].AddEffect, true);
        }

        if (false == prestigeList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertPrestigeData(prestigeList);
        }
        // Written after the loop so the recomputation happens once per marker value.
        PlayerPrefs.SetInt("updateprestige", UPDATE_PRESTIGE);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets every owned prestige back to level 0 at its base price, resets the database, and
    /// refreshes iPrestigeCount. It does not touch the bonus managers or iPrsEffectList.
    /// </summary>
    public void ResetPrestigeData()
    {
        if (null == prestigeDataList)
        {
            LoadPrestigeData();
        }

        int icnt = prestigeDataList.Count;
        for (int i = 0; i < icnt; ++i)
        {
            // Entries already at level 0 keep their values.
            if( 1 > prestigeDataList[i].Level )
            {
                continue;
            }
            prestigeDataList[i].Level = 0;
            prestigeDataList[i].CurPrice = prestigeDataList[i].BasePrice;
        }

        // The database reset is a separate call; the loop above only changes the in-memory
        // entries.
        cmpConnectDBMgr.ResetPrestigeData();
        iPrestigeCount = cmpConnectDBMgr.GetPrestigeHaveCount();
    }

    /// <summary>
    /// Computes a prestige effect, records it in iPrsEffectList, and routes it to a manager by
    /// effect type and subtype. With badd true (during load) the effect is appended; with badd
    /// false the existing slot at index is overwritten.
    /// </summary>
    public void SetPrestigeBonus(int index, int iefctype, int isubtype, int ilevel, int ibaseefc, int iaddefc, bool badd)
    {
        // Level 0 or below gives effect 0; otherwise base + add × (level − 1). For example, base
        // 20, add 5 and level 4 give 35, which becomes 0.035 below.
        int iefc = 0;
        if (ilevel > 0)
        {
            iefc = ibaseefc + iaddefc * (ilevel - 1);
        }
        if (badd)
        {
            iPrsEffectList.Add(iefc);
        }
        else
        {
            // index must already exist, which holds once LoadPrestigeData has appended an entry
            // for every listed prestige.
            iPrsEffectList[index] = iefc;
        }

        // During load a zero or negative effect is skipped; at any time a level below 1 is
        // skipped, so a reset level alters no manager.
        if ((badd && (0 >= iefc)) || (1 > ilevel))
        {
            return;
        }

        // Effects are scaled by 1/1000, except that the SUTimeMgr call receives the raw value.
        float ffloat = 0f;
        if (iefc > 0)
        {
            ffloat = iefc / 1000f;
        }
        switch (iefctype)
        {
            case 0:
                switch (isubtype)
                {
                    case 0:
                        Singleton<CAbilMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 2:
                        Singleton<CRewardMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 4:
                        Singleton<CHpMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 7:
                        Singleton<TPriceMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 8:
                        Singleton<CAbilMgr>.Instance.AlterAddPrestige2(ffloat);
                        break;
                }
                break;
            case 1:
                switch (isubtype)
                {
                    case 0:
                        Singleton<MPriceMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 1:
                        Singleton<MTimeMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 2:
                        Singleton<MMoneyMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                }
                break;
            case 7:
                switch (isubtype)
                {
                    case 0:
                        Singleton<SPriceMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 12:
                        Singleton<SRTimeMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 13:
                        // This is the only prestige effect passed unscaled, so 35 arrives as 35
                        // rather than 0.035.
                        Singleton<SUTimeMgr>.Instance.AlterAddPrestige(iefc);
                        break;
                }
                break;
            case 4:
                switch (isubtype)
                {
                    case 0:
                        Singleton<PPriceMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                    case 1:
                        Singleton<PGetMgr>.Instance.AlterAddPrestige(ffloat);
                        break;
                }
                break;
            default:
                break;
        }
    }

    // customp data load
    public void LoadCustomPData()
    {
        // Merges CustomPData XML with the saved ownership, groups the rows by MGroup and sorts
        // each group by SortOrder. New rows take IHave from the XML, and the effect of every owned
        // row is applied.
        if (null != customPDataWList)
        {
            for (int i = 0; i < customPDataWList.Count; ++i)
            {
                if (null != customPDataWList[i])
                {
                    customPDataWList[i].Clear();
                    customPDataWList[i] = null;
                }
            }
            customPDataWList.Clear();
            customPDataWList = null;
        }
        customPDataWList = new List<List<TapChefDataFormat.sCustomPData>>();

        List<CustomPData> customPAList = cmpConnectDBMgr.GetCustomPData();
        List<CustomPData> customPList = new List<CustomPData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "CustomPData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // Adds one less than the XML row count to the custom total.
        iAllCustom += layerNodeList.Count - 1;
        int beftype = -1;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sCustomPData customPData = new TapChefDataFormat.sCustomPData();

            customPData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            customPData.MGroup = int.Parse(layerNodeList[i].SelectSingleNode("MGroup").InnerText);
            customPData.MNum = int.Parse(layerNodeList[i].SelectSingleNode("MNum").InnerText);
            customPData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            customPData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            customPData.SortOrder = int.Parse(layerNodeList[i].SelectSingleNode("SortOrder").InnerText);
            customPData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            customPData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            customPData.EfcValue = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue").InnerText);
            customPData.BuyPrice = ulong.Parse(layerNodeList[i].SelectSingleNode("BuyPrice").InnerText);

            if (findex < customPAList.Count - 1)
            {
                if (customPAList[findex + 1].ID.Equals(customPData.ID))
                {
                    ++findex;
                    customPData.IHave = customPAList[findex].IHave;
                }
                else
                {
                    CustomPData newdata = new CustomPData();
                    customPData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = customPData.IHave;
                    newdata.ID = customPData.ID;
                    newdata.MGroup = customPData.MGroup;
                    newdata.MNum = customPData.MNum;
                    customPList.Add(newdata);
                }
            }
            else
            {
                CustomPData newdata = new CustomPData();
                customPData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = customPData.IHave;
                newdata.ID = customPData.ID;
                newdata.MGroup = customPData.MGroup;
                newdata.MNum = customPData.MNum;
                customPList.Add(newdata);
            }

            // MGroup is 1-based and stored at MGroup − 1, so MGroup must be at least 1. A group of
            // 0 would index slot −1 and throw.
            if (false == beftype.Equals(customPData.MGroup))
            {
                for (int j = beftype; j <= customPData.MGroup; ++j)
                {
                    // The j − 1 test creates one list per group. From -1 to a first MGroup of 1,
                    // only j = 1 adds a list (slot 0). Moving to MGroup 3 adds slots 1 and 2.
                    if (j - 1 >= customPDataWList.Count)
                    {
                        customPDataWList.Add(new List<TapChefDataFormat.sCustomPData>());
                    }
                }
                beftype = customPData.MGroup;
            }
            SetModuleBonus(customPData.EfcType, customPData.SubType, customPData.EfcValue, customPData.IHave);
            // Rows join their group's list in XML order and are sorted afterwards.
            customPDataWList[beftype - 1].Add(customPData);
        }

        // Sort
        for (int i = 0; i < customPDataWList.Count; ++i)
        {
            // The sort happens after the effects were applied, so it changes only the display
            // order.
            customPDataWList[i].Sort(delegate (TapChefDataFormat.sCustomPData x, TapChefDataFormat.sCustomPData y)
            {
                return x.SortOrder.CompareTo(y.SortOrder);
            });
        }

        if (false == customPList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertCustomPData(customPList);
        }
    }

    // customc data load
    public void LoadCustomCData()
    {
        // Merges CustomCData XML with the saved ownership into a flat list sorted by SortOrder.
        // New rows take IHave from the XML, and every owned row's effect is applied.
        if (null != customCDataList)
        {
            customCDataList.Clear();
            customCDataList = null;
        }
        customCDataList = new List<TapChefDataFormat.sCustomCData>();

        List<CustomCData> customCAList = cmpConnectDBMgr.GetCustomCData();
        List<CustomCData> customCList = new List<CustomCData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "CustomCData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // Adds one less than this table's row count to the custom total, on top of the CustomPData
        // contribution.
        iAllCustom += layerNodeList.Count - 1;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sCustomCData customCData = new TapChefDataFormat.sCustomCData();

            customCData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            customCData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            customCData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            customCData.SortOrder = int.Parse(layerNodeList[i].SelectSingleNode("SortOrder").InnerText);
            customCData.EfcType = int.Parse(layerNodeList[i].SelectSingleNode("EfcType").InnerText);
            customCData.SubType = int.Parse(layerNodeList[i].SelectSingleNode("SubType").InnerText);
            customCData.EfcValue = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue").InnerText);
            customCData.BuyPrice = ulong.Parse(layerNodeList[i].SelectSingleNode("BuyPrice").InnerText);
            customCData.Hair = layerNodeList[i].SelectSingleNode("Hair").InnerText;
            customCData.Eyes = layerNodeList[i].SelectSingleNode("Eyes").InnerText;
            customCData.Mouth = layerNodeList[i].SelectSingleNode("Mouth").InnerText;
            customCData.Body = layerNodeList[i].SelectSingleNode("Body").InnerText;
            customCData.Acc = layerNodeList[i].SelectSingleNode("Acc").InnerText;
            customCData.Tools = layerNodeList[i].SelectSingleNode("Tools").InnerText;
            customCData.ISkinRed = int.Parse(layerNodeList[i].SelectSingleNode("ISkinRed").InnerText);
            customCData.ISkinGreen = int.Parse(layerNodeList[i].SelectSingleNode("ISkinGreen").InnerText);
            customCData.ISkinBlue = int.Parse(layerNodeList[i].SelectSingleNode("ISkinBlue").InnerText);
            customCData.ISkinShadowRed = int.Parse(layerNodeList[i].SelectSingleNode("ISkinShadowRed").InnerText);
            customCData.ISkinShadowGreen = int.Parse(layerNodeList[i].SelectSingleNode("ISkinShadowGreen").InnerText);
            customCData.ISkinShadowBlue = int.Parse(layerNodeList[i].SelectSingleNode("ISkinShadowBlue").InnerText);

            // Same ordered cursor merge; only IHave comes from the database, and all appearance
            // fields come from XML.
            if (findex < customCAList.Count - 1)
            {
                if (customCAList[findex + 1].ID.Equals(customCData.ID))
                {
                    ++findex;
                    customCData.IHave = customCAList[findex].IHave;
                }
                else
                {
                    CustomCData newdata = new CustomCData();
                    customCData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = customCData.IHave;
                    newdata.ID = customCData.ID;
                    customCList.Add(newdata);
                }
            }
            else
            {
                CustomCData newdata = new CustomCData();
                customCData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = customCData.IHave;
                newdata.ID = customCData.ID;
                customCList.Add(newdata);
            }
            // Applied before sorting; SetModuleBonus ignores unowned rows.
            SetModuleBonus(customCData.EfcType, customCData.SubType, customCData.EfcValue, customCData.IHave);
            customCDataList.Add(customCData);
        }
        // List.Sort is not stable; rows with equal SortOrder may swap.
        customCDataList.Sort(delegate (TapChefDataFormat.sCustomCData x, TapChefDataFormat.sCustomCData y)
        {
            return x.SortOrder.CompareTo(y.SortOrder);
        });

        if (false == customCList.Count.Equals(0) )
        {
            cmpConnectDBMgr.InsertCustomCData(customCList);
        }
    }

    /// <summary>
    /// Same gating and value / 1000 scaling as SetKitchenBonus, but routes to the managers' custom
    /// inserts.
    /// </summary>
    public void SetModuleBonus(int iefctype, int isubtype, int ivalue, int ihave)
    {
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            return;
        }

        // Unreachable for non-positive values because of the early return, so a value of 40 always
        // becomes 0.04.
        float ffloat = 0f;
        if (ivalue > 0)
        {
            ffloat = ivalue / 1000f;
        }
        switch (iefctype)
        {
            case 0:
                switch (isubtype)
                {
                    case 0:
                        Singleton<CAbilMgr>.Instance.InsertCustomAdd(ffloat);
                        break;
                    case 2:
                        Singleton<CRewardMgr>.Instance.InsertCustomAdd(ffloat);
                        break;
                }
                break;
            case 1:
                switch (isubtype)
                {
                    case 2:
                        Singleton<MMoneyMgr>.Instance.InsertCustomAdd(ffloat);
                        break;
                }
                break;
            case 4:
                switch (isubtype)
                {
                    case 1:
                        Singleton<PGetMgr>.Instance.InsertCustomAdd(ffloat);
                        break;
                }
                break;
            default:
                break;
        }
    }

    // res data load
    public void LoadResData()
    {
        // Merges ResData XML with the saved ownership, applies up to three effects per owned
        // resource, and extends iLastRes along the unbroken owned run.
        if (null != resDataList)
        {
            resDataList.Clear();
            resDataList = null;
        }
        resDataList = new List<TapChefDataFormat.sResData>();

        List<ResData> resDataAList = cmpConnectDBMgr.GetResData();
        List<ResData> resDataList1 = new List<ResData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "ResData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sResData resData = new TapChefDataFormat.sResData();

            resData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            resData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            resData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            resData.NeedLv = int.Parse(layerNodeList[i].SelectSingleNode("NeedLv").InnerText);
            resData.BuyPrice = ulong.Parse(layerNodeList[i].SelectSingleNode("BuyPrice").InnerText);
            resData.BGColor = int.Parse(layerNodeList[i].SelectSingleNode("BGColor").InnerText);
            resData.EfcType1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType1").InnerText);
            resData.SubType1 = int.Parse(layerNodeList[i].SelectSingleNode("SubType1").InnerText);
            resData.EfcValue1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue1").InnerText);
            resData.EfcType2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType2").InnerText);
            resData.SubType2 = int.Parse(layerNodeList[i].SelectSingleNode("SubType2").InnerText);
            resData.EfcValue2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue2").InnerText);
            resData.EfcType3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType3").InnerText);
            resData.SubType3 = int.Parse(layerNodeList[i].SelectSingleNode("SubType3").InnerText);
            resData.EfcValue3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue3").InnerText);

            // Same ordered cursor merge; new rows take IHave from the XML.
            if (findex < resDataAList.Count - 1)
            {
                if (resDataAList[findex + 1].ID.Equals(resData.ID))
                {
                    ++findex;
                    resData.IHave = resDataAList[findex].IHave;
                }
                else
                {
                    ResData newdata = new ResData();
                    resData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = resData.IHave;
                    newdata.ID = resData.ID;
                    resDataList1.Add(newdata);
                }
            }
            else
            {
                ResData newdata = new ResData();
                resData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = resData.IHave;
                newdata.ID = resData.ID;
                resDataList1.Add(newdata);
            }
            // Each resource has three effect slots; slots with a negative type or non-positive
            // value are ignored.
            SetCardResBonus(resData.EfcType1, resData.SubType1, resData.EfcValue1, resData.IHave);
            SetCardResBonus(resData.EfcType2, resData.SubType2, resData.EfcValue2, resData.IHave);
            SetCardResBonus(resData.EfcType3, resData.SubType3, resData.EfcValue3, resData.IHave);

            // iLastRes is not reset here, so the run extends from its current value. From the
            // field's default of 0, owned rows 1 and 2 followed by an unowned row 3 leave it at 2,
            // and an owned row 4 is not reached.
            if (resData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE) && iLastRes.Equals(i - 1))
            {
                iLastRes = i;
            }
            resDataList.Add(resData);
        }
        if (false == resDataList1.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertResData(resDataList1);
        }
    }

    /// <summary>
    /// Grants resource index (a list position) and returns true, or returns false when the list is
    /// not loaded, the index is out of range, or the resource is already owned. In every owned case
    /// iLastRes is moved to the end of the owned run that starts at index.
    /// </summary>
    public bool GetNewRes(int index)
    {
        if (null == resDataList)
        {
            return false;
        }
        // Range-checked here, unlike GetResCondition, which only checks against the count.
        if  (0 > index || index >= resDataList.Count)
        {
            return false;
        }
        // Already owned: iLastRes is only resynchronised and no bonus is applied again.
        if (resDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            for (int i = index; i < resDataList.Count; ++i)
            {
                if (resDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
                {
                    iLastRes = i;
                }
                else
                {
                    break;
                }
            }
            return false;
        }

        // Memory and database are updated before the effects are applied.
        resDataList[index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
        cmpConnectDBMgr.UpdateResData(resDataList[index].ID, (int)TapChefDataFormat.eItemExits.HAVE);
        // Scans from index rather than from the start. With rows 5 and 6 owned, granting 5 sets
        // iLastRes to 6 even if earlier rows are not owned.
        for (int i = index; i < resDataList.Count; ++i)
        {
            if (resDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
            {
                iLastRes = i;
            }
            else
            {
                break;
            }
        }
        // The bonuses use IHave, which was just set to owned, so all three slots pass the
        // ownership gate.
        SetCardResBonus(resDataList[index].EfcType1, resDataList[index].SubType1, resDataList[index].EfcValue1, resDataList[index].IHave);
        SetCardResBonus(resDataList[index].EfcType2, resDataList[index].SubType2, resDataList[index].EfcValue2, resDataList[index].IHave);
        SetCardResBonus(resDataList[index].EfcType3, resDataList[index].SubType3, resDataList[index].EfcValue3, resDataList[index].IHave);

        return true;
    }
    /// <summary>
    /// Unlocks at most one resource per call: the one right after iLastRes, and only when the cook
    /// level reaches its NeedLv. If that resource is already owned, only iLastRes is moved forward.
    /// </summary>
    public void CheckNewRes()
    {
        if ( null == resDataList )
        {
            return;
        }
        // Nothing follows the last owned resource when iLastRes is already at the final index.
        if (resDataList.Count - 1 <= iLastRes)
        {
            return;
        }
        // With iLastRes at 2 the candidate is index 3.
        int icalc = iLastRes + 1;
        // When the candidate is already owned, iLastRes moves to the end of its owned run and this
        // call unlocks nothing.
        if (resDataList[icalc].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            for (int i = icalc; i < resDataList.Count; ++i)
            {
                if (resDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
                {
                    iLastRes = i;
                }
                else
                {
                    break;
                }
            }
            return;
        }

        // The cook level is read from the shared playData, which LoadDBData must have set.
        if (playData.CookLevel < resDataList[icalc].NeedLv)
        {
            return;
        }
        // Marked owned in memory and in the database before iLastRes is advanced and the bonuses
        // are applied.
        resDataList[icalc].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
        cmpConnectDBMgr.UpdateResData(resDataList[icalc].ID, (int)TapChefDataFormat.eItemExits.HAVE);
        for (int i = icalc; i < resDataList.Count; ++i)
        {
            if (resDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
            {
                iLastRes = i;
            }
            else
            {
                break;
            }
        }
        SetCardResBonus(resDataList[icalc].EfcType1, resDataList[icalc].SubType1, resDataList[icalc].EfcValue1, resDataList[icalc].IHave);
        SetCardResBonus(resDataList[icalc].EfcType2, resDataList[icalc].SubType2, resDataList[icalc].EfcValue2, resDataList[icalc].IHave);
        SetCardResBonus(resDataList[icalc].EfcType3, resDataList[icalc].SubType3, resDataList[icalc].EfcValue3, resDataList[icalc].IHave);
    }
    /// <summary>
    /// Returns the localized unlock text with the resource's NeedLv, or null for an index out of
    /// range. resDataList must already be loaded, because it is not null-checked.
    /// </summary>
    public string GetResCondition(int index)
    {
        if (0 > index || index >= resDataList.Count)
        {
            return null;
        }
        // The cond_cook_lvupover text is used as a format string with NeedLv as argument {0}.
        return string.Format(LocalizationText.GetText("cond_cook_lvupover"), resDataList[index].NeedLv);
    }

    // achieve data load
    public void LoadAchieveData()
    {
        // Merges AchieveData XML with the saved level and ownership and derives each achievement's
        // TargetCond from its level. iAchieveIndexList is recreated empty and nothing here fills
        // it.
        if (null != achieveDataList)
        {
            achieveDataList.Clear();
            achieveDataList = null;
        }
        achieveDataList = new List<TapChefDataFormat.sAchieveData>();

        // Cleared and replaced, so any holder of the old list sees it emptied.
        if (null != iAchieveIndexList)
        {
            iAchieveIndexList.Clear();
            iAchieveIndexList = null;
        }
        iAchieveIndexList = new List<int>();

        // Same ordered cursor merge as the other loaders.
        List<AchieveData> achieveDataAList = cmpConnectDBMgr.GetAchieveData();
        List<AchieveData> achieveDataList1 = new List<AchieveData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "AchieveData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sAchieveData achieveData = new TapChefDataFormat.sAchieveData();

            achieveData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            achieveData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            achieveData.CondType = int.Parse(layerNodeList[i].SelectSingleNode("CondType").InnerText);
            achieveData.BaseCond1 = int.Parse(layerNodeList[i].SelectSingleNode("BaseCond1").InnerText);
            achieveData.BaseCond2 = int.Parse(layerNodeList[i].SelectSingleNode("BaseCond2").InnerText);
            achieveData.BaseCond3 = int.Parse(layerNodeList[i].SelectSingleNode("BaseCond3").InnerText);
            achieveData.AddCond = int.Parse(layerNodeList[i].SelectSingleNode("AddCond").InnerText);
            achieveData.MaxLevel = int.Parse(layerNodeList[i].SelectSingleNode("MaxLevel").InnerText);
            achieveData.RewCnt = ulong.Parse(layerNodeList[i].SelectSingleNode("RewCnt").InnerText);

            // New achievements start at level 1, not owned, targeting BaseCond1.
            if (findex < achieveDataAList.Count - 1)
            {
                if (achieveDataAList[findex + 1].ID.Equals(achieveData.ID))
                {
                    ++findex;
                    achieveData.Level = achieveDataAList[findex].Level;
                    achieveData.IHave = achieveDataAList[findex].IHave;
                    // Levels above 3 add AddCond for each level past 3, computed in ulong. For
                    // example, BaseCond3 100, AddCond 50 and level 5 give 200. Levels 3, 2 and 1
                    // use their own base, and level 0 or below also uses BaseCond1.
                    if (3 < achieveData.Level)
                    {
                        achieveData.TargetCond = (ulong)achieveData.BaseCond3 + (ulong)(achieveData.Level - 3) * (ulong)achieveData.AddCond;
                    }
                    else if (3 == achieveData.Level)
                    {
                        achieveData.TargetCond = (ulong)(achieveData.BaseCond3);
                    }
                    else if (2 == achieveData.Level)
                    {
                        achieveData.TargetCond = (ulong)(achieveData.BaseCond2);
                    }
                    else
                    {
                        achieveData.TargetCond = (ulong)(achieveData.BaseCond1);
                    }
                }
                else
                {
                    // The database row stores only ID, level and ownership; TargetCond is always
                    // derived again on load.
                    AchieveData newdata = new AchieveData();
                    achieveData.Level = 1;
                    achieveData.IHave = 0;
                    achieveData.TargetCond = (ulong)achieveData.BaseCond1;
                    newdata.ID = achieveData.ID;
                    newdata.Level = achieveData.Level;
                    newdata.IHave = achieveData.IHave;
                    achieveDataList1.Add(newdata);
                }
            }
            else
            {
                AchieveData newdata = new AchieveData();
                achieveData.Level = 1;
                achieveData.IHave = 0;
                achieveData.TargetCond = (ulong)achieveData.BaseCond1;
                newdata.ID = achieveData.ID;
                newdata.Level = achieveData.Level;
                newdata.IHave = achieveData.IHave;
                achieveDataList1.Add(newdata);
            }

            achieveDataList.Add(achieveData);
        }
        if (false == achieveDataList1.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertAchieveData(achieveDataList1);
        }
    }
    
    // card data load
    public void LoadCardData()
    {
        // Merges CardData XML with the saved ownership, counts owned cards, and applies their
        // effects. iCardCount restarts at 0 on every call, while iCardAllCount keeps accumulating
        // and is reset only by LoadDBData.
        iCardCount = 0;
        if (null != cardDataList)
        {
            cardDataList.Clear();
            cardDataList = null;
        }
        cardDataList = new List<TapChefDataFormat.sCardData>();

        List<CardData> cardDataAList = cmpConnectDBMgr.GetCardData();
        List<CardData> cardDataList1 = new List<CardData>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "CardData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // Adds this table's row count to the card total, which LoadCardFoodData adds to as well.
        iAllCard += layerNodeList.Count;
        int findex = -1;
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sCardData cardData = new TapChefDataFormat.sCardData();

            cardData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            cardData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            cardData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            cardData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            cardData.BGColor = int.Parse(layerNodeList[i].SelectSingleNode("BGColor").InnerText);
            cardData.RewPrs = new BigInteger(layerNodeList[i].SelectSingleNode("RewPrs").InnerText);
            cardData.EfcType1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType1").InnerText);
            cardData.SubType1 = int.Parse(layerNodeList[i].SelectSingleNode("SubType1").InnerText);
            cardData.EfcValue1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue1").InnerText);
            cardData.EfcType2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType2").InnerText);
            cardData.SubType2 = int.Parse(layerNodeList[i].SelectSingleNode("SubType2").InnerText);
            cardData.EfcValue2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue2").InnerText);
            cardData.EfcType3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType3").InnerText);
            cardData.SubType3 = int.Parse(layerNodeList[i].SelectSingleNode("SubType3").InnerText);
            cardData.EfcValue3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue3").InnerText);
            cardData.CondType1 = int.Parse(layerNodeList[i].SelectSingleNode("CondType1").InnerText);
            cardData.CondValue1 = int.Parse(layerNodeList[i].SelectSingleNode("CondValue1").InnerText);
            cardData.CondType2 = int.Parse(layerNodeList[i].SelectSingleNode("CondType2").InnerText);
            cardData.CondValue2 = int.Parse(layerNodeList[i].SelectSingleNode("CondValue2").InnerText);

            // Same ordered cursor merge; new rows take IHave from the XML.
            if (findex < cardDataAList.Count - 1)
            {
                if (cardDataAList[findex + 1].ID.Equals(cardData.ID))
                {
                    ++findex;
                    cardData.IHave = cardDataAList[findex].IHave;
                }
                else
                {
                    CardData newdata = new CardData();
                    cardData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = cardData.IHave;
                    newdata.ID = cardData.ID;
                    newdata.IHave = cardData.IHave;
                    cardDataList1.Add(newdata);
                }
            }
            else
            {
                CardData newdata = new CardData();
                cardData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = cardData.IHave;
                newdata.ID = cardData.ID;
                newdata.IHave = cardData.IHave;
                cardDataList1.Add(newdata);
            }
            // Owned cards count toward both the CardData-only and the combined totals.
            if (cardData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
            {
                ++iCardCount;
                ++iCardAllCount;
            }
            SetCardResBonus(cardData.EfcType1, cardData.SubType1, cardData.EfcValue1, cardData.IHave);
            SetCardResBonus(cardData.EfcType2, cardData.SubType2, cardData.EfcValue2, cardData.IHave);
            SetCardResBonus(cardData.EfcType3, cardData.SubType3, cardData.EfcValue3, cardData.IHave);

            cardDataList.Add(cardData);
        }
        if (false == cardDataList1.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertCardData(cardDataList1);
        }
    }

    /// <summary>
    /// Checks every card not yet owned against up to two conditions and awards those that pass. An
    /// award grants prestige, saves ownership, reports the event and applies the effects. It reads
    /// playData, the summary counts and the skill, shop-upgrade and manage lists, so it must run
    /// after all of them are loaded.
    /// </summary>
    public void CheckAllCard()
    {
        int icnt = cardDataList.Count;
        for (int i = 0; i < icnt; ++i)
        {
            bool bcondA = false;
            bool bcondB = false;
            // The first condition picks a counter by CondType1 and passes when CondValue1 ≤ that
            // counter and the card is not owned. An unlisted type leaves it false, so such a card
            // is never awarded.
            switch (cardDataList[i].CondType1)
            {
                case 0:     //total connect count
                    // The playData counters are cast to int before the comparison.
                    bcondA = (cardDataList[i].CondValue1 <= (int)playData.ConnectCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 1:     //total get new resnount
                    bcondA = (cardDataList[i].CondValue1 <= (int)playData.NewResCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 2:     //total ad count
                    bcondA = (cardDataList[i].CondValue1 <= (int)playData.AdsCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 3:     //total bonus count
                    bcondA = (cardDataList[i].CondValue1 <= (int)playData.BonusCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 4:     //total drink count
                    bcondA = (cardDataList[i].CondValue1 <= (int)playData.DrinkCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 5:     //total prestige item count
                    bcondA = (cardDataList[i].CondValue1 <= iPrestigeCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 6:     //total style item count
                    bcondA = (cardDataList[i].CondValue1 <= iCustomCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 7:     //total tap count
                    // Tap count, MissionCountMax and prestige comparisons are done on big
                    // integers.
                    bcondA = ((BigInteger)cardDataList[i].CondValue1 <= playData.TapCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 8:     //total money income per 10 sec
                    bcondA = ((BigInteger)cardDataList[i].CondValue1 <= playData.MissionCountMax) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 16:    //cooking level
                    bcondA = (cardDataList[i].CondValue1 <= playData.CookLevel) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 17:    //character level
                    bcondA = (cardDataList[i].CondValue1 <= playData.CharLevel) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 20:    //manager level
                    bcondA = (cardDataList[i].CondValue1 <= iManageLevelSum) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 21:    //skilllevelup
                    // Types 21–24 compare skill levels at positions 1, 2, 3 and 0 in that order,
                    // and types 25–28 compare use counts at the same positions. The skill list
                    // needs at least four entries.
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[1].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 22:    //skilllevelup
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[2].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 23:    //skilllevelup
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[3].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 24:    //skilllevelup
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[0].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 25:    //skillcount
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[1].UseCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 26:    //skillcount
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[2].UseCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 27:    //skillcount
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[3].UseCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 28:    //skillcount
                    bcondA = (cardDataList[i].CondValue1 <= skillDataList[0].UseCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 30:    //have prestige
                    bcondA = ((BigInteger)cardDataList[i].CondValue1 <= playData.GamePrestige) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 31:    //have cardcount
                    bcondA = (cardDataList[i].CondValue1 <= iCardCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 32:    //have kitchen count
                    bcondA = (cardDataList[i].CondValue1 <= iKitchenCount) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 33:    //total skill level count
                    bcondA = (cardDataList[i].CondValue1 <= iSkillLvSum) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 34:    //shop lv up
                    // Types 34–37 all compare the first shop-upgrade entry's level.
                    bcondA = (cardDataList[i].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 35:    //shop lv up
                    bcondA = (cardDataList[i].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 36:    //shop lv up
                    bcondA = (cardDataList[i].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 37:    //shop lv up
                    bcondA = (cardDataList[i].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                case 38:    //have drink vending level
                    // Reads manageDataList position 11, so the manage table needs at least 12
                    // rows.
                    bcondA = (cardDataList[i].CondValue1 <= manageDataList[11].Level) && !cardDataList[i].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                    break;
                default:
                    break;
            }
            // The second condition is evaluated only when the first passed. A negative CondType2
            // means there is no second condition and counts as passed.
            if (bcondA && (0 <= cardDataList[i].CondType2))
            {
                switch (cardDataList[i].CondType2)
                {
                    case 0:     //total connect count
                        bcondB = cardDataList[i].CondValue2 <= (int)playData.ConnectCount;
                        break;
                    case 1:     //total get new resnount
                        bcondB = cardDataList[i].CondValue2 <= (int)playData.NewResCount;
                        break;
                    case 2:     //total ad count
                        bcondB = cardDataList[i].CondValue2 <= (int)playData.AdsCount;
                        break;
                    case 3:     //total bonus count
                        bcondB = cardDataList[i].CondValue2 <= (int)playData.BonusCount;
                        break;
                    case 4:     //total drink count
                        bcondB = cardDataList[i].CondValue2 <= (int)playData.DrinkCount;
                        break;
                    case 5:     //total prestige item count
                        bcondB = cardDataList[i].CondValue2 <= iPrestigeCount;
                        break;
                    case 6:     //total style item count
                        bcondB = cardDataList[i].CondValue2 <= iCustomCount;
                        break;
                    case 7:     //total tap count
                        bcondB = (BigInteger)cardDataList[i].CondValue2 <= playData.TapCount;
                        break;
                    case 8:     //total money income per 10 sec
                        bcondB = (BigInteger)cardDataList[i].CondValue2 <= playData.MissionCountMax;
                        break;
                    case 16:    //cooking level
                        bcondB = cardDataList[i].CondValue2 <= playData.CookLevel;
                        break;
                    case 17:    //character level
                        bcondB = cardDataList[i].CondValue2 <= playData.CharLevel;
                        break;
                    case 20:    //manager level
                        bcondB = cardDataList[i].CondValue2 <= iManageLevelSum;
                        break;
                    case 21:    //skilllevelup
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[1].Level;
                        break;
                    case 22:    //skilllevelup
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[2].Level;
                        break;
                    case 23:    //skilllevelup
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[3].Level;
                        break;
                    case 24:    //skilllevelup
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[0].Level;
                        break;
                    case 25:    //skillcount
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[1].UseCount;
                        break;
                    case 26:    //skillcount
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[2].UseCount;
                        break;
                    case 27:    //skillcount
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[3].UseCount;
                        break;
                    case 28:    //skillcount
                        bcondB = cardDataList[i].CondValue2 <= skillDataList[0].UseCount;
                        break;
                    case 30:    //have prestige
                        bcondB = (BigInteger)cardDataList[i].CondValue2 <= playData.GamePrestige;
                        break;
                    case 31:    //have cardcount
                        bcondB = cardDataList[i].CondValue2 <= iCardCount;
                        break;
                    case 32:    //have kitchen count
                        bcondB = cardDataList[i].CondValue2 <= iKitchenCount;
                        break;
                    case 33:    //total skill level count
                        bcondB = cardDataList[i].CondValue2 <= iSkillLvSum;
                        break;
                    case 34:    //shop lv up
                        bcondB = cardDataList[i].CondValue2 <= shopUpgradeDataList[0].Level;
                        break;
                    case 35:    //shop lv up
                        bcondB = cardDataList[i].CondValue2 <= shopUpgradeDataList[0].Level;
                        break;
                    case 36:    //shop lv up
                        bcondB = cardDataList[i].CondValue2 <= shopUpgradeDataList[0].Level;
                        break;
                    case 37:    //shop lv up
                        bcondB = cardDataList[i].CondValue2 <= shopUpgradeDataList[0].Level;
                        break;
                    case 38:    //have drink vending level
                        bcondB = cardDataList[i].CondValue2 <= manageDataList[11].Level;
                        break;
                    default:
                        break;
                }
            }
            else if (0 > cardDataList[i].CondType2)
            {
                // Reached only when CondType2 is negative; a failed first condition still blocks
                // the award below.
                bcondB = true;
            }

            // Both conditions must hold. For example, CondType1 16 with value 10 and CondType2 −1
            // awards the card as soon as the cook level reaches 10.
            if (bcondA && bcondB)
            {
                // Marked owned before the rewards, and the database is updated in the same step.
                cardDataList[i].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
                // Grants the card's own RewPrs, unlike card-food awards, which take a per-step
                // value from Global.CARDF_RewPrs.
                Singleton<GameMoneyMgr>.Instance.AddPrestige(cardDataList[i].RewPrs);
                cmpConnectDBMgr.UpdateCardData(cardDataList[i].ID, (int)TapChefDataFormat.eItemExits.HAVE);
                AnalyticsMgr.EventGetCard(0, cardDataList[i].ID);
                // The first argument is true only while iCardCount is still 0 at this point.
                TrackMgr.Instance.HaveExperience(iCardCount.Equals(0), "GetCard", cardDataList[i].Name);
                SetCardResBonus(cardDataList[i].EfcType1, cardDataList[i].SubType1, cardDataList[i].EfcValue1, cardDataList[i].IHave);
                SetCardResBonus(cardDataList[i].EfcType2, cardDataList[i].SubType2, cardDataList[i].EfcValue2, cardDataList[i].IHave);
                SetCardResBonus(cardDataList[i].EfcType3, cardDataList[i].SubType3, cardDataList[i].EfcValue3, cardDataList[i].IHave);
                // With a CardMgr the award is handed over by list position; without one, the two
                // counters are incremented here.
                if (null != cmpCardMgr)
                {
                    cmpCardMgr.GetCard(i);
                }
                else
                {
                    ++iCardCount;
                    ++iCardAllCount;
                }
            }
        }
    }

    /// <summary>
    /// Checks a single card by its position in cardDataList with the same two-condition rules as
    /// CheckAllCard, and awards it the same way if both pass.
    /// </summary>
    public void CheckCard(int index)
    {
        // Returns quietly before cards are loaded.
        if (null == cardDataList)
        {
            return ;
        }
        // An index past the end returns; a negative index is not checked and throws.
        if (index >= cardDataList.Count)
        {
            return;
        }
        // Owned cards return early, so the not-owned test inside each case below is always true
        // here.
        if (cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            return;
        }

        bool bcondA = false;
        bool bcondB = false;
        // Same condition table as CheckAllCard; any change to one table has to be made in both.
        switch (cardDataList[index].CondType1)
        {
            case 0:     //total connect count
                bcondA = (cardDataList[index].CondValue1 <= (int)playData.ConnectCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 1:     //total get new resnount
                bcondA = (cardDataList[index].CondValue1 <= (int)playData.NewResCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 2:     //total ad count
                bcondA = (cardDataList[index].CondValue1 <= (int)playData.AdsCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 3:     //total bonus count
                bcondA = (cardDataList[index].CondValue1 <= (int)playData.BonusCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 4:     //total drink count
                bcondA = (cardDataList[index].CondValue1 <= (int)playData.DrinkCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 5:     //total prestige item count
                bcondA = (cardDataList[index].CondValue1 <= iPrestigeCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 6:     //total style item count
                bcondA = (cardDataList[index].CondValue1 <= iCustomCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 7:     //total tap count
                bcondA = ((BigInteger)cardDataList[index].CondValue1 <= playData.TapCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 8:     //total money income per 10 sec
                bcondA = ((BigInteger)cardDataList[index].CondValue1 <= playData.MissionCountMax) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 16:    //cooking level
                bcondA = (cardDataList[index].CondValue1 <= playData.CookLevel) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 17:    //character level
                bcondA = (cardDataList[index].CondValue1 <= playData.CharLevel) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 20:    //manager level
                bcondA = (cardDataList[index].CondValue1 <= iManageLevelSum) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 21:    //skilllevelup
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[1].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 22:    //skilllevelup
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[2].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 23:    //skilllevelup
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[3].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 24:    //skilllevelup
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[0].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 25:    //skillcount
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[1].UseCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 26:    //skillcount
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[2].UseCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 27:    //skillcount
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[3].UseCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 28:    //skillcount
                bcondA = (cardDataList[index].CondValue1 <= skillDataList[0].UseCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 30:    //have prestige
                bcondA = ((BigInteger)cardDataList[index].CondValue1 <= playData.GamePrestige) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 31:    //have cardcount
                bcondA = (cardDataList[index].CondValue1 <= iCardCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 32:    //have kitchen count
                bcondA = (cardDataList[index].CondValue1 <= iKitchenCount) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 33:    //total skill level count
                bcondA = (cardDataList[index].CondValue1 <= iSkillLvSum) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 34:    //shop lv up
                bcondA = (cardDataList[index].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 35:    //shop lv up
                bcondA = (cardDataList[index].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 36:    //shop lv up
                bcondA = (cardDataList[index].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 37:    //shop lv up
                bcondA = (cardDataList[index].CondValue1 <= shopUpgradeDataList[0].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            case 38:    //have drink vending level
                bcondA = (cardDataList[index].CondValue1 <= manageDataList[11].Level) && !cardDataList[index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE);
                break;
            default:
                break;
        }
        // A negative CondType2 means no second condition; otherwise it is evaluated only after the
        // first passed.
        if (bcondA && (0 <= cardDataList[index].CondType2))
        {
            switch (cardDataList[index].CondType2)
            {
                case 0:     //total connect count
                    bcondB = cardDataList[index].CondValue2 <= (int)playData.ConnectCount;
                    break;
                case 1:     //total get new resnount
                    bcondB = cardDataList[index].CondValue2 <= (int)playData.NewResCount;
                    break;
                case 2:     //total ad count
                    bcondB = cardDataList[index].CondValue2 <= (int)playData.AdsCount;
                    break;
                case 3:     //total bonus count
                    bcondB = cardDataList[index].CondValue2 <= (int)playData.BonusCount;
                    break;
                case 4:     //total drink count
                    bcondB = cardDataList[index].CondValue2 <= (int)playData.DrinkCount;
                    break;
                case 5:     //total prestige item count
                    bcondB = cardDataList[index].CondValue2 <= iPrestigeCount;
                    break;
                case 6:     //total style item count
                    bcondB = cardDataList[index].CondValue2 <= iCustomCount;
                    break;
                case 7:     //total tap count
                    bcondB = (BigInteger)cardDataList[index].CondValue2 <= playData.TapCount;
                    break;
                case 8:     //total money income per 10 sec
                    bcondB = (BigInteger)cardDataList[index].CondValue2 <= playData.MissionCountMax;
                    break;
                case 16:    //cooking level
                    bcondB = cardDataList[index].CondValue2 <= playData.CookLevel;
                    break;
                case 17:    //character level
                    bcondB = cardDataList[index].CondValue2 <= playData.CharLevel;
                    break;
                case 20:    //manager level
                    bcondB = cardDataList[index].CondValue2 <= iManageLevelSum;
                    break;
                case 21:    //skilllevelup
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[1].Level;
                    break;
                case 22:    //skilllevelup
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[2].Level;
                    break;
                case 23:    //skilllevelup
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[3].Level;
                    break;
                case 24:    //skilllevelup
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[0].Level;
                    break;
                case 25:    //skillcount
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[1].UseCount;
                    break;
                case 26:    //skillcount
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[2].UseCount;
                    break;
                case 27:    //skillcount
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[3].UseCount;
                    break;
                case 28:    //skillcount
                    bcondB = cardDataList[index].CondValue2 <= skillDataList[0].UseCount;
                    break;
                case 30:    //have prestige
                    bcondB = (BigInteger)cardDataList[index].CondValue2 <= playData.GamePrestige;
                    break;
                case 31:    //have cardcount
                    bcondB = cardDataList[index].CondValue2 <= iCardCount;
                    break;
                case 32:    //have kitchen count
                    bcondB = cardDataList[index].CondValue2 <= iKitchenCount;
                    break;
                case 33:    //total skill level count
                    bcondB = cardDataList[index].CondValue2 <= iSkillLvSum;
                    break;
                case 34:    //shop lv up
                    bcondB = cardDataList[index].CondValue2 <= shopUpgradeDataList[0].Level;
                    break;
                case 35:    //shop lv up
                    bcondB = cardDataList[index].CondValue2 <= shopUpgradeDataList[0].Level;
                    break;
                case 36:    //shop lv up
                    bcondB = cardDataList[index].CondValue2 <= shopUpgradeDataList[0].Level;
                    break;
                case 37:    //shop lv up
                    bcondB = cardDataList[index].CondValue2 <= shopUpgradeDataList[0].Level;
                    break;
                case 38:    //have drink vending level
                    bcondB = cardDataList[index].CondValue2 <= manageDataList[11].Level;
                    break;
                default:
                    break;
            }
        }
        else if (0 > cardDataList[index].CondType2)
        {
            // The card still needs bcondA for the award below.
            bcondB = true;
        }

        // Same award steps and order as in CheckAllCard.
        if (bcondA && bcondB)
        {
            cardDataList[index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
            Singleton<GameMoneyMgr>.Instance.AddPrestige(cardDataList[index].RewPrs);
            cmpConnectDBMgr.UpdateCardData(cardDataList[index].ID, (int)TapChefDataFormat.eItemExits.HAVE);
            AnalyticsMgr.EventGetCard(0, cardDataList[index].ID);
            TrackMgr.Instance.HaveExperience(iCardCount.Equals(0), "GetCard", cardDataList[index].Name);
            SetCardResBonus(cardDataList[index].EfcType1, cardDataList[index].SubType1, cardDataList[index].EfcValue1, cardDataList[index].IHave);
            SetCardResBonus(cardDataList[index].EfcType2, cardDataList[index].SubType2, cardDataList[index].EfcValue2, cardDataList[index].IHave);
            SetCardResBonus(cardDataList[index].EfcType3, cardDataList[index].SubType3, cardDataList[index].EfcValue3, cardDataList[index].IHave);
            if (null != cmpCardMgr)
            {
                cmpCardMgr.GetCard(index);
            }
            else
            {
                ++iCardCount;
                ++iCardAllCount;
            }
        }
    }

    /// <summary>
    /// Loads the card-food table grouped by Step, counts owned entries per step, and applies their
    /// effects. CheckAllFoodStep and CheckCardFood read entry [step][i] as the card for food i, so
    /// within each step the XML rows must follow FoodData order.
    /// </summary>
    public void LoadCardFoodData()
    {
        if (null != cardFoodDataWList)
        {
            for (int i = 0; i < cardFoodDataWList.Count; ++i)
            {
                if (null != cardFoodDataWList[i])
                {
                    cardFoodDataWList[i].Clear();
                    cardFoodDataWList[i] = null;
                }
            }
            cardFoodDataWList.Clear();
            cardFoodDataWList = null;
        }
        cardFoodDataWList = new List<List<TapChefDataFormat.sCardFoodData>>();

        // Same ordered cursor merge; new rows take IHave from the XML.
        List<CardFoodData> cardFoodDataAList = cmpConnectDBMgr.GetCardFoodData();
        List<CardFoodData> cardFoodDataList = new List<CardFoodData>();

        // Rebuilt on every load.
        iCardFoodCountList = new List<int>();

        TextAsset textAsset = Resources.Load<TextAsset>(PATH_XML + "CardFoodData");
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList layerNodeList = xmlDoc.SelectNodes("ROOT/DATA");
        // Adds the card-food row count to the card total started by LoadCardData.
        iAllCard += layerNodeList.Count;
        int beftype = -1;
        int findex = -1;
        // Steps are padded like kitchen types, so every step up to the highest gets a list and a
        // count slot.
        for (int i = 0; i < layerNodeList.Count; ++i)
        {
            TapChefDataFormat.sCardFoodData cardFoodData = new TapChefDataFormat.sCardFoodData();

            cardFoodData.ID = int.Parse(layerNodeList[i].SelectSingleNode("ID").InnerText);
            cardFoodData.Path = layerNodeList[i].SelectSingleNode("Path").InnerText;
            cardFoodData.Name = layerNodeList[i].SelectSingleNode("Name").InnerText;
            cardFoodData.Desc = layerNodeList[i].SelectSingleNode("Desc").InnerText;
            cardFoodData.BGColor = int.Parse(layerNodeList[i].SelectSingleNode("BGColor").InnerText);
            cardFoodData.Step = int.Parse(layerNodeList[i].SelectSingleNode("Step").InnerText);
            cardFoodData.Num = int.Parse(layerNodeList[i].SelectSingleNode("Num").InnerText);
            cardFoodData.EfcType1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType1").InnerText);
            cardFoodData.SubType1 = int.Parse(layerNodeList[i].SelectSingleNode("SubType1").InnerText);
            cardFoodData.EfcValue1 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue1").InnerText);
            cardFoodData.EfcType2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType2").InnerText);
            cardFoodData.SubType2 = int.Parse(layerNodeList[i].SelectSingleNode("SubType2").InnerText);
            cardFoodData.EfcValue2 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue2").InnerText);
            cardFoodData.EfcType3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcType3").InnerText);
            cardFoodData.SubType3 = int.Parse(layerNodeList[i].SelectSingleNode("SubType3").InnerText);
            cardFoodData.EfcValue3 = int.Parse(layerNodeList[i].SelectSingleNode("EfcValue3").InnerText);
            cardFoodData.CondValue = int.Parse(layerNodeList[i].SelectSingleNode("CondValue").InnerText);
            cardFoodData.CondType2 = int.Parse(layerNodeList[i].SelectSingleNode("CondType2").InnerText);
            cardFoodData.CondValue2 = int.Parse(layerNodeList[i].SelectSingleNode("CondValue2").InnerText);

            // Only IHave comes from the database; CondValue and the effects always come from XML.
            if (findex < cardFoodDataAList.Count - 1)
            {
                if (cardFoodDataAList[findex + 1].ID.Equals(cardFoodData.ID))
                {
                    ++findex;
                    cardFoodData.IHave = cardFoodDataAList[findex].IHave;
                }
                else
                {
                    CardFoodData newdata = new CardFoodData();
                    cardFoodData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                    newdata.IHave = cardFoodData.IHave;
                    newdata.ID = cardFoodData.ID;
                    newdata.IHave = cardFoodData.IHave;
                    cardFoodDataList.Add(newdata);
                }
            }
            else
            {
                CardFoodData newdata = new CardFoodData();
                cardFoodData.IHave = int.Parse(layerNodeList[i].SelectSingleNode("IHave").InnerText);
                newdata.IHave = cardFoodData.IHave;
                newdata.ID = cardFoodData.ID;
                newdata.IHave = cardFoodData.IHave;
                cardFoodDataList.Add(newdata);
            }

            // A lower Step after a higher one appends to that step's existing list without adding
            // slots.
            if (false == beftype.Equals(cardFoodData.Step))
            {
                for (int j = beftype; j <= cardFoodData.Step; ++j)
                {
                    if (j >= cardFoodDataWList.Count)
                    {
                        cardFoodDataWList.Add(new List<TapChefDataFormat.sCardFoodData>());
                        iCardFoodCountList.Add(0);
                    }
                }
                beftype = cardFoodData.Step;
            }
            SetCardResBonus(cardFoodData.EfcType1, cardFoodData.SubType1, cardFoodData.EfcValue1, cardFoodData.IHave);
            SetCardResBonus(cardFoodData.EfcType2, cardFoodData.SubType2, cardFoodData.EfcValue2, cardFoodData.IHave);
            SetCardResBonus(cardFoodData.EfcType3, cardFoodData.SubType3, cardFoodData.EfcValue3, cardFoodData.IHave);
            // Position within the step list is what food code uses as the food index.
            cardFoodDataWList[beftype].Add(cardFoodData);

            // Owned entries count per step and toward the combined card total.
            if (cardFoodData.IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
            {
                ++iCardFoodCountList[beftype];
                ++iCardAllCount;
            }
        }
        // Inserts only the rows that were missing from the database.
        if (false == cardFoodDataList.Count.Equals(0))
        {
            cmpConnectDBMgr.InsertCardFoodData(cardFoodDataList);
        }
    }

    /// <summary>
    /// Sets each food's CurStep to the first step whose count is still below that step's card
    /// CondValue, or to the last step when all are reached. For example, counts [10,5,0,0,0] with
    /// every CondValue 10 give CurStep 1.
    /// </summary>
    public void CheckAllFoodStep()
    {
        // Needs cardFoodDataWList to have a list for each of the five steps, each with an entry
        // for every food index.
        int icnt = foodDataList.Count;
        for (int i = 0; i < icnt; ++i)
        {
            // Default when no step is below its threshold: the last step, 4.
            foodDataList[i].CurStep = foodDataList[i].arCntStep.Length - 1;
            for (int j = 0; j < foodDataList[i].arCntStep.Length; ++j)
            {
                // The first step still below its threshold wins, and the break stops the scan
                // there.
                if (foodDataList[i].arCntStep[j] < cardFoodDataWList[j][i].CondValue)
                {
                    foodDataList[i].CurStep = j;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Awards every unowned card-food entry whose food has reached the step threshold. This uses
    /// the step as the outer index and the list position as the food index, so foodDataList must be
    /// at least as long as every step list.
    /// </summary>
    public void CheckAllCardFood()
    {
        // Loops over whatever steps were loaded; each step compares its own counter, arCntStep[i].
        int iv = cardFoodDataWList.Count;
        for (int i = 0; i < iv; ++i)
        {
            int isub = cardFoodDataWList[i].Count;
            for (int j = 0; j < isub; ++j)
            {
                // A count of 12 against CondValue 10 passes; owned entries are skipped, so each
                // card is awarded once.
                if ((cardFoodDataWList[i][j].CondValue <= foodDataList[j].arCntStep[i]) && !cardFoodDataWList[i][j].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
                {
                    cardFoodDataWList[i][j].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
                    // The prestige reward depends only on the step, taken from
                    // Global.CARDF_RewPrs, not on the individual card.
                    Singleton<GameMoneyMgr>.Instance.AddPrestige(Global.CARDF_RewPrs[i]);
                    cmpConnectDBMgr.UpdateCardFoodData(cardFoodDataWList[i][j].ID, (int)TapChefDataFormat.eItemExits.HAVE);
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType1, cardFoodDataWList[i][j].SubType1, cardFoodDataWList[i][j].EfcValue1, cardFoodDataWList[i][j].IHave, i);
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType2, cardFoodDataWList[i][j].SubType2, cardFoodDataWList[i][j].EfcValue2, cardFoodDataWList[i][j].IHave, i);
                    SetCardResBonus(cardFoodDataWList[i][j].EfcType3, cardFoodDataWList[i][j].SubType3, cardFoodDataWList[i][j].EfcValue3, cardFoodDataWList[i][j].IHave, i);
                    // With a CardMgr the award is handed over by step and food index; without one,
                    // the per-step count and the combined total are incremented here.
                    if (null != cmpCardMgr)
                    {
                        cmpCardMgr.GetCardFood(i, j);
                    }
                    else
                    {
                        ++iCardFoodCountList[i];
                        ++iCardAllCount;
                    }
                }
            }
        }
    }

    // progress
    public void CheckCardFood(int istep, int index)
    {
        // Checks the single card-food entry for food index at step istep and awards it when the
        // step count reaches its CondValue. IncreaseFoodStepCount and UpdateFoodStepCount call it
        // after storing a new count.
        if (null == cardFoodDataWList[istep])
        {
            return;
        }
        if (index >= cardFoodDataWList[istep].Count)
        {
            return;
        }
        // Owned entries return early, so prestige is never granted twice for the same entry.
        if (cardFoodDataWList[istep][index].IHave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            return;
        }

        bool bcond = false;
        // Compares the food's counter at the same step. For example, CondValue 10 and a count of
        // 10 award the entry.
        if (cardFoodDataWList[istep][index].CondValue <= foodDataList[index].arCntStep[istep])
        {
            cardFoodDataWList[istep][index].IHave = (int)TapChefDataFormat.eItemExits.HAVE;
            // Same per-step prestige reward as in CheckAllCardFood.
            Singleton<GameMoneyMgr>.Instance.AddPrestige(Global.CARDF_RewPrs[istep]);
            cmpConnectDBMgr.UpdateCardFoodData(cardFoodDataWList[istep][index].ID, (int)TapChefDataFormat.eItemExits.HAVE);
            bcond = true;
        }

        // The effects and the card handoff run only when the threshold was reached above.
        if (bcond)
        {
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType1, cardFoodDataWList[istep][index].SubType1, cardFoodDataWList[istep][index].EfcValue1, cardFoodDataWList[istep][index].IHave, istep);
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType2, cardFoodDataWList[istep][index].SubType2, cardFoodDataWList[istep][index].EfcValue2, cardFoodDataWList[istep][index].IHave, istep);
            SetCardResBonus(cardFoodDataWList[istep][index].EfcType3, cardFoodDataWList[istep][index].SubType3, cardFoodDataWList[istep][index].EfcValue3, cardFoodDataWList[istep][index].IHave, istep);
            if (null != cmpCardMgr)
            {
                cmpCardMgr.GetCardFood(istep, index);
            }
            else
            {
                ++iCardFoodCountList[istep];
                ++iCardAllCount;
            }
        }
    }

    /// <summary>
    /// Applies one owned card, card-food or resource effect slot to a manager chosen by effect type
    /// and subtype. Additive inserts get value / 1000, multiplier-style inserts get value / 10, and
    /// a few receive the raw value; for example, 150 becomes 0.15, 15 or 150. Unrouted pairs do
    /// nothing.
    /// </summary>
    protected void SetCardResBonus(int iefctype, int isubtype, int ivalue, int ihave, int istep = 0)
    {
        // Negative types mark an empty slot, and unowned or non-positive values are skipped, so
        // callers can pass every slot of every row.
        if (iefctype < 0 || ivalue <= 0 || !ihave.Equals((int)TapChefDataFormat.eItemExits.HAVE))
        {
            return;
        }
        // Both scales are computed up front; each case picks the one its manager call takes.
        float ffloat = 0f;
        float ffloat1 = 0f;
        if (ivalue > 0)
        {
            ffloat = ivalue / 1000f;
            ffloat1 = ivalue / 10f;
        }

        // Types 16, 17, 20 and 21 pass the subtype through as an argument instead of switching on
        // it.
        switch (iefctype)
        {
            case 0:
                switch (isubtype)
                {
                    case 0:
                        Singleton<CAbilMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 1:
                        Singleton<CAbilMgr>.Instance.InsertCardMul(ffloat1);
                        break;
                    case 2:
                        Singleton<CRewardMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    // Subtypes 3 and 6 of type 0 are accepted but alter nothing.
                    case 3:
                        break;
                    case 4:
                        Singleton<CHpMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 5:
                        Singleton<CCRateMgr>.Instance.InsertCardAdd(ivalue);
                        break;
                    case 6:
                        break;
                    case 7:
                        Singleton<TPriceMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                }
                break;
            case 1:
                switch (isubtype)
                {
                    case 0:
                        Singleton<MPriceMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 1:
                        Singleton<MTimeMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 2:
                        Singleton<MMoneyMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 3:
                        Singleton<MMoneyMgr>.Instance.InsertCardMultiple(ffloat1);
                        break;
                }
                break;
            // The subtype goes to the manager together with the /10 value, for example 150 becomes
            // 15.
            case 16:
                Singleton<MMoneyMgr>.Instance.InsertCardItemMul(ffloat1, isubtype);
                break;
            case 17:
                Singleton<MTimeMgr>.Instance.InsertCardItemAdd(ffloat, isubtype);
                break;
            case 4:
                switch (isubtype)
                {
                    case 0:
                        Singleton<PPriceMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 1:
                        Singleton<PGetMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                }
                break;
            case 7:
                switch (isubtype)
                {
                    case 0:
                        Singleton<SPriceMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 1:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(ffloat, 0);
                        break;
                    case 2:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(ffloat, 1);
                        break;
                    case 3:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(ffloat, 2);
                        break;
                    case 4:
                        Singleton<SRTimeMgr>.Instance.InsertCardItemAdd(ffloat, 3);
                        break;
                    case 5:
                        // Subtypes 5–7 hand the raw value to SUTimeMgr with slots 1–3, while
                        // subtypes 8 and 10 hand the raw value and 9 and 11 the /1000 value to
                        // SPowerMgr.
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, 1);
                        break;
                    case 6:
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, 2);
                        break;
                    case 7:
                        Singleton<SUTimeMgr>.Instance.InsertCardAdd(ivalue, 3);
                        break;
                    case 8:
                        // Subtypes 8 and 10 send raw values, and subtypes 9 and 11 send values
                        // divided by 1000, to the same manager method.
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ivalue, 0);
                        break;
                    case 9:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ffloat, 1);
                        break;
                    case 10:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ivalue, 2);
                        break;
                    case 11:
                        Singleton<SPowerMgr>.Instance.InsertCardAdd(ffloat, 3);
                        break;
                    case 12:
                        Singleton<SRTimeMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                }
                break;
            case 9:
                switch (isubtype)
                {
                    case 0:
                        Singleton<MSRewardMgr>.Instance.InsertCardAdd(ffloat);
                        break;
                    case 1:
                        Singleton<MSRewardMgr>.Instance.InsertCardMul(ffloat1);
                        break;
                }
                break;
            // Types 20 and 21 pass the subtype as the first argument, before the /1000 value.
            case 20:
                Singleton<CRewardMgr>.Instance.InsertAddCardFood(isubtype, ffloat);
                break;
            case 21:
                Singleton<CHpMgr>.Instance.InsertAddCardFood(isubtype, ffloat);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the previous value when the level did not change; otherwise returns 100 + 100 × next
    /// level × 2.20001, ignoring the previous value. For level 10 that is about 100 + 2200 = 2300.
    /// </summary>
    public BigInteger CalcOrgCAbil(int ibeflv, int inextlv, BigInteger bibefvalue)
    {
        // Equal levels return the input unchanged, so callers can pass the current value without
        // recomputing it.
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        // Built from a string so the arithmetic stays in big integers; like the XML prices, the
        // factor carries a small extra fraction.
        BigInteger bi100 = new BigInteger("100");

        return bi100 + (BigInteger.MultiplyFloat(bi100 * inextlv, 2.20001f));
    }

    /// <summary>
    /// Returns the previous price plus 1500 × next level × 2.50001, so each level-up adds more than
    /// the last. For level 10 it adds about 37500.
    /// </summary>
    public BigInteger CalcOrgCPrice(int ibeflv, int inextlv, BigInteger bibefvalue)
    {
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        // Uses only the target level, not the level difference, so a jump of several levels adds
        // only the target level's step.
        BigInteger mulnext = new BigInteger("1500") * inextlv;

        return bibefvalue + BigInteger.MultiplyFloat( mulnext, 2.50001f);
    }

    /// <summary>
    /// Returns playData.BefCookHP + 1000 × next level × 0.75001, multiplied by 1.30001 when the
    /// level is a multiple of 100. For level 100 that is (BefCookHP + about 75001) × 1.3. The
    /// previous value is used only when the level is unchanged.
    /// </summary>
    public BigInteger CalcOrgCHp(int ibeflv, int inextlv, BigInteger bibefvalue)
    {
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        // Depends on the shared static playData, which must already be loaded.
        BigInteger mulnext = new BigInteger("1000") * inextlv;
        BigInteger bibpnow = playData.BefCookHP + BigInteger.MultiplyFloat(mulnext, 0.75001f);
        // Levels 100, 200 and so on get the extra 1.3 factor, applied to the whole sum including
        // BefCookHP.
        if (0 == inextlv % 100)
        {
            bibpnow = BigInteger.MultiplyFloat( bibpnow, 1.30001f );
        }

        return bibpnow;
    }

    /// <summary>
    /// Returns the previous reward plus 1500 × next level × 0.20001; for level 10 it adds about
    /// 3000.
    /// </summary>
    public BigInteger CalcOrgCRew(int ibeflv, int inextlv, BigInteger bibefvalue)
    {
        if (ibeflv == inextlv)
        {
            return bibefvalue;
        }

        // As in CalcOrgCPrice, the increment depends only on the target level.
        BigInteger mulnext = new BigInteger("1500") * inextlv;

        return bibefvalue + BigInteger.MultiplyFloat(mulnext, 0.20001f);
    }
}
