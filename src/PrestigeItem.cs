using UnityEngine;

/// <summary>
/// Prestige shop row. The buy button shows before the first purchase and the upgrade button after;
/// both send the row index to PrestigeMgr.UpgradePrestigeItem.
/// </summary>
public class PrestigeItem : MonoBehaviour
{
    #region Public Declare
    [HideInInspector]
    public int index;
    public UIDragScrollView[] arDragSV;
    public UISprite imgSelf;
    public UILabel lblName;
    public UILabel lblLevel;
    public UILabel lblDesc;
    public UILabel lblDescNext;
    public UILabel lblEffectAdd;
    public UILabel lblPrice;
    public UITable tblPrice;
    public GameObject goLock;
    public GameObject goBtnBuy;
    public GameObject goBtnUpgrade;
    public GameObject goBtnUpgradeFake;
    public PlayAudioSource plasBtnBuy;
    public PlayAudioSource plasBtnUpgrade;
    public TweenAlpha levelUpEfc;

    [HideInInspector]
    public PrestigeMgr cmpPrestigeMgr;
    #endregion

    public void SetSound(AudioSource asUsePrestige)
    {
        plasBtnBuy.audioSource = asUsePrestige;
        plasBtnUpgrade.audioSource = asUsePrestige;
    }

    public void SetIcon(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    public void SetLevel(int ilevel)
    {
        lblLevel.text = string.Format("Lv.{0:#,0}", ilevel);
    }

    /// <summary>
    /// The current effect and the next level's; strnext is empty when there is no next level.
    /// </summary>
    public void SetDesc(string strdesc, string strnext)
    {
        lblDesc.text = strdesc;
        lblDescNext.text = strnext;
    }

    public void SetEffectAdd(string strefc)
    {
        lblEffectAdd.text = strefc;
    }

    public void SetPrice(string strprice)
    {
        lblPrice.text = strprice;
        tblPrice.repositionNow = true;
    }

    /// <summary>
    /// bavail is false at the top level, where a disabled button stands in; bopen tells whether the
    /// item has been bought (upgrade) or not yet (buy).
    /// </summary>
    public void SetUpgradeBtn(bool bavail, bool bopen)
    {
        goBtnBuy.SetActive(bavail && !bopen);
        goBtnUpgrade.SetActive(bavail && bopen);
        goBtnUpgradeFake.SetActive(!bavail);
    }

    public void SetAvailableLock(bool bavail)
    {
        goLock.SetActive(!bavail);
    }

    public void SetDraggable(bool bdraggable)
    {
        for(int i = 0; i < arDragSV.Length; ++i)
        {
            arDragSV[i].enabled = bdraggable;
        }
    }

    /// <summary>
    /// Tweens do not report their end here, so the effect hides itself after the tween's duration.
    /// </summary>
    public void ShowLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(true);
        levelUpEfc.ResetToBeginning();
        levelUpEfc.PlayForward();
        CancelInvoke("EndLevelUpEfc");
        Invoke("EndLevelUpEfc", levelUpEfc.duration);
    }

    public void EndLevelUpEfc()
    {
        levelUpEfc.gameObject.SetActive(false);
    }

    #region Event Function
    public void BtnUpgradePressed()
    {
        cmpPrestigeMgr.UpgradePrestigeItem(index);
    }
    #endregion
}
