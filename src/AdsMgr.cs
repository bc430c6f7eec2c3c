/*
 * Runs rewarded ads and routes each outcome to the feature that asked for it. ShowRewardAds stores
 * the reward context in static fields and picks an available network, falling back to Unity Ads.
 * It then counts the showing in PlayerPrefs and starts the ad. The public Invoke* methods call the
 * matching finish handler after 0.3 seconds, and all of them end in OnAdsFinished. On success,
 * OnAdsFinished updates the ads counter, cards and achievement progress. It then dispatches on
 * iRewardType to the fairy, shop, drink or NewResAdsSuccess handler, while B_ADS_PLAY and
 * goCoverAds mark the time an ad is in progress.
 */
using UnityEngine;

public class AdsMgr : MonoBehaviour
{

    public enum eAdsFinish
    {
        Fail,
        Skip,
        Success
    }

    public const int AD_Admob = 0;
    public const int AD_UnityAds = 1;

    public GameObject goCoverAds;

    /// <summary>
    /// Number of ads started, kept in PlayerPrefs under "showadscnt" and restored in Start.
    /// </summary>
    protected int iAdsShowCnt;

    /* ads id */
    public const int ADS_TYPE_FAIRY = 0;
    public const int ADS_TYPE_SHOP = 3;
    public const int ADS_TYPE_SURPRISE = 4; 
    public const int ADS_TYPE_RES = 5;

    public const string ZN_FAIRY = "fairy";
    public const string ZN_SURPRISE = "drink";
    public const string ZN_SHOP_GOLD = "shop_gold";
    public const string ZN_SHOP_DIA = "shop_dia";
    public const string ZN_SHOP_ETC = "shop_etc";
    public const string ZN_RES = "newres";
    /* end  ads id */

    //not save
    public static bool B_ADS_PLAY;
    /// <summary>
    /// Reward context for the ad in progress. It is static, so OnAdsFinished reads whatever the
    /// last ShowRewardAds call stored.
    /// </summary>
    protected static string strZoneName = string.Empty;
    protected static int iRewardType;
    protected static int iRewardIndex1;
    protected static int iRewardIndex2;

    [Header("Manager Component")]
    public CookMgr cmpCookMgr;
    public KitchenMgr cmpKitchenMgr;
    public ManageMgr cmpManageMgr;
    public ShopMgr cmpShopMgr;
    public DrinkMgr cmpDrinkMgr;
    public CustomMgr cmpCustomMgr;
    public AchieveMgr cmpAchieveMgr;
    public UIGame cmpUIGame;
    public ConnectDBMgr cmpConnectDBMgr;

    // Use this for initialization
    void Start()
    {
        iAdsShowCnt = PlayerPrefs.GetInt("showadscnt", 0);
        InitAdmob();
        InitUnityAds();
        if(goCoverAds != null)
            goCoverAds.SetActive(false);
    }

    /// <summary>
    /// Once 30 or more ads have been started, a request with no ad available is treated as a
    /// success.
    /// </summary>
    protected bool CheckAdsCnt()
    {
        return iAdsShowCnt >= 30;
    }

    protected void AddAdsCnt()
    {
        iAdsShowCnt++;
        // Saved at once so the count survives a restart.
        PlayerPrefs.SetInt("showadscnt", iAdsShowCnt);
        PlayerPrefs.Save();
    }

    public void ResetAdsCnt()
    {
        PlayerPrefs.SetInt("showadscnt", 0);
        PlayerPrefs.Save();
        iAdsShowCnt = 0;
    }

    /// <summary>
    /// Each of these requests a shop reward through ShowRewardAds with fixed indices.
    /// </summary>
    public void TestUAGold()
    {
        ShowRewardAds(AD_Admob, ADS_TYPE_SHOP, AdsMgr.ZN_SHOP_GOLD, 2, 0, "rewardedVideo");
    }

    public void TestUADia()
    {
        ShowRewardAds(AD_Admob, ADS_TYPE_SHOP, AdsMgr.ZN_SHOP_DIA, 1, 0, "rewardedVideo");
    }

    public void TestMediation()
    {
        ShowRewardAds(AD_Admob, ADS_TYPE_SHOP, AdsMgr.ZN_SHOP_DIA, 1, 0, "");
    }

    public void ShowRewardAds(int adstype, int itype, string zonename, int irewindex1 = 0, int irewindex2 = 0, string zoneid = "")
    {
        // The context is stored before the availability check because the no-ad path below calls
        // OnAdsFinished, which reads it.
        B_ADS_PLAY = true;
        strZoneName = zonename;
        iRewardType = itype;
        iRewardIndex1 = irewindex1;
        iRewardIndex2 = irewindex2;

        // If the requested network has nothing, Unity Ads with PID_Reward is tried. If that fails
        // too, the result is decided by the started-ads count, and nothing is counted or shown.
        if (!GetAdsAvailable(adstype, zoneid))
        {
            adstype = AD_UnityAds;
            zoneid = UnityAdsManager.PID_Reward;
            if (!GetAdsAvailable(adstype, zoneid))
            {
                if (CheckAdsCnt())
                {
                    OnAdsFinished(eAdsFinish.Success);
                }
                else
                {
                    OnAdsFinished(eAdsFinish.Fail);
                }
                return;
            }
        }
        // Counted only when an ad is actually about to be shown.
        AddAdsCnt();
        cmpConnectDBMgr.UpdateDataAndTime();        
        if (goCoverAds != null)
            goCoverAds.SetActive(true);
        
        switch (adstype)
        {
            case AD_Admob:
                B_ADS_PLAY = true;
                AdmobManager.Instance.ShowAds();
                break;
            case AD_UnityAds:
                B_ADS_PLAY = true;
                UnityAdsManager.Instance.ShowAds(zoneid);
                break;
            default:
                if (goCoverAds != null)
                    goCoverAds.SetActive(false);
                B_ADS_PLAY = false;
                break;
        }
    }

    public void InvokeAdsFinishSucc()
    {
        // Invoke finds the target by its name string, so renaming these handlers breaks the call
        // without a compile error.
        Invoke("OnAdsFinishedSucc", 0.3f);
    }

    public void InvokeAdsFinishSkip()
    {
        Invoke("OnAdFinishedSkip", 0.3f);
    }

    public void InvokeAdsFinishFail()
    {
        Invoke("OnAdsFinishedFail", 0.3f);
    }

    protected void OnAdsFinishedSucc()
    {
        OnAdsFinished(eAdsFinish.Success);
    }

    protected void OnAdFinishedSkip()
    {
        OnAdsFinished(eAdsFinish.Skip);
    }

    protected void OnAdsFinishedFail()
    {
        OnAdsFinished(eAdsFinish.Fail);
    }

    public void OnAdsFinished(eAdsFinish eads)
    {
        // B_ADS_PLAY stays true while the reward handlers run and is cleared at the end.
        B_ADS_PLAY = true;
        AnalyticsMgr.EventShowAds(strZoneName);
        switch (eads)
        {
            case eAdsFinish.Success:
                TCDataMgr.playData.AdsCount++;
                Singleton<TCDataMgr>.Instance.CheckCard(14);
                // Lets the ads-watched achievement re-check its progress after AdsCount rises.
                cmpAchieveMgr.ReInitItem(AchieveMgr.TYPE_Ads);
                LBACGCMgr.Instance.SaveACScore(3, (int)TCDataMgr.playData.AdsCount, 1);
                // ADS_TYPE_RES is handled only on success; skip and fail have no case for it.
                switch(iRewardType)
                {
                    case ADS_TYPE_FAIRY:
                        cmpUIGame.OpenPanelFairyR(true);
                        break;
                    case ADS_TYPE_SHOP:
                        cmpShopMgr.ShopAdsComplete(iRewardIndex1, iRewardIndex2);
                        break;
                    case ADS_TYPE_SURPRISE:
                        if(cmpDrinkMgr != null)
                            cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 1);
                        break;
                    case ADS_TYPE_RES:
                        cmpUIGame.NewResAdsSuccess();
                        break;
                }
                break;
            case eAdsFinish.Skip:
                switch (iRewardType)
                {
                    case ADS_TYPE_FAIRY:
                        cmpUIGame.BtnFairyNoPressed();
                        break;
                    case ADS_TYPE_SHOP:
                        cmpShopMgr.ShopBuyFail(iRewardIndex1, iRewardIndex2);
                        break;
                    case ADS_TYPE_SURPRISE:
                        if(cmpDrinkMgr != null)
                            cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 0);
                        break;
                }
                break;
            case eAdsFinish.Fail:
                switch (iRewardType)
                {
                    case ADS_TYPE_FAIRY:
                        cmpUIGame.BtnFairyNoPressed();
                        break;
                    case ADS_TYPE_SHOP:
                        cmpShopMgr.ShopBuyFail(iRewardIndex1, iRewardIndex2);
                        break;
                    case ADS_TYPE_SURPRISE:
                        if(cmpDrinkMgr != null)
                            cmpDrinkMgr.EventRewardReopen(iRewardIndex1, 0);
                        break;
                }
                // On failure the message is shown after the requester's failure handler has run.
                cmpUIGame.OpenPanelMessage(LocalizationText.GetText("msg_adsfail"));
                break;
        }
        B_ADS_PLAY = false;
        if (goCoverAds != null)
            goCoverAds.SetActive(false);
    }

    /// <summary>
    /// No internet reachability means no ad, whatever the network. Unknown ad types also give
    /// false.
    /// </summary>
    public static bool GetAdsAvailable(int adstype, string zoneid = "")
    {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            return false;
        switch (adstype)
        {
            case AD_Admob:
                return AdmobManager.GetAdsAvailable();
            case AD_UnityAds:
                return UnityAdsManager.GetAdsAvailable(zoneid);
            default:
                return false;
        }
    }

    protected void InitAdmob()
    {
        AdmobManager.Instance.InitCmp(this);
    }

    protected void InitUnityAds()
    {
        UnityAdsManager.Instance.InitCmp(this);
    }
}
