/*
 * Keeps one UnityAdsManager: Instance returns the cached one, else one found in the scene, else a
 * new GameObject carrying it. Awake keeps that object across scene loads, and AdsMgr registers
 * itself through InitCmp.
 */
using UnityEngine;

public class UnityAdsManager : MonoBehaviour
{
    private static UnityAdsManager _instance;

    protected AdsMgr cmpAdsMgr;

    public const string UnityAds_ID = "UNITY_ADS_GAME_ID";
    /// <summary>
    /// AdsMgr falls back to this zone id when the requested network has no ad.
    /// </summary>
    public const string PID_Reward = "rewardedVideo";

    public static UnityAdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(UnityAdsManager)) as UnityAdsManager;
                if (_instance == null)
                    _instance = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    public void InitCmp(AdsMgr adsmgr)
    {
        cmpAdsMgr = adsmgr;
    }
    
    public void ShowAds(string zoneId)
    {
    }

    public static bool GetAdsAvailable(string zoneId)
    {
        return false;
    }
}
