/*
 * Flies a fairy that carries one of four random reward types along BezierCurve paths, only while
 * SetFairyAvail has allowed it. FairyAppear waits a random interval, plays the toaster cue and
 * animation through ToolFSM, then starts a flight that Update advances each frame until it ends or
 * is tapped. A tap in OnTouchFairy keeps the carried type and opens UIGame's fairy panel;
 * GetReward then pays it. ResetFairy stops everything and restarts the cycle.
 */
using UnityEngine;
using System.Collections;

public class FairyFakeMgr : MonoBehaviour
{
	public BezierCurve[]	arCourse;
	
	public Transform	trfFairy;
	public Transform	trfFairySprite;
	public ParticleSystem	ptcTrace;
	
	[Header("Fairy Sound")]
	public AudioSource	asFairy;
	public AudioSource	asToaster;
	
	
	protected int	iCurrentCourse;
	protected float	fCurrentPoint;
	protected bool	bMoveNow;
	protected bool	bMoveForward = true;
	protected bool	bMoveReverse;
	
	/// <summary>
	/// Starting position of trfFairy, where the fairy is parked after every flight.
	/// </summary>
	protected Vector3	v3Invisible;
	/// <summary>
	/// Sprite yaw per direction: 0 moving toward the curve's end, 180 moving back.
	/// </summary>
	protected float	fForwardY;
	protected float	fBackwardY;
	
	/// <summary>
	/// Carried type during a flight, -1 otherwise; iSelectedReward keeps it after a tap until
	/// GetReward clears it.
	/// </summary>
	protected int iCurReward = -1;
	protected int iSelectedReward = -1;
	
	/// <summary>
	/// Ends reached in the current flight; the second end stops it.
	/// </summary>
	protected int iMoveCount;
	protected bool bFairyAvail;
	
	
	[Header("Manager Component")]
	public ToolFSM	cmpToasterFSM;
	public UIGame cmpUIGame;

	
	[Range(1, 900)]
	public float fFairyAppearMin = 60;
	[Range(1, 900)]
	public float fFairyAppearMax = 240;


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
		if (bMoveNow == false) {
			return;
		}
		
		// 0.08 of the curve parameter per second, so one pass between the 0.05 and 0.95 clamps
		// takes 0.9 / 0.08 = 11.25 seconds.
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
		
		// The first end turns the fairy onto a new course in the other direction; the second end,
		// or any end while flights are not allowed, hides it, so a flight is at most two passes.
		if (bMoveReverse) {
			iMoveCount++;
			if (iMoveCount > 1 || !bFairyAvail) {
				FairyMoveStop();
			} else {
				FairyMoveReverse();
			}
		}
	}

	public void SetFairyAvail(bool bavail)
	{
		bFairyAvail = bavail;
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
		// Float Random.Range includes both ends, so with defaults the wait is 60 to 240 seconds.
		yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));

		while (true)
		{
			if (bFairyAvail)
			{
				// The cue plays only when ToolFSM's step is above 0 and a clip is set; the flight
				// starts 1 second after ShowFairyAnim.
				if (cmpToasterFSM.iSelectedStep > 0 && asToaster.clip != null) {
					asToaster.Play();
				}
				cmpToasterFSM.ShowFairyAnim();

				yield return new WaitForSeconds(1.0F);

				FairyMove();

				// Polls each second until Update or a tap ends the flight, so the next interval
				// counts from the flight's end.
				while (bMoveNow)
				{
					yield return new WaitForSeconds(1.0F);
				}
			}

			yield return new WaitForSeconds(Random.Range(fFairyAppearMin, fFairyAppearMax));
		}
	}

	#endregion

	#region Button Method
	
	public void OnTouchFairy()
	{		
		if(bMoveNow == false) {
			return;
		}
		
		bMoveNow = false;
		// Copied before FairyMoveStop resets iCurReward to -1; the panel opens while the trail
		// still plays.
		iSelectedReward = iCurReward;
		
		bMoveNow = false;
		
		cmpUIGame.OpenPanelFairy(iSelectedReward);
		
		FairyMoveStop();
	}
	
	#endregion

	#region Fairy Animation
	
	public void FairyMoveStop()
	{
		ptcTrace.Stop();
		asFairy.Stop();
		trfFairy.position = v3Invisible;
		
		bMoveNow = false;
		
		iMoveCount = 0;
		
		iCurReward = -1;
	}
	
	public void FairyMoveReverse()
	{
		bMoveReverse = false;
		// A fresh random course for the return pass; flipping direction moves the start to the
		// opposite end.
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
		
		// Random.Range(0, 2) yields 0 or 1, giving each direction even odds.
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
		// Int bounds exclude the max, so types 0 to 3 are equally likely.
		return Random.Range(0, 4);
	}
	
	public void GetReward()
	{
		// Type 3 passes this check but reaches the default branch, so it pays nothing and is just
		// cleared.
		if (iSelectedReward < 0 || iSelectedReward >= 4) {
			return;
		}
		
		switch (iSelectedReward)
		{
			case 0:
				GameMoneyMgr.Instance.AddMoney(GetGold());
				cmpUIGame.SetGameMoney();
				break;
			case 1:
				GameMoneyMgr.Instance.AddDiamond(100);
				cmpUIGame.SetGameDiamond();
				break;
			case 2:
				GameMoneyMgr.Instance.AddPrestige(new ScottGarland.BigInteger(100));
				cmpUIGame.SetGamePrestige();
				break;
			default:
				break;
		}
		
		
		iSelectedReward = -1;
	}
	
	protected ScottGarland.BigInteger GetGold()
	{
		// CRewardMgr's reward for the bonus cook value, scaled by TGoldMgr's total percent.
		return ScottGarland.BigInteger.MultiplyFloat(CRewardMgr.Instance.GetReward(TCDataMgr.playData.BonusCook), TGoldMgr.Instance.GetTotalPercent());
	}

	/// <summary>
	/// True while this fairy's tap is on its way to UIGame: the flight has ended, the trail not yet.
	/// </summary>
	public bool IsTouched()
	{
		return ptcTrace.isPlaying && !bMoveNow;
	}

	/// <summary>
	/// What GetReward pays for the reward stored at tap time; an ad adds nothing to it.
	/// </summary>
	public string GetRewardText()
	{
		switch (iSelectedReward)
		{
			case 0:
				return GetGold().ToStringFormat();
			case 1: case 2:
				return "100";
			default:
				return string.Empty;
		}
	}

	#endregion

}
