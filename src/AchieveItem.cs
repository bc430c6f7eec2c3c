using UnityEngine;

/// <summary>
/// Achievement row. IHave 0 is in progress, 1 has its reward ready and 2 is finished; the reward
/// button reports the row index to AchieveMgr.
/// </summary>
public class AchieveItem : MonoBehaviour
{
    #region Public Declare
    [HideInInspector]
    public int index;
    public UILabel lblName;
    public UILabel lblDesc;
    public UILabel lblProgress;
    public UIProgressBar prgProgress;
    public UILabel lblRew;
    public UILabel lblComplete;
    public GameObject goBtnGetRew;
    public GameObject goBtnGetRewFake;
    public GameObject goComplete;
    public PlayAudioSource plasBtnGetRew;
    public TweenAlpha rewEfc;

    [HideInInspector]
    public AchieveMgr cmpAchieveMgr;
    #endregion

    public void ChangeLanguage()
    {
        lblComplete.text = LocalizationText.GetText("all_max");
    }

    public void SetSound(AudioSource asGetDia)
    {
        plasBtnGetRew.audioSource = asGetDia;
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    public void SetDesc(string strdesc)
    {
        lblDesc.text = strdesc;
    }

    public void SetRew(ulong ulrew)
    {
        lblRew.text = string.Format("{0:#,0}", ulrew);
    }

    /// <summary>
    /// For example, 30 of 120 gives "30 / 120" and a quarter-filled bar.
    /// </summary>
    public void SetProgress(ulong ulcur, ulong ultarget)
    {
        lblProgress.text = string.Format("{0:#,0} / {1:#,0}", ulcur, ultarget);
        prgProgress.value = (float)ulcur / ultarget;
    }

    public void SetBtnAvailable(int ihave)
    {
        goBtnGetRew.SetActive(ihave == 1);
        goBtnGetRewFake.SetActive(ihave == 0);
        goComplete.SetActive(ihave == 2);
    }

    /// <summary>
    /// Tweens do not report their end here, so the effect hides itself after the tween's duration.
    /// </summary>
    public void ShowRewEfc()
    {
        rewEfc.gameObject.SetActive(true);
        rewEfc.ResetToBeginning();
        rewEfc.PlayForward();
        CancelInvoke("EndRewEfc");
        Invoke("EndRewEfc", rewEfc.duration);
    }

    public void EndRewEfc()
    {
        rewEfc.gameObject.SetActive(false);
    }

    #region Event Function
    public void BtnGetRewPressed()
    {
        cmpAchieveMgr.BtnGetRewPressed(index);
    }
    #endregion
}
