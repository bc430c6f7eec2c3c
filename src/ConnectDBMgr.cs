/*
 * Manages the game's local SQLite save through SimpleSQL and keeps it in step with the app's
 * lifecycle. Awake points the manager at the bundled database asset, passes scene components into
 * the singletons that need them, and starts two endless timers. Start and each resume apply the
 * time spent away to every timed system, then run the daily connect check, which advances
 * attendance and daily counters once per calendar day. Each pause writes the state back, and the
 * bCalc flag makes sure offline time is applied once for each pause/resume cycle. The rest of the
 * class is per-table read, insert and update helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleSQL;

/*
 * 게임에 접속했을 때 데이터 갱신 이루어짐
 * 현재 자기 전에 단 한번만 켜놓는 경우 다음을 만족하지 않음
 * 1. 다음 날 출석정보 지급되는 지 확인
 * 2. 운영자와 연결이 되는 지 확인
 * 3. 운영자가 적어둔 시간 -> 진짜 시간으로 변경되는지 확인
 * 그래서 N 계열 추가. 운영자에게 시간을 불러오면 N 계열 작업
*/
public class ConnectDBMgr : MonoBehaviour {
    /// <summary>
    /// Name of the Resources asset handed to SimpleSQL as its database file; Resources.Load returns
    /// null if no TextAsset with this name is found in a Resources folder.
    /// </summary>
    protected const string NAME_DATABASE_RES = "CookingDatabase";

    /// <summary>
    /// Set when CalcApplicationTime applies elapsed time and cleared only by ProcessAtQuit. Without
    /// it, Start followed by a resume with no pause in between would subtract the same offline time
    /// twice.
    /// </summary>
    protected bool bCalc;

    /// <summary>
    /// True while CheckNTime is polling for network time, so CalcApplicationTime starts at most one
    /// such poller.
    /// </summary>
    protected bool bCheckTime;

    /// <summary>
    /// Every query, insert and table operation in this class goes through this manager. Its
    /// databaseFile is set at the top of Awake.
    /// </summary>
    public SimpleSQLManager dbMgr = null;

    /// <summary>
    /// These scene components are dereferenced without null checks on the paths that use them, so a
    /// reference left unassigned throws as soon as that path runs, for example during time
    /// recalculation or saving.
    /// </summary>
    public AdsMgr cmpAdsMgr = null;
    public AttendMgr cmpAttendMgr = null;
    public CookMgr cmpCookMgr = null;
    public CharMgr cmpCharMgr = null;
    public ManageMgr cmpManageMgr = null;
    public ShopMgr cmpShopMgr = null;
    public PrestigeMgr cmpPrestigeMgr = null;
    public CustomMgr cmpCustomMgr = null;
    public UseTimeMgr cmpUTMgr = null;
    public CharacterFSM cmpCharacterFSM = null;
    public SkillMgr cmpSkillMgr = null;
    public DrinkMgr cmpDrinkMgr = null;
    public MissionMgr cmpMissionMgr = null;
    public NotiRewMgr cmpNotiRewMgr = null;
    public CardMgr cmpCardMgr = null;

    /// <summary>
    /// Ticked once a second by CheckTimeContinuous.
    /// </summary>
    public GetTouch cmpGetTouch = null;
    /// <summary>
    /// Receives the int-clamped elapsed time in CalcApplicationTime.
    /// </summary>
    public ATapMgr cmpATapMgr = null;

    /// <summary>
    /// Awake runs once, so the two coroutines started at its end are never duplicated by later
    /// pause/resume cycles.
    /// </summary>
    protected virtual void Awake() {
        // Assigned first so the database asset is in place before SetDBMgr receives this manager
        // and before any later query.
        dbMgr.databaseFile = Resources.Load<TextAsset>(NAME_DATABASE_RES);

        // The data singleton gets this manager and the card manager. The lines below hand scene
        // components to the other singletons, which use them later for rewards, prices, timers and
        // mission progress.
        Singleton<TCDataMgr>.Instance.SetDBMgr(this, cmpCardMgr);
        Singleton<CHpMgr>.Instance.cmpCookMgr = cmpCookMgr;
        Singleton<CRewardMgr>.Instance.cmpCookMgr = cmpCookMgr;
        Singleton<CRewardMgr>.Instance.cmpMissionMgr = cmpMissionMgr;
        Singleton<CAbilMgr>.Instance.cmpCharMgr = cmpCharMgr;
        Singleton<TPriceMgr>.Instance.cmpCharMgr = cmpCharMgr;
        Singleton<MMoneyMgr>.Instance.cmpManageMgr = cmpManageMgr;
        Singleton<MPriceMgr>.Instance.cmpManageMgr = cmpManageMgr;
        Singleton<MTimeMgr>.Instance.cmpManageMgr = cmpManageMgr;
        Singleton<SPowerMgr>.Instance.cmpSkillMgr = cmpSkillMgr;
        Singleton<SPriceMgr>.Instance.cmpSkillMgr = cmpSkillMgr;
        Singleton<SUTimeMgr>.Instance.cmpSkillMgr = cmpSkillMgr;
        Singleton<SRTimeMgr>.Instance.cmpSkillMgr = cmpSkillMgr;
        Singleton<PPriceMgr>.Instance.cmpPrestigeMgr = cmpPrestigeMgr;
        Singleton<MSRewardMgr>.Instance.cmpMissionMgr = cmpMissionMgr;

        // Mission BuffMgr에 사용(진행도 계산)
        Singleton<CAbilMgr>.Instance.cmpCharacterFSM = cmpCharacterFSM;

        Singleton<CCRateMgr>.Instance.cmpCharacterFSM = cmpCharacterFSM;
        Singleton<GTapMgr>.Instance.cmpCharacterFSM = cmpCharacterFSM;
        Singleton<TGoldMgr>.Instance.cmpCookMgr = cmpCookMgr;
        Singleton<TGoldMgr>.Instance.cmpSkillMgr = cmpSkillMgr;
        Singleton<TGoldMgr>.Instance.cmpShopMgr = cmpShopMgr;
        Singleton<TGoldMgr>.Instance.cmpMissionMgr = cmpMissionMgr;
        Singleton<TGoldMgr>.Instance.cmpManageMgr = cmpManageMgr;

        // Reads CharLevel from the static play data at this point in Awake, after SetDBMgr, so
        // that data must already be readable here.
        Singleton<CAbilMgr>.Instance.SetPasvLv100Unit(TCDataMgr.playData.CharLevel);

        // Both loops are endless: a one-second tick and a five-minute connect refresh.
        StartCoroutine(CheckTimeContinuous());
        StartCoroutine(CheckConnectContinuous());
    }

    // Use this for initialization
    protected virtual void Start() {
        // On launch, applies the offline time, then checks notification rewards. A resume repeats
        // the same pair through OnApplicationPause.
        CalcApplicationTime();
        cmpNotiRewMgr.CheckNotiRew();
    }

    /// <summary>
    /// Pausing saves through ProcessAtQuit, which also clears bCalc. Resuming therefore
    /// recalculates elapsed time and rechecks notification rewards.
    /// </summary>
    protected virtual void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            ProcessAtQuit();
        } else {
            CalcApplicationTime();
            cmpNotiRewMgr.CheckNotiRew();
        }
    }

    /// <summary>
    /// Only the last-real-time stamp is written here. Play data, left times and the other tables
    /// are saved only through ProcessAtQuit.
    /// </summary>
    protected virtual void OnDisable() {
        // Quit의 경우 Pause로 가지 않고 끄기에, 안전장치
        TimeUtils.SetRealTimeLast();
    }

    /// <summary>
    /// Save sequence run on pause. It pushes notification rewards, lets the manage component
    /// finish, writes component timers, stamps the times and writes the play and customize rows,
    /// saves the boss time, and finally writes the current mission.
    /// </summary>
    public void ProcessAtQuit() {
        // Cleared before anything else so the next CalcApplicationTime, normally from the resume,
        // is allowed to run again.
        bCalc = false;

        cmpNotiRewMgr.SendNotiRew();
        cmpManageMgr.ProcessAtQuit();
        UpdateCmpInfo();
        UpdateDataAndTime();
        cmpCookMgr.SaveBossTime();
        
        // Goes through UpdateCurMissionData, which has no WHERE clause, so every CurMissionData
        // row receives these values.
        UpdateCurMissionData(Singleton<TCDataMgr>.Instance.curMissionData);
    }

    /// <summary>
    /// Virtual so a subclass can save extra component state. This version writes the boost
    /// left-time rows held by UseTimeMgr, skill use info, and shop and drink buy times.
    /// </summary>
    public virtual void UpdateCmpInfo() {
        UpdateLeftTimeData(cmpUTMgr.boostLeftTimeList);
        cmpSkillMgr.SaveSkillUseInfo();
        cmpShopMgr.SaveBuyTime();
        cmpDrinkMgr.SaveBuyTime();
    }

    /// <summary>
    /// Sets the last real time, then LatestConnect, then writes the play and customize rows.
    /// LatestConnectN is not touched, so the next day check still compares against the last connect
    /// that went through CheckLatestConnect.
    /// </summary>
    public void UpdateDataAndTime() {
        TimeUtils.SetRealTimeLast();
        TCDataMgr.playData.LatestConnect = TimeUtils.NowInstant();

        UpdatePlayData(TCDataMgr.playData);
        UpdateCustomizeData(TCDataMgr.customizeData);
    }

    /// <summary>
    /// Applies the time spent away, in seconds as returned by TimeUtils, to every timed system,
    /// then runs the connect check. Only the first call after a reset of bCalc does anything.
    /// </summary>
    public virtual void CalcApplicationTime() {
        if (bCalc) return;
        bCalc = true;

        // Fixes the "now" that the elapsed-time getters below measure against.
        TimeUtils.SetDTNowInstant();

        long lldecreaseT = 0;
        long lldecreaseN = 0;
        // While B_MainTime is true, two separate re-access durations are used: T and N. Once it is
        // false (it is set false near the end of this method), the real time stamp serves as both.
        if (MainMgr.B_MainTime) {
            lldecreaseT = TimeUtils.GetReAccessTime();
            lldecreaseN = TimeUtils.GetReAccessTimeN();
        } else {
            lldecreaseT = TimeUtils.GetRealTimeStamp();
            lldecreaseN = lldecreaseT;
        }

        // These four components take the N value as a full long.
        cmpSkillMgr.DecreaseTime(lldecreaseN);
        cmpManageMgr.DecreaseTime(lldecreaseN);
        cmpShopMgr.DecreaseTime(lldecreaseN);
        cmpDrinkMgr.DecreaseTime(lldecreaseN);

        // Values from int.MaxValue upward become int.MaxValue. For example, 3,000,000,000 becomes
        // 2,147,483,647, while 3,600 passes through unchanged.
        int idecreaseT = int.MaxValue;
        if (lldecreaseT < int.MaxValue) {
            idecreaseT = (int)(lldecreaseT);
        }

        Singleton<CAbilMgr>.Instance.DecreaseTime(idecreaseT);
        Singleton<GTapMgr>.Instance.DecreaseTime(idecreaseT);
        Singleton<CCRateMgr>.Instance.DecreaseTime(idecreaseT);
        cmpATapMgr.DecreaseTime(idecreaseT);
        cmpUTMgr.DecreaseTime(idecreaseT);

        // With bconnect true, the full connect and attendance check runs, not just the timestamp
        // refresh.
        CheckLatestConnect(true);

        // 초기접속했을 때만 강제 1회 갱신, 네트워크시간이 갱신된 이후부터는 자동으로 처리될 것임
        MainMgr.B_MainTime = false;

        // Starts a poller only if none is running and network time is not yet available.
        if (!(bCheckTime || TimeUtils.IsNetworkTime())) {
            StartCoroutine(CheckNTime());
        }
    }

    // 중간에 네트워크가 끊길 경우를 위해서 체크
    protected IEnumerator CheckNTime() {
        // Holds the flag for the whole wait. If network time never arrives, the loop never ends
        // and no second poller is started.
        bCheckTime = true;

        // Refreshes TimeUtils' current time every 30 seconds until IsNetworkTime reports true.
        while (!(TimeUtils.IsNetworkTime())) {
            TimeUtils.SetDTNow();
            yield return new WaitForSeconds(30.0f);
        }

        // NTime 딜레이로 인해서 첫접속 여부 체크 이상생김
        if (!cmpAttendMgr.GetFirstAttend()) {
            // CheckLatestConnect returns early while network time is missing and play data already
            // exists. Once network time is known, this call runs that deferred check, unless the
            // attend manager already reports a first attendance.
            CheckLatestConnect(true);
        }

        bCheckTime = false;
    }

    /// <summary>
    /// Runs once per second for the object's lifetime: it counts play time, feeds one auto tap, and
    /// lets skill buttons re-initialise.
    /// </summary>
    protected virtual IEnumerator CheckTimeContinuous() {
        while (true) {
            yield return new WaitForSeconds(1.0f);

            // PlayTime is read as a big integer in GetPlayData and saved as a decimal string, so
            // this per-second count is not limited by a fixed-width type.
            ++TCDataMgr.playData.PlayTime;

            // 오토탭 체크
            cmpGetTouch.ProcessAutoTap(1);

            // 스킬 초기화여부 체크
            cmpSkillMgr.ReInitIButtons();
        }
    }

    /// <summary>
    /// Every five minutes, calls CheckLatestConnect with bconnect false. That only refreshes
    /// LatestConnect in memory; nothing reaches the database until a later UpdatePlayData.
    /// </summary>
    protected virtual IEnumerator CheckConnectContinuous() {
        while (true) {
            yield return new WaitForSeconds(300.0f);
            CheckLatestConnect();
        }
    }

    /// <summary>
    /// Stamps the connect time and, when bconnect is true, decides whether today is a new day for
    /// attendance, counters and daily resets, then saves play data. bFirstConnect is set when the
    /// connect is later than LatestConnectN and falls on a later day of the year or a later year.
    /// For example, a last connect on day 365 and a current one on day 1 of the next year gives
    /// true through the Year test.
    /// </summary>
    public virtual void CheckLatestConnect(bool bconnect = false) {
        // LatestConnect는 MinValue가 아님
        DateTime dtConnect = TimeUtils.NowInstant();

        // Updated on every call, including the periodic ones with bconnect false.
        TCDataMgr.playData.LatestConnect = dtConnect;

        if (!bconnect) return; // 다중접속 방지

        // A MinValue LatestConnectN exists only in data from NewPlayData that has never completed
        // this check. Such data goes ahead even without network time. Existing data saves and
        // waits until network time is available, when CheckNTime calls again.
        if (!(TCDataMgr.playData.LatestConnectN.Equals(DateTime.MinValue))) {
            if (!(TimeUtils.IsNetworkTime())) {
                UpdatePlayData(TCDataMgr.playData);
                return;
            }
            cmpAttendMgr.SetFirstAttend(false);
        } else {
            cmpAttendMgr.SetFirstAttend(true);
        }

        // 초기접속 여부 체크
        Global.bFirstConnect =
            (dtConnect > TCDataMgr.playData.LatestConnectN
            && (dtConnect.DayOfYear > TCDataMgr.playData.LatestConnectN.DayOfYear
            || dtConnect.Year > TCDataMgr.playData.LatestConnectN.Year));

        // 출석 보상 체크
        var dtToday = new DateTime(dtConnect.Year, dtConnect.Month, dtConnect.Day, 0, 0, 0);
        // Attendance and daily counters run only when GetFirstAttend inserts today's AttendData
        // row, which happens on the first call for that date. Today's midnight must also be later
        // than the last processed connect, so a second check on the same day skips this block.
        if (GetFirstAttend(dtToday) && dtToday > TCDataMgr.playData.LatestConnectN) {
            // AttendCount advances only if AttendGet equals 2, or if no day has been counted yet
            // (AttendCount below 1).
            bool bContinue = TCDataMgr.playData.AttendGet.Equals(2);
            // Fresh data has count 0 and AttendGet 1, so the count becomes 1. With count 7 and
            // AttendGet 2, the count reaches 8, wraps to 1, and AttendGrade rises by one.
            if (bContinue || TCDataMgr.playData.AttendCount < 1) {
                ++TCDataMgr.playData.AttendCount;
                TCDataMgr.playData.AttendGet = 1;

                // 1~7 보상 루프
                if (TCDataMgr.playData.AttendCount > 7) {
                    // 주수가 오르는 형태가 아니라서 리셋표현보다 초기값 표시하는 방식이 낫다
                    TCDataMgr.playData.AttendCount = 1;
                    ++TCDataMgr.playData.AttendGrade;
               }
            }

            // 출석이 아니라 연속으로 등급카운트 포인트를 적립하는 것으로 변경 (현재 2주 연속)
            ++TCDataMgr.playData.ConnectCount;
            // 출석 달성 성장 포인트 적립
            Singleton<TCDataMgr>.Instance.CheckCard(eCardCond.ATTENTION);

            // ConnectCount rises once per new day even when AttendCount did not advance. Its
            // UInt64 value is cast to int for this leaderboard call.
            LBACGCMgr.Instance.SaveACScore(0, (int)TCDataMgr.playData.ConnectCount);

            // Ad counts reset once per new calendar day, on the same condition as the counters
            // above.
            cmpAdsMgr.ResetAdsCnt();

            AnalyticsMgr.EventNewDay();

            TrackMgr.Instance.HaveExperience(true, "NewDay", null);

        }

        // Recorded on every call that reaches this point, so the next midnight comparison and
        // bFirstConnect use this connect.
        TCDataMgr.playData.LatestConnectN = dtConnect;
        UpdatePlayData(TCDataMgr.playData);

        // The popup appears whenever AttendGet is 1 after the check. This includes days when the
        // count did not advance because AttendGet was still 1.
        if (TCDataMgr.playData.AttendGet.Equals(1)) {
            cmpAttendMgr.ShowAttendPopup();
        }
    }

    /// <summary>
    /// Removes each named table. IF EXISTS lets tables that are already absent pass without an
    /// error.
    /// </summary>
    public void DropAllTable() {
        dbMgr.Execute("DROP TABLE IF EXISTS \"AttendData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ResData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CardData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CardFoodData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CurMissionData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CustomCData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CustomPData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"CustomizeData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"DatabaseInfo\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"FoodData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenLevelData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"KitchenSelectData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"LeftTimeData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ManageData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"PlayData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"PrestigeData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ResearchData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ResingData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ShopData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"ShopUpgradeData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"SkillData\"");
        dbMgr.Execute("DROP TABLE IF EXISTS \"AchieveData\"");
    }

    /// <summary>
    /// Builds the schema from the mapped classes. It seeds one DatabaseInfo row with version 0, one
    /// default PlayData row, one CustomizeData row and the left-time rows. All other tables start
    /// empty and are filled through the Insert helpers below.
    /// </summary>
    public void CreateAllTable() {
        dbMgr.CreateTable<DatabaseInfo>();
        DatabaseInfo dbInfo = new DatabaseInfo();
        dbInfo.ID = 1;
        dbInfo.DBVer = 0;
        // Version 0 here is turned into 1 by the first GetDBVer call.
        dbMgr.Insert(dbInfo);

        dbMgr.CreateTable<PlayData>();
        PlayData playData = NewPlayData();
        dbMgr.Insert(playData);

        dbMgr.CreateTable<CustomizeData>();
        CustomizeData customizeData = NewCustomizeData();
        dbMgr.Insert(customizeData);

        dbMgr.CreateTable<AttendData>();

        dbMgr.CreateTable<KitchenData>();
        dbMgr.CreateTable<KitchenSelectData>();

        dbMgr.CreateTable<ManageData>();

        dbMgr.CreateTable<ShopData>();
        dbMgr.CreateTable<ShopUpgradeData>();

        dbMgr.CreateTable<PrestigeData>();

        dbMgr.CreateTable<CustomPData>();
        dbMgr.CreateTable<CustomCData>();

        dbMgr.CreateTable<SkillData>();
        dbMgr.CreateTable<PasvData>();
        dbMgr.CreateTable<NotiRewData>();

        dbMgr.CreateTable<CardData>();
        dbMgr.CreateTable<CardFoodData>();

        dbMgr.CreateTable<ResData>();

        dbMgr.CreateTable<CurMissionData>();
        dbMgr.CreateTable<AchieveData>();

        dbMgr.CreateTable<LeftTimeData>();
        // Twelve rows, with IDs 1 to 12, in the fixed order NewLTDataList builds.
        List<LeftTimeData> leftTimeDataList = NewLTDataList();
        dbMgr.InsertAll(leftTimeDataList);

        dbMgr.CreateTable<FoodData>();
    }

    /// <summary>
    /// Default single play row with ID 1. Large counters and currencies are stored as decimal
    /// strings that GetPlayData parses into BigInteger or UInt64. The MinValue LatestConnectN marks
    /// data that has never passed CheckLatestConnect.
    /// </summary>
    public static PlayData NewPlayData() {
        PlayData playData = new PlayData();
        playData.ID = 1;
        playData.LatestConnect = DateTime.MinValue;
        playData.LatestConnectN = DateTime.MinValue;
        playData.CharLevel = 1;
        playData.CharLevelMax = 1;
        playData.CookLevel = 1;
        playData.CookLevelMax = 1;
        playData.CookLeftHP = "1000";
        playData.BonusCook = false;
        playData.FoodID = 1;
        playData.BefCAbil = "100";
        playData.CurCAbil = "100";
        playData.BefCPrice = "1500";
        playData.CurCPrice = "1500";
        playData.BefCookHP = "1000";
        playData.CurCookHP = "1000";
        playData.BefCookRew = "1500";
        playData.CurCookRew = "1500";
        playData.GameMoney = "0";
        playData.UseMoney = "0";
        playData.GameDiamond = "0";
        playData.UseDiamond = "0";
        playData.GamePrestige = "0";
        playData.UsePrestige = "0";
        playData.MissionCount = 0;
        playData.MissionCountMax = "0";
        playData.PlayTime = "0";
        playData.TapCount = "0";
        playData.CookingCount = "0";
        playData.NewResCount = "0";
        playData.BonusCount = "0";
        playData.DrinkCount = "0";
        playData.AdsCount = "0";
        playData.CurManage = "0";
        playData.ConnectCount = "0";
        playData.AttendGrade = 1;
        playData.AttendCount = 0;
        playData.AttendContCount = 0;
        // Together with AttendCount 0, this makes the first new-day check take the AttendCount < 1
        // branch and set the count to 1.
        playData.AttendGet = 1;
        
        return playData;
    }

    /// <summary>
    /// Default single customize row with ID 1. UpdateCustomizeData later updates the row carrying
    /// this key.
    /// </summary>
    public static CustomizeData NewCustomizeData() {
        CustomizeData customizeData = new CustomizeData();
        customizeData.ID = 1;
        customizeData.ModuleC = 1;
        customizeData.Eyes = 1;
        customizeData.Hair = 1;
        customizeData.Mouth = 1;
        customizeData.Acc = 1;
        customizeData.Body = 1;
        customizeData.Tools = 1;
        customizeData.SkinColor = 0;
        customizeData.Pet1 = 0;
        customizeData.Pet2 = 0;
        customizeData.WallColor = 0;
        customizeData.FloorColor = 4;
        customizeData.CitySelected = -1;
        
        return customizeData;
    }

    /// <summary>
    /// IDs come from one running counter. ID 1 is TYPE 0, ID 2 is TYPE 8, IDs 3–6 are TYPE 7 with
    /// NUM 0–3, IDs 7–9 are TYPE 4 with NUM 0–2, and IDs 10–12 are TYPE 3 with NUM 0–2.
    /// ReinitLeftTimeData depends on this order staying the same.
    /// </summary>
    public static List<LeftTimeData> NewLTDataList() {
        List<LeftTimeData> leftTimeDataList = new List<LeftTimeData>();

        int idataCount = 4;

        int icount = 0;

        icount++;
        LeftTimeData leftTimeData1 = new LeftTimeData();
        leftTimeData1.ID = icount;
        leftTimeData1.TYPE = 0;
        leftTimeData1.NUM = 0;
        leftTimeData1.LeftTime = 0;
        leftTimeDataList.Add(leftTimeData1);

        icount++;
        LeftTimeData leftTimeData2 = new LeftTimeData();
        leftTimeData2.ID = icount;
        leftTimeData2.TYPE = 8;
        leftTimeData2.NUM = 0;
        leftTimeData2.LeftTime = 0;
        leftTimeDataList.Add(leftTimeData2);

        // Four TYPE 7 rows, one for each NUM from 0 to 3.
        for (int i = 0; i < idataCount; ++i) {
            icount++;
            LeftTimeData leftTimeData = new LeftTimeData();
            leftTimeData.ID = icount;
            leftTimeData.TYPE = 7;
            leftTimeData.NUM = i;
            leftTimeData.LeftTime = 0;
            leftTimeDataList.Add(leftTimeData);
        }

        for (int i = 0; i < 3; ++i) {
            icount++;
            LeftTimeData leftTimeData = new LeftTimeData();
            leftTimeData.ID = icount;
            leftTimeData.TYPE = 4;
            leftTimeData.NUM = i;
            leftTimeData.LeftTime = 0;
            leftTimeDataList.Add(leftTimeData);
        }


        for (int i = 0, imax = 3; i < imax; ++i) {
            icount++;
            LeftTimeData leftTimeData = new LeftTimeData();
            leftTimeData.ID = icount;
            leftTimeData.TYPE = 3;
            leftTimeData.NUM = i;
            leftTimeData.LeftTime = 0;
            leftTimeDataList.Add(leftTimeData);
        }
        
        return leftTimeDataList;
    }

    /// <summary>
    /// Rebuilds the PlayData table from the current mapped class while keeping its first row. The
    /// table must contain a row; the [0] index throws on an empty result.
    /// </summary>
    public void ReinitPlayData() {
        string strQuery = "SELECT * FROM PlayData";
        PlayData newPlayData = dbMgr.Query<PlayData>(strQuery)[0];
        // The row was read into memory before the drop, so it survives being reinserted into the
        // recreated table.
        dbMgr.Execute("DROP TABLE IF EXISTS \"PlayData\"");
        dbMgr.CreateTable<PlayData>();

        dbMgr.Insert(newPlayData);
    }

    /// <summary>
    /// Same drop-and-recreate for CustomizeData, keeping its first row; it also needs at least one
    /// existing row.
    /// </summary>
    public void ReinitCustomizeData() {
        string strQuery = "SELECT * FROM CustomizeData";
        CustomizeData newCustomizeData = dbMgr.Query<CustomizeData>(strQuery)[0];
        dbMgr.Execute("DROP TABLE IF EXISTS \"CustomizeData\"");
        dbMgr.CreateTable<CustomizeData>();

        dbMgr.Insert(newCustomizeData);
    }

    /// <summary>
    /// Regenerates the left-time rows while keeping TYPE 4 values. The saved TYPE 4 rows still
    /// carry IDs 7–9, which NewLTDataList gives back to the TYPE 4 rows, so UpdateTable writes the
    /// saved LeftTime values onto the matching new rows.
    /// </summary>
    public void ReinitLeftTimeData() {
        string strQuery = "SELECT * FROM LeftTimeData WHERE TYPE = ?";
        List<LeftTimeData> boostLeftTimeList = dbMgr.Query<LeftTimeData>(strQuery, 4);
        strQuery = "DELETE FROM LeftTimeData";
        dbMgr.Execute(strQuery);

        List<LeftTimeData> leftTimeDataList = NewLTDataList();

        dbMgr.InsertAll(leftTimeDataList);
        if (boostLeftTimeList != null && boostLeftTimeList.Count > 0) {
            for (int i = 0; i < boostLeftTimeList.Count; ++i) {
                dbMgr.UpdateTable(boostLeftTimeList[i]);
            }
        }
    }

    /// <summary>
    /// Returns the stored version, with 1 as the floor. A missing row is inserted as 1, a stored 0
    /// is updated to 1, and any other value is returned unchanged.
    /// </summary>
    public int GetDBVer() {
        int idbver = 1;
        string strQuery = "SELECT ID, DBVer FROM DatabaseInfo";
        List<DatabaseInfo> dbListInfo = dbMgr.Query<DatabaseInfo>(strQuery);
        if (dbListInfo.Count > 0) {
            if (dbListInfo[0].DBVer.Equals(0)) {
                strQuery = "UPDATE DatabaseInfo SET DBVer = ?";
                dbMgr.Execute(strQuery, idbver);
            } else {
                idbver = dbListInfo[0].DBVer;
            }
        } else {
            DatabaseInfo dbInfo = new DatabaseInfo();
            dbInfo.ID = 1;
            dbInfo.DBVer = 1;
            dbMgr.Insert(dbInfo);
        }
        
        return idbver;
    }
    
    /// <summary>
    /// No WHERE clause, so every DatabaseInfo row is set. CreateAllTable and GetDBVer only ever
    /// create the single row with ID 1.
    /// </summary>
    public void UpdateDBVer(int idbver) {
        string strQuery = "UPDATE DatabaseInfo SET DBVer = ?";
        dbMgr.Execute(strQuery, idbver);
    }

    /// <summary>
    /// Executes each raw SQL string in argument order, with no parameters bound.
    /// </summary>
    public void UpdateByQuery(params string[] args) {
        for (int i = 0; i < args.Length; ++i) {
            dbMgr.Execute(args[i]);
        }
    }

    /// <summary>
    /// Performs the same statement as UpdateDBVer.
    /// </summary>
    public void UpdateDB(int idbver) {
        // DB 업데이트
        dbMgr.Execute("UPDATE DatabaseInfo SET DBVer = ?", idbver);
    }

    // 유저/계정 데이터
    #region PlayData
    public TapChefDataFormat.sPlayData GetPlayData() {
        // Reads the single play row and converts its string columns to BigInteger or UInt64 for
        // in-memory use. This is the inverse of UpdatePlayData's ToString calls.
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, LatestConnect, LatestConnectN, CharLevel, CharLevelMax, CookLevel, CookLevelMax, CookLeftHP, BonusCook, FoodID",
            ", BefCAbil, CurCAbil, BefCPrice, CurCPrice, BefCookHP, CurCookHP, BefCookRew, CurCookRew",
            ", GameMoney, UseMoney, GameDiamond, UseDiamond, GamePrestige, UsePrestige",
            ", MissionCount, MissionCountMax, PlayTime, TapCount, CookingCount, NewResCount, BonusCount, DrinkCount, AdsCount, CurManage",
            ", ConnectCount, AttendGrade, AttendCount, AttendContCount, AttendGet",
            " FROM PlayData");
        // The table must hold a row; indexing an empty result throws.
        var query = dbMgr.Query<PlayData>(strQuery)[0];

        var playData = new TapChefDataFormat.sPlayData();
        playData.LatestConnect = query.LatestConnect;
        playData.LatestConnectN = query.LatestConnectN;

        playData.CharLevel = query.CharLevel;
        playData.CharLevelMax = query.CharLevelMax;
        playData.CookLevel = query.CookLevel;
        playData.CookLevelMax = query.CookLevelMax;
        playData.CookLeftHP = new ScottGarland.BigInteger(query.CookLeftHP);


        playData.BonusCook = query.BonusCook;
        playData.FoodID = query.FoodID;

        playData.BefCAbil = new ScottGarland.BigInteger(query.BefCAbil);
        playData.CurCAbil = new ScottGarland.BigInteger(query.CurCAbil);
        playData.BefCPrice = new ScottGarland.BigInteger(query.BefCPrice);
        playData.CurCPrice = new ScottGarland.BigInteger(query.CurCPrice);
        playData.BefCookHP = new ScottGarland.BigInteger(query.BefCookHP);
        playData.CurCookHP = new ScottGarland.BigInteger(query.CurCookHP);
        playData.BefCookRew = new ScottGarland.BigInteger(query.BefCookRew);
        playData.CurCookRew = new ScottGarland.BigInteger(query.CurCookRew);

        playData.GameMoney = new ScottGarland.BigInteger(query.GameMoney);
        playData.UseMoney = new ScottGarland.BigInteger(query.UseMoney);
        // UInt64.Parse throws on text that is not a non-negative integer, so these columns must
        // hold plain digits.
        playData.GameDiamond = UInt64.Parse(query.GameDiamond);
        playData.UseDiamond = UInt64.Parse(query.UseDiamond);
        playData.GamePrestige = new ScottGarland.BigInteger(query.GamePrestige);
        playData.UsePrestige = new ScottGarland.BigInteger(query.UsePrestige);

        playData.MissionCount = query.MissionCount;
        playData.MissionCountMax = new ScottGarland.BigInteger(query.MissionCountMax);
        playData.PlayTime = new ScottGarland.BigInteger(query.PlayTime);
        playData.TapCount = new ScottGarland.BigInteger(query.TapCount);
        playData.CookingCount = UInt64.Parse(query.CookingCount);
        playData.NewResCount = UInt64.Parse(query.NewResCount);
        playData.BonusCount = UInt64.Parse(query.BonusCount);
        playData.DrinkCount = UInt64.Parse(query.DrinkCount);
        playData.AdsCount = UInt64.Parse(query.AdsCount);

        playData.CurManage = new ScottGarland.BigInteger(query.CurManage);

        playData.ConnectCount = UInt64.Parse(query.ConnectCount);
        playData.AttendGrade = query.AttendGrade;  // 참여 N주차
        playData.AttendCount = query.AttendCount;  // 참여 요일(1~7)
        playData.AttendContCount = query.AttendContCount; // 연속 참여
        playData.AttendGet = query.AttendGet;

        // A negative stored HP is replaced with the current full cook HP, so a value like "-5"
        // loads as CurCookHP.
        if (playData.CookLeftHP.IsNegative) {
            playData.CookLeftHP = playData.CurCookHP;
        }

        return playData;
    }

    /// <summary>
    /// Copies every field of the in-memory play data onto the stored row and writes it back. Big
    /// numbers are saved as their decimal strings so GetPlayData can parse them again.
    /// </summary>
    public void UpdatePlayData(TapChefDataFormat.sPlayData playData) // just update
    {
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, LatestConnect, LatestConnectN, CharLevel, CharLevelMax, CookLevel, CookLevelMax, CookLeftHP, BonusCook, FoodID",
            ", BefCAbil, CurCAbil, BefCPrice, CurCPrice, BefCookHP, CurCookHP, BefCookRew, CurCookRew",
            ", GameMoney, UseMoney, GameDiamond, UseDiamond, GamePrestige, UsePrestige",
            ", MissionCount, MissionCountMax, PlayTime, TapCount, CookingCount, NewResCount, BonusCount, DrinkCount, AdsCount, CurManage",
            ", ConnectCount, AttendGrade, AttendCount, AttendContCount, AttendGet",
            " FROM PlayData");
        // The row is read first, so UpdateTable receives the existing ID. The copy below
        // overwrites all of the listed columns.
        var query = dbMgr.Query<PlayData>(strQuery)[0];
        bool bInsert = query == null;

        if (bInsert) {
            query = new PlayData();
            query.ID = 1;
        }

        query.LatestConnect = playData.LatestConnect;
        query.LatestConnectN = playData.LatestConnectN;

        query.CharLevel = playData.CharLevel;
        query.CharLevelMax = playData.CharLevelMax;
        query.CookLevel = playData.CookLevel;
        query.CookLevelMax = playData.CookLevelMax;
        // Each BigInteger or UInt64 is written back as a decimal string, the same form GetPlayData
        // reads.
        query.CookLeftHP = playData.CookLeftHP.ToString();

        query.BonusCook = playData.BonusCook;
        query.FoodID = playData.FoodID;

        query.BefCAbil = playData.BefCAbil.ToString();
        query.CurCAbil = playData.CurCAbil.ToString();
        query.BefCPrice = playData.BefCPrice.ToString();
        query.CurCPrice = playData.CurCPrice.ToString();
        query.BefCookHP = playData.BefCookHP.ToString();
        query.CurCookHP = playData.CurCookHP.ToString();
        query.BefCookRew = playData.BefCookRew.ToString();
        query.CurCookRew = playData.CurCookRew.ToString();

        query.GameMoney = playData.GameMoney.ToString();
        query.UseMoney = playData.UseMoney.ToString();
        query.GameDiamond = playData.GameDiamond.ToString();
        query.UseDiamond = playData.UseDiamond.ToString();
        query.GamePrestige = playData.GamePrestige.ToString();
        query.UsePrestige = playData.UsePrestige.ToString();

        query.MissionCount = playData.MissionCount;
        query.MissionCountMax = playData.MissionCountMax.ToString();
        query.PlayTime = playData.PlayTime.ToString();
        query.TapCount = playData.TapCount.ToString();
        query.CookingCount = playData.CookingCount.ToString();
        query.NewResCount = playData.NewResCount.ToString();
        query.BonusCount = playData.BonusCount.ToString();
        query.DrinkCount = playData.DrinkCount.ToString();
        query.AdsCount = playData.AdsCount.ToString();

        query.CurManage = playData.CurManage.ToString();

        query.ConnectCount = playData.ConnectCount.ToString();
        query.AttendGrade = playData.AttendGrade;  // 참여 N주차
        query.AttendCount = playData.AttendCount;  // 참여 요일(1~7)
        query.AttendContCount = playData.AttendContCount; // 연속 참여
        query.AttendGet = playData.AttendGet;

        if (bInsert) {
            dbMgr.Insert(query);
        } else {
            dbMgr.UpdateTable(query);
        }
    }

    /// <summary>
    /// Returns the first customize row mapped directly, with no conversion; an empty table throws
    /// on [0].
    /// </summary>
    public CustomizeData GetCustomizeData() {
        string strQuery = "SELECT ID, ModuleC, Eyes, Hair, Mouth, Acc, Body, Tools, SkinColor, Pet1, Pet2, WallColor, FloorColor, CitySelected" +
            " FROM CustomizeData";

        var query = dbMgr.Query<CustomizeData>(strQuery)[0];

        return query;
    }

    /// <summary>
    /// UpdateTable writes the row whose key matches customData.ID.
    /// </summary>
    public void UpdateCustomizeData(CustomizeData customData) // just update
    {
        dbMgr.UpdateTable(customData);
    }

    #endregion

    #region Attend
    /// <summary>
    /// Returns true only for the first call for a given date. That call inserts an AttendData row
    /// with all reward flags false and caches it in TCDataMgr.curAttendData. Later calls, whether
    /// served from the cache or the stored row, return false.
    /// </summary>
    public bool GetFirstAttend(DateTime finddate) {
        bool bfirstAttend = true;
        // Drops the time of day, so cache comparisons and the query match the midnight value
        // stored for that date.
        finddate = finddate.Date;

        // If the cache already holds this date, the database is not queried at all.
        if (TCDataMgr.curAttendData == null || !(TCDataMgr.curAttendData.AttendDate.Equals(finddate))) {
            string strQuery = "SELECT AttendDate, GetResDia, GetShort, GetLong FROM AttendData" +
                " WHERE AttendDate = ?";
            var query = dbMgr.Query<AttendData>(strQuery, finddate);

            if (query.Count > 0) {
                bfirstAttend = false;
                TCDataMgr.curAttendData = query[0];
            } else {
                var attendData = new AttendData();

                attendData.AttendDate = finddate;
                attendData.GetResDia = false;
                attendData.GetShort = false;
                attendData.GetLong = false;

                // Inserting here is what makes the next call for this date return false, even
                // after a restart.
                dbMgr.Insert(attendData);

                TCDataMgr.curAttendData = attendData;
            }
        } else {
            bfirstAttend = false;
        }

        return bfirstAttend;
    }

    /// <summary>
    /// Reads the short flag for a date from the cache if it matches, otherwise from the table
    /// without caching it. It returns false when no row exists, and never inserts.
    /// </summary>
    public bool GetAttendShort(DateTime finddate) {
        finddate = finddate.Date;

        if (TCDataMgr.curAttendData == null || !(TCDataMgr.curAttendData.AttendDate.Equals(finddate))) {
            string strQuery = "SELECT AttendDate, GetShort FROM AttendData" +
                " WHERE AttendDate = ?";
            var query = dbMgr.Query<AttendData>(strQuery, finddate);

            if (query.Count > 0) {
                return query[0].GetShort;
            }
        } else {
            return TCDataMgr.curAttendData.GetShort;
        }

        return false;
    }

    /// <summary>
    /// Same lookup as GetAttendShort, for the long flag.
    /// </summary>
    public bool GetAttendLong(DateTime finddate) {
        finddate = finddate.Date;

        if (TCDataMgr.curAttendData == null || !(TCDataMgr.curAttendData.AttendDate.Equals(finddate))) {
            string strQuery = "SELECT AttendDate, GetLong FROM AttendData" +
                " WHERE AttendDate = ?";
            var query = dbMgr.Query<AttendData>(strQuery, finddate);

            if (query.Count > 0) {
                return query[0].GetLong;
            }
        } else {
            return TCDataMgr.curAttendData.GetLong;
        }

        return false;
    }

    public void UpdateAttendData(AttendData data) // just update
    {
        dbMgr.UpdateTable(data);
    }
    #endregion

    #region CurMissionData

    /// <summary>
    /// Returns the first row, or null when the table is empty, so callers must handle null.
    /// </summary>
    public CurMissionData GetCurMissionData() { // 1열 Data
        string strQuery = "SELECT ID, Desc, MssType, SubType, MssCond, MssReward, RewType, BefType1, BefType2, CurCond, GetRew FROM CurMissionData LIMIT 1";
        var dataList = dbMgr.Query<CurMissionData>(strQuery);
        CurMissionData resultData = null;

        if (dataList.Count > 0) {
            resultData = dataList[0];
        }

        return resultData;
    }

    public void InsertCurMissionData(CurMissionData data) {
        dbMgr.Insert(data);
    }

    /// <summary>
    /// Clears every row, usually before InsertCurMissionData writes a new one.
    /// </summary>
    public void DeleteCurMissionData() { // 무조건 지움
        dbMgr.Execute("DELETE FROM CurMissionData");
    }

    /// <summary>
    /// There is no WHERE clause, so all rows are overwritten. The result matches GetCurMissionData
    /// only while the table holds a single row.
    /// </summary>
    public void UpdateCurMissionData(CurMissionData data) { // 1열 Data Update
        string strQuery = "UPDATE CurMissionData SET Desc = ?, MssType = ?, SubType = ?, MssCond = ?, MssReward = ?, RewType = ?"
            + ", BefType1 = ?, BefType2 = ?, CurCond = ?, GetRew = ?";
        dbMgr.Execute(strQuery, data.Desc, data.MssType, data.SubType, data.MssCond, data.MssReward, data.RewType, 
            data.BefType1, data.BefType2, data.CurCond, data.GetRew);
    }
    #endregion

    #region LeftTimeData
    /// <summary>
    /// Returns all rows of one TYPE, possibly an empty list.
    /// </summary>
    public List<LeftTimeData> GetLeftTimeData(int itype) {
        string strQuery = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ?";

        var query = dbMgr.Query<LeftTimeData>(strQuery, itype);


        return query;
    }

    /// <summary>
    /// Returns the first row of the given TYPE, or null when none exists.
    /// </summary>
    public LeftTimeData GetLeftTimeDataOne(int itype) {
        string strQuery = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ? LIMIT 1";

        var query = dbMgr.Query<LeftTimeData>(strQuery, itype);

        if (query.Count < 1) return null;

        return query[0];
    }

    /// <summary>
    /// Looks up by TYPE and NUM, for example TYPE 7 with NUM 2, which NewLTDataList creates as ID
    /// 5. Returns null when no row matches.
    /// </summary>
    public LeftTimeData GetLeftTimeDataOne(int itype, int inum) {
        string strQuery = "SELECT ID, TYPE, NUM, LeftTime FROM LeftTimeData WHERE TYPE = ? AND NUM = ? LIMIT 1";

        var query = dbMgr.Query<LeftTimeData>(strQuery, itype, inum);

        if (query.Count < 1) return null;

        return query[0];
    }

    /// <summary>
    /// Writes each row by its key, one UpdateTable call per element.
    /// </summary>
    public void UpdateLeftTimeData(List<LeftTimeData> dataList) {
        for (int i = 0; i < dataList.Count; ++i) {
            dbMgr.UpdateTable(dataList[i]);
        }
    }

    public void UpdateLeftTimeData(LeftTimeData data) {
        dbMgr.UpdateTable(data);
    }
    #endregion

    #region NotiRewData
    public void InsertNotiRewData(List<NotiRewData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<NotiRewData> GetNotiRewData() {
        string strQuery = "SELECT ID, ICount FROM NotiRewData";

        var query = dbMgr.Query<NotiRewData>(strQuery);


        return query;
    }

    /// <summary>
    /// Sets ICount for the row whose ID equals index.
    /// </summary>
    public void UpdateNotiRewData(int index, int icount) {
        string strQuery = "UPDATE NotiRewData SET ICount = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icount, index);
    }

    /// <summary>
    /// Zeroes ICount on every row.
    /// </summary>
    public void ResetNotiRewData() {
        string strQuery = "UPDATE NotiRewData SET ICount = 0";
        dbMgr.Execute(strQuery);
    }
    #endregion

    #region KitchenData
    public void InsertKitchenData(List<KitchenData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<KitchenData> GetKitchenData() {
        string strQuery = "SELECT ID, TYPE, NUM, IHave FROM KitchenData";

        var query = dbMgr.Query<KitchenData>(strQuery);

        return query;
    }

    /// <summary>
    /// Sets the ownership value for one kitchen row by ID.
    /// </summary>
    public void UpdateKitchenData(int id, int ihave) {
        string strQuery = "UPDATE KitchenData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }

    public int GetKitchenHaveCount() {
        string strQuery;

        int iresult = 0;

        // The count is aliased AS ID so it lands in the ID property of the mapped KitchenData row.
        // Only owned rows with NUM above 0 are counted.
        strQuery = "SELECT COUNT(ID) AS ID FROM KitchenData WHERE IHave = ? AND NUM > 0";
        iresult += dbMgr.Query<KitchenData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].ID;

        // A fixed 5 is added, so 3 matching rows give 8.
        iresult += 5;

        return iresult;
    }
    #endregion

    #region KitchenSelectData
    public void InsertKitchenSelectData(List<KitchenSelectData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<KitchenSelectData> GetKitchenSelectData() {
        string strQuery = "SELECT ID, TYPE, SELECTED FROM KitchenSelectData";

        var query = dbMgr.Query<KitchenSelectData>(strQuery);

        return query;
    }

    /// <summary>
    /// Matches on TYPE rather than ID, so every row of that type receives the new selection.
    /// </summary>
    public void UpdateKitchenSelectData(int itype, int iselect) {
        string strQuery = "UPDATE KitchenSelectData SET SELECTED = ? WHERE TYPE = ?";
        dbMgr.Execute(strQuery, iselect, itype);
    }
    #endregion

    #region ManageData
    public int GetManageLevelSum() {
        string strQuery;

        int iresult = 0;

        // The sum is aliased AS Level so it maps into the Level property of the first returned
        // row.
        strQuery = "SELECT SUM(Level) AS Level FROM ManageData";
        iresult += dbMgr.Query<ManageData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].Level;

        return iresult;
    }

    public void InsertManageData(List<ManageData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<ManageData> GetManageData() {
        string strQuery = "SELECT ID, BaseBonus, CurBonus, BasePrice, CurPrice, Level FROM ManageData";

        var query = dbMgr.Query<ManageData>(strQuery);

        return query;
    }

    public void UpdateManageData(int index, string basebonus, string curbonus, string baseprice, string curprice) {
        string strQuery = "UPDATE ManageData SET BaseBonus = ?, CurBonus = ?, BasePrice = ?, CurPrice = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, basebonus, curbonus, baseprice, curprice, index);
    }

    public void UpdateManageData(int index, int level, string curbonus, string curprice) {
        string strQuery = "UPDATE ManageData SET CurBonus = ?, CurPrice = ?, Level = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, curbonus, curprice, level, index);
    }

    /// <summary>
    /// Every row goes back to its base bonus and base price, with Level set to 0.
    /// </summary>
    public void ResetManageData() {
        string strQuery = "UPDATE ManageData SET CurBonus = BaseBonus, CurPrice = BasePrice, Level = ?";
        dbMgr.Execute(strQuery, 0);
    }
    #endregion

    #region SkillData
    public void InsertSkillData(List<SkillData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<SkillData> GetSkillData() {
        string strQuery = "SELECT ID, CurPrice, Level, UseCount FROM SkillData";

        var query = dbMgr.Query<SkillData>(strQuery);

        return query;
    }

    /// <summary>
    /// Updates only the price. The next overload also writes Level.
    /// </summary>
    public void UpdateSkillData(int index, string curprice) {
        string strQuery = "UPDATE SkillData SET CurPrice = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, curprice, index);
    }

    public void UpdateSkillData(int index, string curprice, int level) {
        string strQuery = "UPDATE SkillData SET CurPrice = ?, Level = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, curprice, level, index);
    }

    public void UpdateSkillUseCount(int index, int iusecnt) {
        string strQuery = "UPDATE SkillData SET UseCount = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, iusecnt, index);
    }

    public int GetSkillLevelSum() {
        string strQuery;

        int iresult = 0;

        // Sums Level over all skill rows, using the same alias trick as the counts above.
        strQuery = "SELECT SUM(Level) AS Level FROM SkillData";
        iresult += dbMgr.Query<SkillData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].Level;

        return iresult;
    }

    public int GetSkillCountSum() {
        string strQuery;

        int iresult = 0;

        // Total of UseCount over all skill rows.
        strQuery = "SELECT SUM(UseCount) AS UseCount FROM SkillData";
        iresult += dbMgr.Query<SkillData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].UseCount;

        return iresult;
    }
    #endregion

    #region PasvData
    public void InsertPasvData(List<PasvData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<PasvData> GetPasvData() {
        string strQuery = "SELECT ID, Level FROM PasvData";

        var query = dbMgr.Query<PasvData>(strQuery);

        return query;
    }

    public void UpdatePasvData(int index, int level) {
        string strQuery = "UPDATE PasvData SET Level = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, level, index);
    }
    #endregion

    #region ShopData
    public void InsertShopData(List<ShopData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<ShopData> GetShopData() {
        string strQuery = "SELECT ID, BuyCount FROM ShopData";

        var query = dbMgr.Query<ShopData>(strQuery);

        return query;
    }

    public void UpdateShopData(int index, int buycount) {
        string strQuery = "UPDATE ShopData SET BuyCount = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, buycount, index);
    }
    #endregion

    #region ShopUpgradeData
    public void InsertShopUpgradeData(List<ShopUpgradeData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<ShopUpgradeData> GetShopUpgradeData() {
        string strQuery = "SELECT ID, Level FROM ShopUpgradeData";

        var query = dbMgr.Query<ShopUpgradeData>(strQuery);

        return query;
    }

    public void UpdateShopUpgradeData(int index, int ilevel) {
        string strQuery = "UPDATE ShopUpgradeData SET Level = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ilevel, index);
    }

    /// <summary>
    /// Stores the flag as 1 or 0 in BuyCount of the ShopData row with ID 3.
    /// </summary>
    public void SetOctoTap(bool bocto) {
        string strQuery = "UPDATE ShopData SET BuyCount = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, (bocto) ? 1 : 0, 3);
    }

    /// <summary>
    /// True when row 3's BuyCount is above 0. Returns false if that row does not exist.
    /// </summary>
    public bool GetOctoTap() {
        string strQuery = "SELECT BuyCount FROM ShopData WHERE ID = ?";
        var query = dbMgr.Query<ShopData>(strQuery, 3);
        bool bresult = false;

        if (query.Count > 0) {
            bresult = query[0].BuyCount > 0;
        }

        return bresult;
    }
    #endregion

    #region PrestigeData
    public int GetPrestigeHaveCount() {
        string strQuery;

        int iresult = 0;

        // Counts prestige rows with a level above 0, returned through the ID property.
        strQuery = "SELECT COUNT(ID) AS ID FROM PrestigeData WHERE Level > 0";
        iresult += dbMgr.Query<PrestigeData>(strQuery)[0].ID;

        return iresult;
    }

    public void InsertPrestigeData(List<PrestigeData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<PrestigeData> GetPrestigeData() {
        string strQuery = "SELECT ID, BasePrice, CurPrice, Level FROM PrestigeData";

        var query = dbMgr.Query<PrestigeData>(strQuery);

        return query;
    }

    public void UpdatePrestigeData(int index, string baseprice, string curprice) {
        string strQuery = "UPDATE PrestigeData SET BasePrice = ?, CurPrice = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, baseprice, curprice, index);
    }

    public void UpdatePrestigeData(int index, int level, string curprice) {
        string strQuery = "UPDATE PrestigeData SET Level = ?, CurPrice = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, level, curprice, index);
    }

    /// <summary>
    /// Every row goes back to Level 0, with CurPrice restored from BasePrice.
    /// </summary>
    public void ResetPrestigeData() {
        string strQuery = "UPDATE PrestigeData SET Level = 0, CurPrice = BasePrice";
        dbMgr.Execute(strQuery);
    }

    /// <summary>
    /// Removes all prestige rows; InsertPrestigeData is needed before they can be read again.
    /// </summary>
    public void DeletePrestigeData() {
        string strQuery = "DELETE FROM PrestigeData";
        dbMgr.Execute(strQuery);
    }
    #endregion

    #region CustomizeData
    // 픽시 다음 그룹 추가인 경우
    public int GetCustomizeHaveCount() {
        string strQuery;

        int iresult = 0;

        strQuery = "SELECT COUNT(ID) AS ID FROM CustomPData WHERE IHave = ?";
        // With 4 owned CustomPData rows, this returns 3 after the subtraction below.
        iresult += dbMgr.Query<CustomPData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].ID;

        // 기본 하나 요놈 제거해주면됨..
        iresult -= 1;

        return iresult;
    }

    // 픽시 다음 그룹 추가인 경우
    public int GetCustomizeHaveCountP() {
        string strQuery;

        int iresult = 0;

        strQuery = "SELECT COUNT(ID) AS ID FROM CustomPData WHERE IHave = ?";
        // Counts owned CustomPData rows and subtracts one, so 4 owned rows also return 3.
        iresult += dbMgr.Query<CustomPData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].ID;

        // 기본 하나 요놈 제거해주면됨..
        iresult -= 1;

        return iresult;
    }

    public void InsertCustomPData(List<CustomPData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<CustomPData> GetCustomPData() {
        string strQuery = "SELECT ID, MGroup, MNum, IHave FROM CustomPData";

        var query = dbMgr.Query<CustomPData>(strQuery);

        return query;
    }

    /// <summary>
    /// Sets ownership for one part row by ID.
    /// </summary>
    public void UpdateCustomPData(int id, int ihave) {
        string strQuery = "UPDATE CustomPData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }

    public void InsertCustomCData(List<CustomCData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<CustomCData> GetCustomCData() {
        // Given a single string, the combiner yields this query.
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, IHave FROM CustomCData"
            );

        var query = dbMgr.Query<CustomCData>(strQuery);

        return query;
    }

    public void UpdateCustomCData(int id, int ihave) {
        string strQuery = "UPDATE CustomCData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }
    #endregion

    #region CardData
    public int GetCardHaveCount() {
        string strQuery;

        int iresult = 0;

        strQuery = "SELECT COUNT(ID) AS ID FROM CardData WHERE IHave = ?";
        // Number of owned card rows, returned through the ID alias.
        iresult += dbMgr.Query<CardData>(strQuery, (int)TapChefDataFormat.eItemExits.HAVE)[0].ID;

        return iresult;
    }

    public void InsertCardData(List<CardData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<CardData> GetCardData() {
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, IHave FROM CardData"
            );

        var query = dbMgr.Query<CardData>(strQuery);

        return query;
    }

    /// <summary>
    /// Sets ownership for one card row by ID.
    /// </summary>
    public void UpdateCardData(int id, int ihave) {
        string strQuery = "UPDATE CardData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }

    public void InsertCardFoodData(List<CardFoodData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<CardFoodData> GetCardFoodData() {
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, IHave FROM CardFoodData"
            );

        var query = dbMgr.Query<CardFoodData>(strQuery);

        return query;
    }

    /// <summary>
    /// Sets ownership for one card-food row by ID.
    /// </summary>
    public void UpdateCardFoodData(int id, int ihave) {
        string strQuery = "UPDATE CardFoodData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }
    #endregion

    #region ResData
    public void InsertResData(List<ResData> insertList) {
        dbMgr.InsertAll(insertList);
    }

    public List<ResData> GetResData() {
        string strQuery = Singleton<StringCombineMgr>.Instance.CombineAllString(
            "SELECT ID, IHave FROM ResData"
            );

        var query = dbMgr.Query<ResData>(strQuery);

        return query;
    }

    /// <summary>
    /// Sets ownership for one ResData row by ID.
    /// </summary>
    public void UpdateResData(int id, int ihave) {
        string strQuery = "UPDATE ResData SET IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, ihave, id);
    }
    #endregion

    #region FoodData
    public void InsertFoodData(List<FoodData> dataList) {
        dbMgr.InsertAll(dataList);
    }

    /// <summary>
    /// Returns every food row with its five step counters.
    /// </summary>
    public List<FoodData> GetFoodData() {
        string strQuery = "SELECT ID, CntStep0, CntStep1, CntStep2, CntStep3, CntStep4 FROM FoodData";

        var query = dbMgr.Query<FoodData>(strQuery);


        return query;
    }

    /// <summary>
    /// Each of the five step methods writes exactly one CntStep column for the row whose ID equals
    /// index, leaving the others unchanged.
    /// </summary>
    public void UpdateFoodDataStep0(int index, int icntstep) {
        string strQuery = "UPDATE FoodData SET CntStep0 = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icntstep, index);
    }

    public void UpdateFoodDataStep1(int index, int icntstep) {
        string strQuery = "UPDATE FoodData SET CntStep1 = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icntstep, index);
    }

    public void UpdateFoodDataStep2(int index, int icntstep) {
        string strQuery = "UPDATE FoodData SET CntStep2 = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icntstep, index);
    }

    public void UpdateFoodDataStep3(int index, int icntstep) {
        string strQuery = "UPDATE FoodData SET CntStep3 = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icntstep, index);
    }

    public void UpdateFoodDataStep4(int index, int icntstep) {
        string strQuery = "UPDATE FoodData SET CntStep4 = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, icntstep, index);
    }
    #endregion

    #region AchieveData
    public void InsertAchieveData(List<AchieveData> dataList) {
        dbMgr.InsertAll(dataList);
    }

    public List<AchieveData> GetAchieveData() {
        string strQuery = "SELECT ID, Level, IHave FROM AchieveData";

        var query = dbMgr.Query<AchieveData>(strQuery);

        return query;
    }

    /// <summary>
    /// Writes Level and IHave for the row whose ID matches data.ID.
    /// </summary>
    public void UpdateAchieveData(TapChefDataFormat.sAchieveData data) {
        string strQuery = "UPDATE AchieveData SET Level = ?, IHave = ? WHERE ID = ?";
        dbMgr.Execute(strQuery, data.Level, data.IHave, data.ID);
    }

    /// <summary>
    /// Applies the single-row update to each element in list order, running one statement per
    /// element.
    /// </summary>
    public void UpdateAchieveData(List<TapChefDataFormat.sAchieveData> dataList) {
        for (int i = 0, imax = dataList.Count; i < imax; ++i) {
            UpdateAchieveData(dataList[i]);
        }
    }
    #endregion
}
