/*
 * Flies a fairy along random BezierCurve courses carrying a diamond reward type drawn by weight.
 * FairyAppear waits a random interval, polls TutoMgr, enables the FairyFakeMgr flights, then
 * loops: start a flight that Update advances each frame, wait while it runs or its reward is
 * pending, wait again. OnTouchFairy moves the carried type into iSelectedReward and opens UIGame's
 * fairy panel; GetReward pays the plain or ad amount and clears that slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Diamond-granting fairy. Flights start only once the tutorial allows tools, which also lets the
/// toaster fairy (FairyFakeMgr) fly, and a new flight waits until the previous reward is settled.
/// </summary>
public class FairyMgr : MonoBehaviour
{
	/// <summary>
	/// Reward type ids; each indexes the three parallel tables below.
	/// </summary>
	public const int I_DIA1 = 0;
	public const int I_DIA2 = 1;
	public const int I_DIA3 = 2;
	
	
	public GetDiaEfc	getDiaEfc;
	
	public BezierCurve[]	arCourse;
	
	public Transform	trfFairy;
	public Transform	trfFairySprite;
	public ParticleSystem	ptcTrace;
	
	[Header("Fairy Sound")]
	public AudioSource	asFairy;
	
	
	protected int	iCurrentCourse;
	protected float	fCurrentPoint;
	protected bool	bMoveNow;
	protected bool	bMoveForward = true;
	protected bool	bMoveReverse;
	
	protected Vector3	v3Invisible;
	protected float	fForwardY;
	protected float	fBackwardY;
	
	protected int iCurReward = -1;
	protected int iSelectedReward = -1;
	
	/// <summary>
	/// Diamonds per type, plain then with ad, and the percent chance of each type, which sums to
	/// 100.
	/// </summary>
	readonly protected int[]	arI_RewardCnt = new int[] {
		1, 2, 3
	};
	readonly protected int[]	arI_RewardCntAds = new int[] {
		2, 4, 6
	};
	readonly protected int[]	arI_RewardRate = new int[] {
		50, 35, 15
	};
	
	/// <summary>
	/// Ends reached in this flight; the second end ends it.
	/// </summary>
	protected int iMoveCount;
	
	
	[Header("Manager Component")]
	public TutoMgr	cmpTutoMgr;
	public UIGame cmpUIGame;
	public FairyFakeMgr cmpFairyFakeMgr;

	
	/// <summary>
	/// First-wait range used while Global.bFirstConnect is set; the pair below covers every other
	/// wait.
	/// </summary>
	[Range(1, 1200)]
	public float fFairyAppearFirstMin = 1;
	[Range(1, 1200)]
	public float fFairyAppearFirstMax = 60;

	[Range(1, 1200)]
	public float fFairyAppearMin = 1;
	[Range(1, 1200)]
	public float fFairyAppearMax = 300;


	private void Awake()
	{
		v3Invisible = trfFairy.position;
		fForwardY = 0f;
		fBackwardY = 180f;

		ptcTrace.Stop();
	}

	private void Start()
	{
		StartCoroutine(FairyAppear());
	}


	private void Update()
	{
		if(bMoveNow == false) {
			return;
		}
		
		float speed = 0f;
		if (bMoveForward) {
			speed = Time.deltaTime * 0.08f;
		} else {
			speed = Time.deltaTime * -0.08f;
		}
		
		fCurrentPoint += speed;
		
		if (fCurrentPoint <= 0.05f) {
			fCurrentPoint = 0.05f;
			bMoveReverse = true;
		} else if (fCurrentPoint >= 0.95f) {
			fCurrentPoint = 0.95f;
			bMoveReverse = true;
		}
		
		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);
		
		// A second end hides the fairy and resets the flight state, including iSelectedReward, so
		// an untapped flight does not hold FairyAppear's pending-reward wait; the first end turns
		// onto a new course.
		if (bMoveReverse) {
			iMoveCount++;
			if (iMoveCount > 1) {
				FairyMoveStop();

				iCurrentCourse = 0;
				fCurrentPoint = 0f;
				bMoveForward = true;
				bMoveNow = false;
				bMoveReverse = false;
				iMoveCount = 0;
				iCurReward = -1;
				iSelectedReward = -1;
				fForwardY = 0f;
				fBackwardY = 180f;
			} else {
				FairyMoveReverse();
			}
		}
	}

	public void ResetFairy()
	{
		StopAllCoroutines();

		FairyMoveStop();

		iCurrentCourse = 0;
		fCurrentPoint = 0f;
		bMoveForward = true;
		bMoveNow = false;
		bMoveReverse = false;
		
		iMoveCount = 0;
		
		iCurReward = -1;
		iSelectedReward = -1;
		
		fForwardY = 0f;
		fBackwardY = 180f;
		
		ptcTrace.Stop();
		
		StartCoroutine(FairyAppear());
	}


	#region Coroutine

	protected IEnumerator FairyAppear()
	{
		if(Global.bFirstConnect)
		{
			// Float bounds include both ends: with defaults 1 to 60 seconds on a first connect, 1
			// to 300 otherwise.
			yield return new WaitForSeconds(Random.Range(fFairyAppearFirstMin, fFairyAppearFirstMax));
		}
		else
		{
			yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));
		}

		// Checks the tutorial every 10 seconds; once tools are allowed the decoy fairy is enabled
		// too, and nothing here disables it.
		while(!cmpTutoMgr.GetAvailTool())
		{
			yield return new WaitForSeconds(10);
		}
		cmpFairyFakeMgr.SetFairyAvail(true);

		while (true)
		{
			FairyMove();

			// Polls every 5 seconds until the flight ends and both reward slots are back at -1;
			// after a tap iSelectedReward stays set until GetReward runs.
			while (bMoveNow ||
			       iCurReward >=0 ||
			       iSelectedReward >= 0) {
				yield return new WaitForSeconds(5);
			}

			yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));
		}
	}

	#endregion

	#region Button Method
	
	public void OnTouchFairy()
	{
		// A tap with no flight or an out-of-range type restarts the whole cycle, including the
		// first wait, instead of opening a panel.
		if (bMoveNow == false || iCurReward < 0 || iCurReward >= arI_RewardRate.Length) {
			ResetFairy();
			return;
		}
		
		bMoveNow = false;
		// Copied before FairyMoveStop clears iCurReward.
		iSelectedReward = iCurReward;
		
		cmpUIGame.OpenPanelFairy(iCurReward);
		
		FairyMoveStop();
	}
	
	#endregion

	#region Fairy Animation
	
	public void FairyMoveStop()
	{
		// Unlike the FairyFakeMgr version this leaves bMoveNow alone; each call in this class
		// clears it before or after.
		ptcTrace.Stop();
		asFairy.Stop();
		trfFairy.position = v3Invisible;
		
		iMoveCount = 0;
		
		iCurReward = -1;
	}
	
	public void FairyMoveReverse()
	{
		bMoveReverse = false;
		iCurrentCourse = Random.Range(0, arCourse.Length);
		bMoveForward = !bMoveForward;
		
		if (bMoveForward) {
			fCurrentPoint = 0.05f;
			trfFairySprite.localRotation = Quaternion.Euler(0f, fForwardY, 0f);
		} else {
			fCurrentPoint = 0.95f;
			trfFairySprite.localRotation = Quaternion.Euler(0f, fBackwardY, 0f);
		}
		
		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);
	}
	
	protected void FairyMove()
	{
		iCurReward = GetRewardType();
		
		iCurrentCourse = Random.Range(0, arCourse.Length);
		bMoveReverse = false;
		
		bMoveForward = Random.Range(0, 2).Equals(1) ? true : false;
		if (bMoveForward) {
			fCurrentPoint = 0.05f;
			trfFairySprite.localRotation = Quaternion.Euler(0f, fForwardY, 0f);
		} else {
			fCurrentPoint = 0.95f;
			trfFairySprite.localRotation = Quaternion.Euler(0f, fBackwardY, 0f);
		}
		
		trfFairy.position = arCourse[iCurrentCourse].GetPointAt(fCurrentPoint);

		ptcTrace.Play();
		asFairy.Play();
		
		bMoveNow = true;
	}
	
	protected int GetRewardType()
	{
		int irewtype = 0;
		// Walks the cumulative rates: idx 0 to 49 gives type 0, 50 to 84 type 1, 85 to 99 type 2.
		// Example: idx 70 fails 70 < 50, drops to 20, and 20 < 35 picks type 1.
		int idx = Random.Range(0, 100);		
		
		for (int i = 0; i < arI_RewardRate.Length; i++) {
			if(idx < arI_RewardRate[i]) {
				irewtype = i;
				break;
			}
			idx -= arI_RewardRate[i];
		}
		
		return irewtype;
	}
	
	public string GetRewardText(int irewtype, bool bads)
	{
		switch (irewtype) {
		case I_DIA1: case I_DIA2: case I_DIA3:
			if (bads == true) {
				// #,0 adds group separators; ad amounts come from the doubled table, so type 2
				// shows 6 instead of 3.
				return string.Format("{0:#,0}", arI_RewardCntAds[irewtype]);
			} else {
				return string.Format("{0:#,0}", arI_RewardCnt[irewtype]);
			}
		default:
			return string.Empty;
		}
	}
	
	public void GetReward(int irewtype, bool bads)
	{
		// An out-of-range type still clears iSelectedReward so FairyAppear can continue.
		if (irewtype < 0 || irewtype >= arI_RewardRate.Length) {
			iSelectedReward = -1;
			return;
		}
		
		switch (irewtype) {
		case I_DIA1: case I_DIA2: case I_DIA3:
			if (bads == true) {
				// Plays the diamond effect and passes its result with the count to UIGame, then
				// credits the same count.
				cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), arI_RewardCntAds[irewtype], 1ul); 
				GameMoneyMgr.Instance.AddDiamond((ulong)arI_RewardCntAds[irewtype]);
			} else {
				cmpUIGame.SetIncDiamond(getDiaEfc.PlayDiaEffect(), arI_RewardCnt[irewtype], 1ul);
				GameMoneyMgr.Instance.AddDiamond((ulong)arI_RewardCnt[irewtype]);
			}
			break;
		default:
			break;
		}
		
		iSelectedReward = -1;
	}
	
	#endregion

}
