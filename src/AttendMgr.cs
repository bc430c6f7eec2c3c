/*
 * Drives a daily attendance popup that shows a reward per day and hands out diamonds when the
 * current day is claimed. Awake sizes the reward array and localizes the labels. Start either
 * opens a popup that was requested too early or only fills it in. SetAttendPopup computes each
 * reward and marks days as done or current from TCDataMgr.playData. BtnGetAttendPressed pays out
 * the current day and saves the play data.
 */
using UnityEngine;

public class AttendMgr : MonoBehaviour 
{
    protected bool bAttend;
    protected bool bFirstAttend;

    [Header("Attend UI")]
    public UILabel lblVIP;
    public AttendItem[] arAttendItem;
    public AudioSource asGetDia;
    public GetDiaEfc getDiaEfc;
    /// <summary>
    /// Holds one reward per attendance item. Awake sizes it, SetAttendPopup fills it, and
    /// BtnGetAttendPressed reads it.
    /// </summary>
    protected ulong[] arIAttendReward;

    [Header("Manager Component")]
    public ConnectDBMgr cmpConnectDBMgr;
    public UIGame cmpUIGame;

    [Header("Language UI")]
    public UILabel lblPopupTitle;
    public UILabel lblPopupCon;

    /// <summary>
    /// Indexed by item position, so arAttendItem must not have more than seven entries.
    /// </summary>
    protected readonly int[] arI_RewardBase = new int[] 
    {
        10, 10, 10, 10, 10, 10, 30
    };

    protected readonly int[] arI_RewardAdd = new int[] 
    {
        0, 0, 0, 0, 0, 0, 0 
    };

    /// <summary>
    /// Stays true from Awake until Start finishes; BtnOpenAttendPressed ignores presses while it is
    /// set.
    /// </summary>
    protected bool bLoading = true;

    void Awake()
    {
        bLoading = true;
        ReloadLanguage(false);
        arIAttendReward = new ulong[arAttendItem.Length];
    }

	// Use this for initialization
	void Start () 
    {
        // bAttend is set when ShowAttendPopup ran before the arrays existed, so the popup is
        // opened here instead.
        if (bAttend)
            ShowAttendPopup();
        else
            SetAttendPopup();
        bLoading = false;
	}

    public void ReloadLanguage(bool bdetail)
    {
        lblPopupTitle.text = LocalizationText.GetText("attend_title");
        lblPopupCon.text = LocalizationText.GetText("attend_con");
        for (int i = 0; i < arAttendItem.Length; i++)
            arAttendItem[i].ChangeLanguage();
    }

    public void SetFirstAttend(bool battend)
    {
        bFirstAttend = battend;
    }

    public bool GetFirstAttend()
    {
        return bFirstAttend;
    }

    public void SetAttendPopup()
    {
        lblVIP.text = string.Format("DAY {0:#,0}", TCDataMgr.playData.ConnectCount);
        int igradeidx = TCDataMgr.playData.AttendGrade - 1;
        if (TimeUtils.IsNetworkTime() || bFirstAttend)
        {
            // An out-of-range count restarts the cycle at day 1. Without network time, and outside
            // the first attendance, the stored count is left as it is.
            if (TCDataMgr.playData.AttendCount <= 0 || TCDataMgr.playData.AttendCount > arAttendItem.Length)
                TCDataMgr.playData.AttendCount = 1;
        }

        for (int i = 0; i < arAttendItem.Length; i++)
        {
            int iday = i + 1;
            // Every add value is zero, so the grade has no effect. For grade 3, igradeidx is 2,
            // and day 7 still gives 30 + 0 × 2 = 30.
            arIAttendReward[i] = (ulong)(arI_RewardBase[i] + (arI_RewardAdd[i] * igradeidx));
            arAttendItem[i].SetReward(string.Format("{0:#,0}", arIAttendReward[i]));
            bool bcurday = iday.Equals(TCDataMgr.playData.AttendCount);
            // An AttendGet value of 2 marks the current day's reward as taken. Days before the
            // current one always show as done.
            bool bdone = (iday < TCDataMgr.playData.AttendCount) || (bcurday && TCDataMgr.playData.AttendGet.Equals(2));
            arAttendItem[i].SetGetDone(bdone);
            arAttendItem[i].SetCurday(bcurday);
        }
    }

    public void ShowAttendPopup()
    {
        if (null == arIAttendReward || null == arAttendItem)
        {
            bAttend = true;
            return;
        }

        SetAttendPopup();
        cmpUIGame.OpenAttendPanel();
        bAttend = false;
    }

    public void BtnOpenAttendPressed()
    {
        if (bLoading)
            return;
        bLoading = true;
        cmpUIGame.OpenAttendPanel();
        bLoading = false;
    }

    public bool BtnGetAttendPressed()
    {
        // Returns false and grants nothing if time can't be checked over the network (outside the
        // first attendance) or if today's reward was already taken.
        if (!TimeUtils.IsNetworkTime() && !bFirstAttend) return false;
        if (TCDataMgr.playData.AttendGet.Equals(2)) return false;
        bLoading = true;
        if (TCDataMgr.playData.AttendCount <= 0 || TCDataMgr.playData.AttendCount > arAttendItem.Length)
            TCDataMgr.playData.AttendCount = 1;
        int igetnum = TCDataMgr.playData.AttendCount - 1;
        arAttendItem[igetnum].ShowGetDoneEfc();
        getDiaEfc.SetBasePosition(arAttendItem[igetnum].transform.localPosition);
        // The last argument is the reward divided by 10 in integer arithmetic, so 30 gives 3 and
        // 15 gives 1.
        cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), 10, arIAttendReward[igetnum] / 10);
        Singleton<GameMoneyMgr>.Instance.AddDiamond(arIAttendReward[igetnum]);
        // AttendGet is set before UpdatePlayData so the saved data records the claim; this blocks
        // a second claim until AttendGet changes.
        TCDataMgr.playData.AttendGet = 2;
        cmpConnectDBMgr.UpdatePlayData(TCDataMgr.playData);
        asGetDia.Play();
        bLoading = false;
        return true;
    }
}
