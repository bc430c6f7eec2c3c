using UnityEngine;

/// <summary>
/// One day of the attendance calendar: its reward, the current-day frame and the collected stamp.
/// </summary>
public class AttendItem : MonoBehaviour
{
    #region Public Declare
    public UILabel lblReward;
    public UILabel lblGetDone;
    public GameObject goCurday;
    public GameObject goGetDone;
    public TweenScale twsGetDone;
    #endregion

    public void ChangeLanguage()
    {
        lblGetDone.text = LocalizationText.GetText("attend_done");
    }

    public void SetReward(string strreward)
    {
        lblReward.text = strreward;
    }

    public void SetCurday(bool bcurday)
    {
        goCurday.SetActive(bcurday);
    }

    public void SetGetDone(bool bdone)
    {
        goGetDone.SetActive(bdone);
    }

    /// <summary>
    /// The stamp is shown and stamped in; it stays as the collected state.
    /// </summary>
    public void ShowGetDoneEfc()
    {
        goGetDone.SetActive(true);
        twsGetDone.ResetToBeginning();
        twsGetDone.PlayForward();
    }
}
