/*
 * Fills one staff row: name, icon, level, bonus, payout time and the prices of the single, x10 and
 * x100 level-ups, each button paired with a grey fake shown when it cannot be afforded. Every
 * level-up press first counts toward opening the multi-level group and then hands the row index to
 * ManageMgr. A coroutine started in OnEnable counts down the group's close timer, and OnDisable
 * stops it, so the row resets the group whenever it is shown again.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Staff row. As in SkillItem, three level-up presses, each within 2 s of the previous one, open
/// the x10/x100 group, which closes after 2 s with no press.
/// </summary>
public class ManageItem : MonoBehaviour
{
    #region Protected Declare
    /// <summary>
    /// Once true, InputMultiLv stops counting presses and only refreshes the close timer.
    /// </summary>
    protected bool bMultiLvOpen = false;
    /// <summary>
    /// Presses since the group last closed; only CloseMultiLv sets it back to zero, which also
    /// happens when the timer runs out.
    /// </summary>
    protected int iMultiLvCnt = 0;
    /// <summary>
    /// Seconds left before the group closes; at 0 the coroutine leaves it alone, so no close is
    /// pending.
    /// </summary>
    protected float fMultiLvTick = 0f;
    #endregion
    #region Public Declare
    /// <summary>
    /// The staff index passed to each ManageMgr level-up handler.
    /// </summary>
    [HideInInspector]
    public int index;
    public UISprite imgSelf;
    public UILabel lblName;
    public UILabel lblLevel;
    public UILabel lblBonus;
    public UILabel lblBonusAdd;
    public UILabel lblTime;
    public UILabel lblUpgradePrice;
    public UITable tblPrice;
    public GameObject goLock;
    public GameObject goBadge;
    public GameObject goGroupLvUp;
    public UILabel lblLvUp10;
    public UITable tblPrice10;
    public PlayAudioSource plasLvUp10;
    public GameObject goBtnLv10;
    public GameObject goBtnLv10Fake;
    public UILabel lblLvUp100;
    public UITable tblPrice100;
    public PlayAudioSource plasLvUp100;
    public GameObject goBtnLv100;
    public GameObject goBtnLv100Fake;
    public PlayAudioSource plasBtnLevelUp;
    public GameObject goBtnLevelUp;
    public GameObject goBtnLevelUpFake;
    public TweenAlpha levelUpEfc;

    [HideInInspector]
    public ManageMgr cmpManageMgr;
    #endregion

    protected void OnEnable()
    {
        // The coroutine was stopped while disabled, so a half-run countdown or count is cleared
        // rather than kept.
        CloseMultiLv();
        StartCoroutine(CheckMultiLv());
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
    }

    protected IEnumerator CheckMultiLv()
    {
        while(true)
        {
            // The timer drops a fixed 0.1 per tick rather than the real elapsed time, so the 2 s
            // window closes after about twenty ticks.
            yield return new WaitForSeconds(0.1f);
            if(fMultiLvTick > 0f)
            {
                fMultiLvTick -= 0.1f;
                if(fMultiLvTick <= 0f)
                {
                    CloseMultiLv();
                }
            }
        }
    }

    public bool GetMultiOpen()
    {
        return bMultiLvOpen;
    }

    protected void InputMultiLv()
    {
        // Every press restarts the 2 s window, even with the group open, so it stays open while
        // presses keep coming.
        fMultiLvTick = 2f;
        if(!bMultiLvOpen)
        {
            iMultiLvCnt += 1;
            // With presses at 0 s, 1 s and 1.5 s the count reaches 3 and the group opens; a 2 s
            // gap before the third press resets the count to 0.
            if(iMultiLvCnt >= 3)
            {
                goGroupLvUp.SetActive(true);
                bMultiLvOpen = true;
            }
        }
    }

    public void CloseMultiLv()
    {
        fMultiLvTick = 0f;
        iMultiLvCnt = 0;
        bMultiLvOpen = false;
        goGroupLvUp.SetActive(false);
    }

    public void SetSound(AudioSource asUseGold)
    {
        plasBtnLevelUp.audioSource = asUseGold;
        plasLvUp10.audioSource = asUseGold;
        plasLvUp100.audioSource = asUseGold;
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    public void SetIcon(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    public void SetLevel(int ilevel)
    {
        // The format adds group separators, e.g. 1234 gives "Lv.1,234".
        lblLevel.text = string.Format("Lv.{0:#,0}", ilevel);
    }

    public void SetBonus(string strbonus)
    {
        lblBonus.text = strbonus;
    }

    public void SetBonusAdd(string strbonus)
    {
        lblBonusAdd.text = strbonus;
    }

    /// <summary>
    /// Seconds as minutes and seconds, e.g. 75 gives "01:15".
    /// </summary>
    public void SetTimeLabel(int itime)
    {
        // The minutes are not capped, so 6000 gives "100:00".
        lblTime.text = string.Format("{0:00}:{1:00}", itime / 60, itime % 60);
    }

    public void SetPrice(string strprice, string strprice10, string strprice100)
    {
        lblUpgradePrice.text = strprice;
        // Each UITable is told to lay out again because a new price text can change the label's
        // width.
        tblPrice.repositionNow = true;
        lblLvUp10.text = strprice10;
        tblPrice10.repositionNow = true;
        lblLvUp100.text = strprice100;
        tblPrice100.repositionNow = true;
    }

    public void SetLevelUpBtn(bool bavail, bool bavail10, bool bavail100)
    {
        // Exactly one of each real/fake pair is active, so an unaffordable level-up shows the fake
        // button in the same place.
        goBtnLevelUp.SetActive(bavail);
        goBtnLevelUpFake.SetActive(!bavail);
        goBtnLv10.SetActive(bavail10);
        goBtnLv10Fake.SetActive(!bavail10);
        goBtnLv100.SetActive(bavail100);
        goBtnLv100Fake.SetActive(!bavail100);
    }

    /// <summary>
    /// bavail is true once the staff is hired; until then the row is shown locked.
    /// </summary>
    public void SetAvailableLock(bool bavail)
    {
        goLock.SetActive(!bavail);
    }

    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    /// <summary>
    /// Tweens do not report their end here, so the effect hides itself after the tween's duration.
    /// </summary>
    public void ShowLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(true);
        levelUpEfc.ResetToBeginning();
        levelUpEfc.PlayForward();
        // An earlier pending hide is cancelled so that a quick second level-up does not cut the
        // restarted tween short.
        CancelInvoke("EndLevelUpEfc");
        Invoke("EndLevelUpEfc", levelUpEfc.duration);
    }

    public void EndLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(false);
    }

    #region Event Function
    public void BtnLevelUpPressed()
    {
        // The press is counted toward opening the group before ManageMgr handles the level-up.
        InputMultiLv();
        cmpManageMgr.BtnMarketStaffLevelUpGoldPressed(index);
    }

    public void BtnLvUp10Pressed()
    {
        InputMultiLv();
        // The x10 and x100 presses also count, which keeps the open group from closing while they
        // are used.
        cmpManageMgr.BtnLvUp10Pressed(index);
    }

    public void BtnLvUp100Pressed()
    {
        InputMultiLv();
        cmpManageMgr.BtnLvUp100Pressed(index);
    }
    #endregion
}
