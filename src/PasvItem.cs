using UnityEngine;

/// <summary>
/// Certificate passive row. Locked below its open level, upgraded with diamonds up to level 20;
/// the upgrade button reports the row index to CertMgr.
/// </summary>
public class PasvItem : MonoBehaviour
{
    #region Public Declare
    [HideInInspector]
    public int index;
    public UISprite imgSelf;
    public UILabel lblName;
    public UILabel lblDesc;
    public UILabel lblLevel;
    public UILabel lblOpenLv;
    public UILabel lblAddEfc;
    public UILabel lblPrice;
    public UITable tblPrice;
    public UILabel lblMax;
    public GameObject goLock;
    public GameObject goBtnUpgrade;
    public GameObject goMax;
    public PlayAudioSource plasBtnUpgrade;

    [HideInInspector]
    public CertMgr cmpCertMgr;
    #endregion

    public void ChangeLanguage()
    {
        lblMax.text = LocalizationText.GetText("all_max");
    }

    public void SetSound(AudioSource asUseDia)
    {
        plasBtnUpgrade.audioSource = asUseDia;
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    public void SetIcon(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    public void SetDesc(string strdesc)
    {
        lblDesc.text = strdesc;
    }

    public void SetLevel(int ilevel)
    {
        lblLevel.text = string.Format("Lv.{0:#,0}", ilevel);
    }

    /// <summary>
    /// The cook level that unlocks the passive, shown on the lock.
    /// </summary>
    public void SetOpenLv(int iopenlv)
    {
        lblOpenLv.text = string.Format("Lv.{0:#,0}", iopenlv);
    }

    /// <summary>
    /// Effects are stored like TCDataMgr.SetPasvBonus reads them: type 0 in thousandths, shown as a
    /// percentage (5 gives "+0.5%"), other types in tenths (5 gives "+0.5").
    /// </summary>
    public void SetAddEffect(int itype, int iaddefc)
    {
        if(itype == 0)
        {
            lblAddEfc.text = string.Format("+{0:P1}", iaddefc / 1000f);
        }
        else
        {
            lblAddEfc.text = string.Format("+{0}", iaddefc / 10f);
        }
    }

    public void SetPrice(string strprice)
    {
        lblPrice.text = strprice;
        tblPrice.repositionNow = true;
    }

    /// <summary>
    /// benable: unlocked (level 1 or more); bmax: at the top level, so the button gives way to the
    /// max label.
    /// </summary>
    public void SetItemEnable(bool benable, bool bmax)
    {
        goLock.SetActive(!benable);
        goBtnUpgrade.SetActive(benable && !bmax);
        goMax.SetActive(bmax);
    }

    #region Event Function
    public void BtnUpgradePressed()
    {
        cmpCertMgr.BtnUpgradePasv(index);
    }
    #endregion
}
