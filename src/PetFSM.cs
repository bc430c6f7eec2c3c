/*
 * Moves a pet at random between preset waypoints, with animation and sound. The AutoMovePet
 * coroutine picks a new target index, waits for any move to end and then a random 3–8 s idle, sets
 * the facing and the axis-direction flags, and switches on bMove. Update then slides the pet each
 * frame until it has passed the target on both axes, snaps it there and returns to idle. SetPet
 * swaps the animator controller and clips by resource path. ChangeState is the single writer of
 * the animator's "iState" integer, which OnMouseDown reads to allow a jump only while not moving.
 */
using UnityEngine;
using System.Collections;

public class PetFSM : MonoBehaviour {

	protected bool bMove = false;
	public bool bLookRight = true;

	protected int iBefPoint = 0;
	protected int iCurPoint = 0;
	/// <summary>
	/// Waypoints in local space; iBefPoint and iCurPoint index the start and end of the current
	/// segment, and iSelPoint is the next target chosen by the coroutine.
	/// </summary>
	public Vector3[] arV3MovePoint;
	protected int iSelPoint = 0;
	/// <summary>
	/// Set before each move: true means the target's x (or y) is greater than or equal to the
	/// start's, so Update checks for &gt;= on that axis rather than &lt;=.
	/// </summary>
	protected bool bXInc = false;
	protected bool bYInc = false;

	/// <summary>
	/// Taps are ignored until SetPet has been given a non-null path.
	/// </summary>
	protected bool bActivate = false;
	public enum ePetState {
		idle = 0,
		move
	}
	protected ePetState petState = ePetState.idle;

	public RuntimeAnimatorController animconNone;
	protected RectTransform trfSelf;
	protected Transform trfAnim;
	protected Quaternion qtnLeft;
	protected Quaternion qtnRight;
	protected Quaternion qtnBase;
	public SpriteRenderer sprendPet;
	public Animator animPet;

	public AudioSource asPetMove;
	public AudioSource asPetJump;

	// Use this for initialization
	void Awake () {
		trfSelf = GetComponent<RectTransform>();
		trfAnim = animPet.GetComponent<Transform>();

		// All waypoints take the pet's own z, so snapping to a point never changes its depth.
		for(int i=0; i<arV3MovePoint.Length; i++ )
			arV3MovePoint[i].z = trfSelf.localPosition.z;

		qtnLeft = Quaternion.Euler(0f, 0f, 0f);
		// A 180° turn about Y mirrors the animated child; qtnLeft is the unrotated pose.
		qtnRight = Quaternion.Euler(0f, 180f, 0f);

		if(bLookRight)
			qtnBase = qtnRight;
		else
			qtnBase = qtnLeft;
		trfAnim.localRotation = qtnBase;

		trfSelf.localPosition = arV3MovePoint[iCurPoint];
	}
	
	void Start () {
		StartCoroutine(AutoMovePet());
	}

	void Update() {
		if(!bMove)
			return;
		
		// Moves by 0.4 of the whole segment vector per second, so a short hop and a long walk take
		// about the same time.
		trfSelf.Translate( (arV3MovePoint[iCurPoint] - arV3MovePoint[iBefPoint]) * 0.4f * Time.deltaTime );
			
		// Arrival means the target is reached or passed on both axes. Example: from (0,0) to
		// (2,1), both flags are true and the move stops once x>=2 and y>=1. An equal coordinate
		// passes its test at once.
		if(bXInc) {
			if(trfSelf.localPosition.x >= arV3MovePoint[iCurPoint].x) {
				if(bYInc) {
					if(trfSelf.localPosition.y >= arV3MovePoint[iCurPoint].y) {
						bMove = false;
					}
				}
				else if(!bYInc) {
					if(trfSelf.localPosition.y <= arV3MovePoint[iCurPoint].y) {
						bMove = false;
					}
				}
			}
		}
		else if(!bXInc) {
			if(trfSelf.localPosition.x <= arV3MovePoint[iCurPoint].x) {
				if(bYInc) {
					if(trfSelf.localPosition.y >= arV3MovePoint[iCurPoint].y) {
						bMove = false;
					}
				}
				else if(!bYInc) {
					if(trfSelf.localPosition.y <= arV3MovePoint[iCurPoint].y) {
						bMove = false;
					}
				}
			}
		}

		if(!bMove) {
			// Snapping removes the overshoot left by the last frame's step.
			trfSelf.localPosition = arV3MovePoint[iCurPoint];
			ChangeState(ePetState.idle);

			if(asPetMove != null && asPetMove.clip != null)
				asPetMove.Stop();
		}
	}

	public void SetPet(string path, string soundmove, string soundjump) {
		if(path == null) {
			bActivate = false;

			// With a null path the fallback controller is used; if that is also null, the animator
			// is left without a controller and ChangeState does nothing.
			animPet.runtimeAnimatorController = animconNone;
			if(animPet.runtimeAnimatorController != null) {
				animPet.Rebind();
				ChangeState(petState);
			}

			asPetMove.clip = null;
			asPetJump.clip = null;

			return;
		}

		bActivate = true;

		animPet.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(path);
		if(animPet.runtimeAnimatorController != null) {
			animPet.Rebind();
			ChangeState(petState);
		}

		if(soundmove != null)
			asPetMove.clip = Resources.Load<AudioClip>(soundmove);
		else
			asPetMove.clip = null;

		if(soundjump != null)
			asPetJump.clip = Resources.Load<AudioClip>(soundjump);
		else			
			asPetJump.clip = null;
	}

	IEnumerator AutoMovePet() {
		while(true) {
			// Retries one frame at a time until the random index differs from the current point;
			// with a single waypoint no other index exists, so the pet never leaves it.
			while(iSelPoint.Equals(iCurPoint)) {
				iSelPoint = Random.Range(0,arV3MovePoint.Length);

				yield return null;
			}
				
			while(bMove) {
				yield return new WaitForSeconds(1f);
			}


			// A coin flip turns the pet back to its inspector facing before the idle wait.
			if(Random.Range(0,2).Equals(1))
				trfAnim.localRotation = qtnBase;

			yield return new WaitForSeconds( Random.Range(3f, 8f) );

			// Equal x counts as moving right.
			if(arV3MovePoint[iCurPoint].x <= arV3MovePoint[iSelPoint].x) {
				trfAnim.localRotation = qtnRight;
				bXInc = true;
			}
			else {
				trfAnim.localRotation = qtnLeft;
				bXInc = false;
			}

			bYInc = ( arV3MovePoint[iCurPoint].y <= arV3MovePoint[iSelPoint].y );

			// The segment indices must change before bMove is set, because Update reads them on
			// the next frame.
			iBefPoint = iCurPoint;
			iCurPoint = iSelPoint;

			ChangeState(ePetState.move);

			if(asPetMove != null && asPetMove.clip != null)
				asPetMove.Play();

			bMove = true;
		}
	}

	void OnMouseDown() {
		if(!bActivate || animPet.runtimeAnimatorController == null)
			return;
		
		// A jump needs the pet not to be walking and its clip not to be already playing, so taps
		// during a jump are ignored.
		if( !animPet.GetInteger("iState").Equals((int)ePetState.move) && asPetJump != null && asPetJump.clip != null && !asPetJump.isPlaying) {
			animPet.SetTrigger("trgTouch");
			asPetJump.Play();
		}
	}

	public void ChangeState(ePetState state) {
		// Returns early when the animator already holds this state, so petState is left unchanged
		// and no trigger is reset.
		if(animPet.runtimeAnimatorController == null
			|| animPet.GetInteger("iState").Equals((int)state) )
			return;

		petState = state;

		// Clears any pending touch so that a jump queued earlier does not fire after the state
		// change.
		animPet.ResetTrigger("trgTouch");
		animPet.SetInteger("iState", (int)state);
	}

	void OnApplicationPause( bool pauseStatus ) {
		// The pet stops where it is, without snapping, and the coroutine then picks a new target
		// from there.
		if( pauseStatus && petState.Equals(ePetState.move) ) {
			bMove = false;

			ChangeState(ePetState.idle);

			if(asPetMove != null && asPetMove.clip != null)
				asPetMove.Stop();
		}
	}
}
