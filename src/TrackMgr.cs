/*
 * Keeps one TrackMgr alive across scenes, created on first access through Instance, and exposes
 * public key strings and integer currency constants to callers.
 */
using UnityEngine;

public class TrackMgr : MonoBehaviour
{
    public const string APP_KEY = "YOUR_APP_KEY";
    public const string HASH_KEY = "YOUR_HASH_KEY";

    public const int CUR_USD = 0;
    public const int CUR_KRW = 1;

	#region Private
	private static TrackMgr _instance = null;
    #endregion

    #region Properties

    public static TrackMgr Instance
    {
        get
        {
            if(_instance == null)
            {
                // An existing TrackMgr in the scene is reused; a new GameObject with the component
                // is created only when none is found.
                _instance = FindObjectOfType(typeof(TrackMgr)) as TrackMgr;
                if(_instance == null)
                {
					_instance = new GameObject("IgaMgr").AddComponent<TrackMgr>();
                }
            }
            return _instance;
        }
    }
    #endregion

    #region Unity Lifecycle
    void Awake()
    {
        // Keeps the object across scene loads, so Instance goes on returning the same component.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start ()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
        }
        else
        {
        }
    }

    public void HaveExperience(bool bFirst, string userActivity, string subActivity = null)
    {
    }

    public void CompleteIAP(string productID, double price, int iCurrency)
    {
    }

    #endregion

    
}
