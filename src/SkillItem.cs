/*
 * Shows one skill row with level-up buttons and a hidden panel of 10x and 100x buttons. Each press
 * runs InputMultiLv, then forwards index to cmpSkillMgr. Three presses, each within about two
 * seconds of the last, open goGroupLvUp. While the panel is open, every press renews a two-second
 * timer. A coroutine counts that timer down and closes the panel when it runs out; OnEnable resets
 * all of this state and restarts the coroutine, and OnDisable stops it.
 */
using System.Collections;
using UnityEngine;

public class SkillItem : MonoBehaviour
{
    #region Protected Declare
    protected bool bLoading = false;
    protected bool bMultiLvOpen = false;
    /// <summary>
    /// Presses counted while the panel is closed; reset to 0 when the timer expires or CloseMultiLv
    /// runs.
    /// </summary>
    protected int iMultiLvCnt = 0;
    /// <summary>
    /// Seconds left before the count resets and an open panel closes; 0 means no countdown is
    /// running.
    /// </summary>
    protected float fMultiLvTick = 0f;
    #endregion
    #region Public Declare
    [HideInInspector]
    public int index;
    public UISprite imgSelf;
    public UILabel lblName;
    public UILabel lblEffect;
    public UILabel lblLevel;
    public UILabel lblUpgradePrice;
    public UILabel lblAddEfc;
    public UITable tblLevel;
    public UITable tblPrice;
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
    public PlayAudioSource plasBtnUpgrade;
    public GameObject goBtnLevelUp;
    public GameObject goBtnLevelUpFake;
    public TweenAlpha levelUpEfc;

    [HideInInspector]
    public SkillMgr cmpSkillMgr;
    #endregion

    /// <summary>
    /// Resets to a closed panel before starting the countdown loop, so a re-enabled row never shows
    /// a stale panel or count.
    /// </summary>
    protected void OnEnable()
    {
        CloseMultiLv();
        StartCoroutine(CheckMultiLv());
    }

    protected void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Subtracts a fixed 0.1 per step regardless of the actual wait. WaitForSeconds uses scaled
    /// time, so the countdown halts while Time.timeScale is 0.
    /// </summary>
    protected IEnumerator CheckMultiLv()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            if(fMultiLvTick > 0f)
            {
                fMultiLvTick -= 0.1f;
                if(fMultiLvTick <= 0f)
                {
                    iMultiLvCnt = 0;
                    if(bMultiLvOpen)
                    {
                        goGroupLvUp.SetActive(false);
                        bMultiLvOpen = false;
                    }
                }
            }
        }
    }

    public bool GetMultiOpen()
    {
        return bMultiLvOpen;
    }

    /// <summary>
    /// Example with the panel closed: presses at 0 s, 1 s and 2.5 s open it on the third press. If
    /// the gap between presses exceeds about 2 s, the count drops to 0 and the next press counts as
    /// 1.
    /// </summary>
    protected void InputMultiLv()
    {
        if(bMultiLvOpen)
        {
            fMultiLvTick = 2f;
        }
        else
        {
            fMultiLvTick = 2f;
            iMultiLvCnt += 1;
            if(iMultiLvCnt >= 3)
            {
                goGroupLvUp.SetActive(true);
                bMultiLvOpen = true;
            }
        }
    }

    /// <summary>
    /// Clears the timer and count as well as hiding the panel, so the next press starts a fresh
    /// sequence of three.
    /// </summary>
    public void CloseMultiLv()
    {
        fMultiLvTick = 0f;
        iMultiLvCnt = 0;
        bMultiLvOpen = false;
        goGroupLvUp.SetActive(false);
    }

    public void SetSound(AudioSource asUseGold)
    {
        plasBtnUpgrade.audioSource = asUseGold;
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

    /// <summary>
    /// Type 0 treats faddefc as thousandths and prints a one-decimal percentage: 25 becomes 0.025,
    /// shown as about '+2.5%' depending on culture. Type 1 truncates and groups, so 1234.9 gives
    /// '+1,234'. Other types leave the label unchanged.
    /// </summary>
    public void SetAddEffect(int itype, float faddefc)
    {
        switch(itype)
        {
            case 0:
                lblAddEfc.text = string.Format("+{0:P1}", faddefc / 1000f);
                break;
            case 1:
                lblAddEfc.text = string.Format("+{0:#,0}", (int)faddefc);
                break;
            default:
                break;
        }
    }

    public void SetPrice(string price, string price10, string price100)
    {
        lblUpgradePrice.text = price;
        tblPrice.repositionNow = true;
        lblLvUp10.text = price10;
        tblPrice10.repositionNow = true;
        lblLvUp100.text = price100;
        tblPrice100.repositionNow = true;

    }

    public void SetEffect(string strdesc)
    {
        lblEffect.text = strdesc;
    }

    public void SetLevel(int ilevel)
    {        
        lblLevel.text =  string.Format("Lv.{0:#,0}", ilevel);
        tblLevel.repositionNow = true;
    }

    /// <summary>
    /// Each real button has a fake twin shown exactly when it is unavailable, so one of each pair
    /// is always visible.
    /// </summary>
    public void SetLevelUpBtn(bool bupgrade, bool bupgrade10, bool bupgrade100)
    {
        goBtnLevelUp.SetActive(bupgrade);
        goBtnLevelUpFake.SetActive(!bupgrade);
        goBtnLv10.SetActive(bupgrade10);
        goBtnLv10Fake.SetActive(!bupgrade10);
        goBtnLv100.SetActive(bupgrade100);
        goBtnLv100Fake.SetActive(!bupgrade100);
    }

    /// <summary>
    /// Resetting before PlayForward replays the whole fade on repeated level-ups; EndLevelUpEfc
    /// hides it.
    /// </summary>
    public void ShowLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(true);
        levelUpEfc.ResetToBeginning();
        levelUpEfc.PlayForward();
    }

    public void EndLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(false);
    }

    #region Event Function
    public void BtnUpgradePressed()
    {
        InputMultiLv();

        cmpSkillMgr.BtnLvUpPressed(index);
    }

    /// <summary>
    /// Presses on the 10x and 100x buttons also count toward and renew the multi-level timer.
    /// </summary>
    public void BtnUpgrade10Pressed()
    {
        InputMultiLv();
		
        cmpSkillMgr.BtnLvUp10Pressed(index);
    }

    public void BtnUpgrade100Pressed()
    {
        InputMultiLv();

        cmpSkillMgr.BtnLvUp100Pressed(index);
    }
    #endregion
}
