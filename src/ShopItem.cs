/*
 * Presents one shop entry. The owner assigns the indices and cmpShopMgr, fills icon, texts and
 * prices through the setters, and calls SetBtnAvailable to choose the visible widgets. Those
 * widgets are the buy, upgrade, completed or max states. A buy press forwards ishoptype and
 * ishopindex to ShopMgr.BtnBuyShopPressed, guarded by bLoading. SetBuyTime switches the ads button
 * and a countdown, and ShowBuyEfc replays an alpha tween.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    #region Protected Declare
    /// <summary>
    /// True while SetBtnAvailable runs and while a buy press is being forwarded; the press handlers
    /// return early while it is set, so a re-entrant press during those calls is dropped.
    /// </summary>
    protected bool bLoading = false;
    #endregion
    #region Public Declare
    [HideInInspector]
    public int index;
    /// <summary>
    /// Sent with ishopindex to ShopMgr.BtnBuyShopPressed to identify this entry.
    /// </summary>
    [HideInInspector]
    public int ishoptype;
    [HideInInspector]
    public int ishopindex;
    [HideInInspector]
    public int ilefttimeindex;
    /// <summary>
    /// Drag-scroll components switched together by SetDraggable.
    /// </summary>
    public UIDragScrollView[] arDragSV;

    public UISprite ui2dIcon;
    public UILabel lblLevel;
    public UILabel lblName;
    public UILabel lblDesc;
    public UILabel lblBuyComp;
    public UILabel lblBuyMax;
    public UILabel lblBuyCash;
    public UILabel lblBuyDia;
    public UILabel lblBuyAds;
    public UILabel lblBuyTime;
    public UILabel lblUpgradeDia;
    public UILabel lblAddEfcDia;

    public UITable tblNameLv;
    public UITable tblBuyDia;
    public UITable tblBuyAds;
    public UITable tblUpgradeDia;

    public GameObject goBtnCash;
    public GameObject goBtnDia;
    public GameObject goBtnAds;
    public GameObject goTimeBuy;
    public GameObject goBtnUpgradeDia;
    public GameObject goBtnUpgradeDiaFake;
    public GameObject goBuyComp;
    public GameObject goBuyMax;
    public GameObject goGroupUpgradeDia;
    public GameObject goBtnHide;
    public GameObject goPrepFake;

    public TweenAlpha buyEfc;

    public PlayAudioSource plasBtnBuyCash;
    public PlayAudioSource plasBtnBuyDia;
    public PlayAudioSource plasBtnBuyAds;
    public PlayAudioSource plasBtnUpgradeDia;
    public PlayAudioSource plasBtnHide;

    [HideInInspector]
    public ShopMgr cmpShopMgr;
    #endregion

    /// <summary>
    /// The cash and dia buttons, including the dia upgrade, play the spending sounds; the ads and
    /// hide buttons share the common sound.
    /// </summary>
    public void SetSound(AudioSource asUseCash, AudioSource asUseDia, AudioSource asCommon)
    {
        plasBtnBuyCash.audioSource = asUseCash;
        plasBtnBuyDia.audioSource = asUseDia;
        plasBtnBuyAds.audioSource = asCommon;
        plasBtnUpgradeDia.audioSource = asUseDia;
        plasBtnHide.audioSource = asCommon;
    }

    /// <summary>
    /// tblBuyAds is flagged to reposition because the ads label can change width with the language.
    /// </summary>
    public void ChangeLanguage()
    {
        lblBuyComp.text = LocalizationText.GetText("all_buycomp");
        lblBuyMax.text = LocalizationText.GetText("all_max");
        lblBuyAds.text = LocalizationText.GetText("all_ads");

        tblBuyAds.repositionNow = true;
    }

    /// <summary>
    /// The label shows only when bshow is true and the level is positive, but its text is set
    /// either way. Under an English culture, 12345 prints as 'Lv.12,345'. The table repositions
    /// because the label may appear, vanish or change width.
    /// </summary>
    public void SetLevel(int ilevel, bool bshow)
    {
        lblLevel.gameObject.SetActive(bshow && ilevel > 0);
        lblLevel.text =  string.Format("Lv.{0:#,0}", ilevel);
        tblNameLv.repositionNow = true;
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    public void SetDesc(string strdesc)
    {
        lblDesc.text = strdesc;
    }

    public void SetIcon(string strpath)
    {
        ui2dIcon.spriteName = strpath;
    }

    /// <summary>
    /// The cash label keeps two decimals, so 1234.5 becomes '$1,234.50'. The dia label rounds by
    /// adding 0.5 and truncating: 12.5 gives 13 and 12.4 gives 12. The upgrade label copies the dia
    /// text.
    /// </summary>
    public void SetPrice(float buyprice)
    {
        lblBuyCash.text = string.Format("${0:#,0.00}", buyprice);
        lblBuyDia.text = string.Format("{0:#,0}", (int)(buyprice + 0.5f));
        lblUpgradeDia.text = lblBuyDia.text;

        tblBuyDia.repositionNow = true;
        tblUpgradeDia.repositionNow = true;
    }

    /// <summary>
    /// Writes one preformatted string to all three price labels with no currency sign added.
    /// </summary>
    public void SetPrice(string price)
    {
        lblBuyCash.text = price;
        lblBuyDia.text = price;
        lblUpgradeDia.text = lblBuyDia.text;

        // Both tables reposition since the new text can differ in width.
        tblBuyDia.repositionNow = true;
        tblUpgradeDia.repositionNow = true;
    }

    public void SetEffectAdd(string addefc)
    {
        lblAddEfcDia.text = addefc;
    }

    public void SetBtnHideAvailable(bool bhide, int ilevel = 0)
    {
        goBtnHide.SetActive(false);
    }    

    /// <summary>
    /// Chooses the visible action widgets for ibuytype. When ibuymulti is 0 the buy button stays
    /// visible whatever ibuycount is. Otherwise the button shows only while ibuycount is below 1,
    /// and goBuyComp replaces it afterwards. ilevel and imaxlevel matter only for BUY_DIA.
    /// </summary>
    public void SetBtnAvailable(int ibuytype, int ibuymulti, int ibuycount, int ilevel = 0, int imaxlevel = 0)
    {
        bLoading = true;

        switch (ibuytype)
        {
            case ShopMgr.BUY_CASH: // cash type
                goBtnDia.SetActive(false);
                goBtnAds.SetActive(false);
                goTimeBuy.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyMax.SetActive(false);

                if (ibuymulti.Equals(0))
                {
                    goBtnCash.SetActive(true);
                    goBtnCash.SetActive(true);
                    goPrepFake.SetActive(false);
                    goBuyComp.SetActive(false);
                }
                else
                {
                    goBtnCash.SetActive(ibuycount < 1);
                    // goBuyComp is derived from the button's own active flag, so exactly one of
                    // the two is visible.
                    goBuyComp.SetActive(!goBtnCash.activeSelf);
                    goBtnCash.SetActive(ibuycount < 1);
                    goBuyComp.SetActive(!goBtnCash.activeSelf);
                    goPrepFake.SetActive(false);
                }
                break;

            case ShopMgr.BUY_DIA: // dia type
                goBtnCash.SetActive(false);
                goBtnAds.SetActive(false);
                goTimeBuy.SetActive(false);
                goPrepFake.SetActive(false);

                // A nonzero imaxlevel selects the levelled path; 0 falls through to the one-off
                // dia purchase in the else branch.
                if (imaxlevel != 0)
                {
                    // A level below 1 shows only the dia buy button.
                    if (ilevel < 1)
                    {
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(false);
                        goBtnDia.SetActive(true);
                        goBtnUpgradeDia.SetActive(false);
                        goBtnUpgradeDiaFake.SetActive(false);
                        goGroupUpgradeDia.SetActive(false);
                    }
                    else if (imaxlevel > 0 && ilevel >= imaxlevel)
                    {
                        goBtnDia.SetActive(false);
                        goBtnUpgradeDia.SetActive(false);
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(true);
                        goBtnUpgradeDiaFake.SetActive(false);
                        goGroupUpgradeDia.SetActive(false);
                    }
                    else
                    {
                        goBuyComp.SetActive(false);
                        goBuyMax.SetActive(false);

                        // Below the cap, ibuymulti 0 keeps the plain dia button; any other value
                        // shows the upgrade button and its group instead.
                        if (ibuymulti.Equals(0))
                        {
                            goBtnDia.SetActive(true);
                            goBtnUpgradeDia.SetActive(false);
                            goBtnUpgradeDiaFake.SetActive(false);
                            goGroupUpgradeDia.SetActive(false);
                        }
                        else
                        {
                            goBtnDia.SetActive(false);
                            goBtnUpgradeDia.SetActive(true);
                            goBtnUpgradeDiaFake.SetActive(false);
                            goGroupUpgradeDia.SetActive(true);
                        }
                    }
                }
                else
                {
                    goBtnCash.SetActive(false);
                    goBtnUpgradeDia.SetActive(false);
                    goBtnUpgradeDiaFake.SetActive(false);
                    goGroupUpgradeDia.SetActive(false);
                    goBuyMax.SetActive(false);

                    // Same one-time-or-repeat rule as the cash case, applied to the dia button.
                    if (ibuymulti.Equals(0))
                    {
                        goBtnDia.SetActive(true);
                        goBuyComp.SetActive(false);
                    }
                    else
                    {
                        goBtnDia.SetActive(ibuycount < 1);
                        goBuyComp.SetActive(!goBtnDia.activeSelf);
                    }
                }
                break;

            // goBtnAds and goTimeBuy are left untouched here; SetBuyTime chooses between them.
            case ShopMgr.BUY_ADS:
                goBtnCash.SetActive(false);
                goBtnDia.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyComp.SetActive(false);
                goBuyMax.SetActive(false);
                goPrepFake.SetActive(false);
                break;

            // Any unknown buy type hides every action and shows only the completed marker.
            default:
                goBtnCash.SetActive(false);
                goBtnDia.SetActive(false);
                goBtnAds.SetActive(false);
                goBtnUpgradeDia.SetActive(false);
                goBtnUpgradeDiaFake.SetActive(false);
                goGroupUpgradeDia.SetActive(false);
                goBuyComp.SetActive(true);
                goBuyMax.SetActive(false);
                goPrepFake.SetActive(false);
                break;
        }

        bLoading = false;
    }

    /// <summary>
    /// Enabling or disabling every drag-scroll component decides whether drags on this entry move
    /// its scroll view.
    /// </summary>
    public void SetDraggable(bool bdraggable)
    {
        for(int i = 0; i < arDragSV.Length; ++i)
        {
            arDragSV[i].enabled = bdraggable;
        }
    }

    /// <summary>
    /// Prints two-digit fields, so 3 minutes 7 seconds gives '03:07'. Only when both values are
    /// below 1, as at 00:00, does the ads button replace the countdown.
    /// </summary>
    public void SetBuyTime(int imin, int isec)
    {
        lblBuyTime.text = string.Format("{0:00}:{1:00}", imin, isec);

        if (isec < 1 && imin < 1)
        {
            goBtnAds.SetActive(true);
            goTimeBuy.SetActive(false);
        }
        else
        {
            goBtnAds.SetActive(false);
            goTimeBuy.SetActive(true);
        }
    }

    /// <summary>
    /// Resetting before PlayForward replays the full fade on every call; EndLevelUpEfc hides the
    /// same object.
    /// </summary>
    public void ShowBuyEfc()
    {
        buyEfc.gameObject.SetActive(true);
        buyEfc.ResetToBeginning();
        buyEfc.PlayForward();
    }
    public void EndLevelUpEfc()
    {
        buyEfc.gameObject.SetActive(false);
    }

    #region Event Function
    /// <summary>
    /// bLoading is cleared once the call returns, so the guard covers only the synchronous call
    /// into ShopMgr.
    /// </summary>
    public void BtnBuyShopPressed()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;
        cmpShopMgr.BtnBuyShopPressed(ishoptype, ishopindex);
        bLoading = false;
    }

    public void BtnHideShopPressed()
    {
        if (bLoading)
        {
            return;
        }

        bLoading = true;
        bLoading = false;
    }
    #endregion
}
