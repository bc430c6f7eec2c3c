/*
 * Manages one rewarded video ad for the whole app. A persistent singleton starts loading an ad on
 * Start, and ShowAds plays it only once it has loaded. The ad's events set a shared reward flag,
 * and that flag decides which AdsMgr callback runs when the ad closes. GetAdsAvailable and
 * OnAdClosed start a new load whenever no ad is ready, so loading is retried on demand, and the ad
 * state lives in statics shared by every instance.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
	public static AdmobManager Instance{
		get { 
			// check if the instance exists, if not - create
			if( _instance == null ) {
				// Looks for an existing component before creating one, so a manager placed in the
				// scene is reused rather than duplicated.
				_instance = GameObject.FindObjectOfType (typeof(AdmobManager)) as AdmobManager;
				if( _instance == null )
					_instance = new GameObject ("AdmobManager").AddComponent< AdmobManager > ();
			}
			return _instance; 
		}
	}

	private static AdmobManager _instance = null;
	protected AdsMgr cmpAdsMgr;

	public const string AdUnitID = "ca-app-pub-0000000000000000/0000000000";

	protected static RewardBasedVideoAd rewardBasedVideo;
	/// <summary>
	/// Stops handlers being attached twice to the shared ad object, because InitAds runs again on
	/// every reload.
	/// </summary>
	protected static bool rewardBasedEventHandlersSet;
	protected static bool B_REWARD = false;

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
		InitAds ();	
	}

	/// <summary>
	/// Clearing the statics makes GetAdsAvailable reinitialise through a new instance, which then
	/// adds its own handlers in place of this one's.
	/// </summary>
	void OnDestroy()
	{
		if (rewardBasedVideo != null && rewardBasedEventHandlersSet) {
			rewardBasedVideo.OnAdLoaded -= OnAdLoaded;
			rewardBasedVideo.OnAdFailedToLoad -= OnAdFailedToLoad;
			rewardBasedVideo.OnAdOpening -= OnAdOpening;
			rewardBasedVideo.OnAdRewarded -= OnAdRewarded;
			rewardBasedVideo.OnAdClosed -= OnAdClosed;
			rewardBasedVideo.OnAdLeavingApplication -= AdLeavingApplication;
		}
		rewardBasedEventHandlersSet = false;
		rewardBasedVideo = null;
	}

	public void InitCmp(AdsMgr adsmgr)
	{
		cmpAdsMgr = adsmgr;
	}

	protected void InitAds ()
	{
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		if (!rewardBasedEventHandlersSet) {
			rewardBasedVideo.OnAdLoaded += OnAdLoaded;
			rewardBasedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
			rewardBasedVideo.OnAdOpening += OnAdOpening;
			rewardBasedVideo.OnAdRewarded += OnAdRewarded;
			rewardBasedVideo.OnAdClosed += OnAdClosed;
			rewardBasedVideo.OnAdLeavingApplication += AdLeavingApplication;
			rewardBasedEventHandlersSet = true;
		}
		AdRequest request = new AdRequest.Builder ().Build ();
		rewardBasedVideo.LoadAd (request, AdUnitID);

	}

	public void ShowAds()
	{
		if (GetAdsAvailable ()) {
			rewardBasedVideo.Show ();
		}
	}

	public void OnAdLoaded(object sender, EventArgs e)
	{
		Debug.Log ("Admob OnAdLoaded");
	}

	public void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{
		Debug.Log ("Admob OnAdFailedToLoad : " + e.Message);
	}

	void OnAdOpening(object sender, EventArgs e)
	{
		// Cleared when the ad opens so a reward from an earlier showing cannot count for this one.
		B_REWARD = false;
	}

	public void OnAdRewarded(object sender, Reward e)
	{
		B_REWARD = true;
	}

	public void OnAdClosed(object sender, EventArgs e)
	{
		// If InitCmp was never called, the result of the showing is not reported.
		if (cmpAdsMgr != null) {
			if (B_REWARD)
			{
				cmpAdsMgr.InvokeAdsFinishSucc ();
			} else {
				cmpAdsMgr.InvokeAdsFinishFail ();
			}

			B_REWARD = false;
		}

		// Starts loading the next ad straight after closing so a later ShowAds can find one ready.
		if (rewardBasedVideo == null || !rewardBasedVideo.IsLoaded()) {
			AdmobManager.Instance.InitAds ();
		}
	}


	public void AdLeavingApplication(object sender, EventArgs e)
	{
	}

	public static bool GetAdsAvailable()
	{
		// Returns false while a load is started, so callers must check again later rather than
		// wait here.
		if (rewardBasedVideo == null) {
			Debug.Log ("NULL");
			AdmobManager.Instance.InitAds ();
			return false;
		}

		if (!rewardBasedVideo.IsLoaded ()) {
			Debug.Log ("NOT LOADED");
			AdmobManager.Instance.InitAds ();
			return false;
		}

		return true;
	}
}
