/*
 * Drives a side character. It tints the skin parts, plays or stops one pan sound, and switches the
 * body animator between idle and cook through its "iState" integer. bAnimFan mirrors whether cook
 * is active, so repeated AnimFanStart or AnimFanEnd calls do nothing. Going idle also returns the
 * eyes animator to idle. A tap triggers the eyes only.
 */
using UnityEngine;

public class SubCharFSM : MonoBehaviour {

	public enum eEyesState {
		idle = 0,
		boost,
		finish
	}
	/// <summary>
	/// Set only inside ChangeState; true while the body animator is in the cook state.
	/// </summary>
	protected bool bAnimFan = false;
	public enum eSubCharState {
		idle = 0,
		cook,
	}
	protected eSubCharState charState = eSubCharState.idle;

	[Header("Character Skin")]
	public SpriteRenderer sprendFace;
	public SpriteRenderer sprendFaceShadow;
	public SpriteRenderer sprendArmRightBase;
	public SpriteRenderer sprendArmRightShadow;
	public SpriteRenderer sprendArmLeftBase;
	public SpriteRenderer sprendArmLeftShadow;
	public SpriteRenderer sprendLegsBase;
	[Header("Character Customizing")]
	public SpriteRenderer sprendEyes;
	public SpriteRenderer sprendMouth;
	public SpriteRenderer sprendHair;
	public SpriteRenderer sprendAcc;
	public SpriteRenderer sprendBody;
	public SpriteRenderer sprendArmRight;
	public SpriteRenderer sprendArmLeft;
	public SpriteRenderer sprendLegs;
	public SpriteRenderer sprendKit;
	[Header("Character Animation")]
	public RectTransform trfSelf;
	public Animator animSelf;
	public Animator animEyes;

	public AudioSource asCharacterPan;

	public void SetModuleAll(string strpath) {
	}

	/// <summary>
	/// Only AR_CLR_SKIN is bounds-checked, so AR_CLR_SKIN_DARK must be at least as long for the
	/// same index to be valid.
	/// </summary>
	public void ChangeSkinColor(int colorindex) {
		if(colorindex >= Global.AR_CLR_SKIN.Length)
			return;

		sprendFace.color = Global.AR_CLR_SKIN[colorindex];
		sprendFaceShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
		sprendArmLeftBase.color = Global.AR_CLR_SKIN[colorindex];
		sprendArmLeftShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
		sprendArmRightBase.color = Global.AR_CLR_SKIN[colorindex];
		sprendArmRightShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
		// The legs get the base colour only, because they have no separate shadow renderer.
		sprendLegsBase.color = Global.AR_CLR_SKIN[colorindex];
	}

	public void ChangeSkinColor(Color skinColor, Color shadowColor) {
		sprendFace.color = skinColor;
		sprendFaceShadow.color = shadowColor;
		sprendArmLeftBase.color = skinColor;
		sprendArmLeftShadow.color = shadowColor;
		sprendArmRightBase.color = skinColor;
		sprendArmRightShadow.color = shadowColor;
		sprendLegsBase.color = skinColor;
	}

	public void StopSoundAll() {
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}

	public void StopSoundExcKnife() {
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}

	public void PlaySoundPan() {
		// Skips a missing clip and a clip that is already playing, so repeated calls do not
		// restart the sound.
		if(asCharacterPan.clip == null || asCharacterPan.isPlaying)
			return;

		asCharacterPan.Play();
	}

	public void StopSoundPan() {
		if(asCharacterPan.isPlaying)
			asCharacterPan.Stop();
	}

	void OnMouseDown() {
		animEyes.SetTrigger("trgTouch");
	}

	public void AnimFanStart() {
		if(bAnimFan)
			return;
		ChangeState(eSubCharState.cook, false);
	}

	public void AnimFanEnd() {
		if(!bAnimFan)
			return;
		ChangeState(eSubCharState.idle, false);
	}

	protected void ChangeState(eSubCharState state, bool bbooster) {
		// The animator, not charState, decides whether this is a change; an unchanged state leaves
		// bAnimFan and all triggers untouched.
		bool bsamestate = animSelf.GetInteger("iState").Equals((int)state);
		if(bsamestate)
			return;


		charState = state;
		if(!bsamestate) {
			switch(state) {
			case eSubCharState.idle:
				bAnimFan = false;
				animEyes.SetInteger("iState", (int)eEyesState.idle);
				break;
			case eSubCharState.cook:
				bAnimFan = true;
				break;
			default:
				break;
			}
			animSelf.SetInteger("iState", (int)state);
		}
		// Pending touch triggers are dropped so that a tap made just before the switch does not
		// play in the new state.
		animEyes.ResetTrigger("trgTouch");
		animSelf.ResetTrigger("trgTouch");
	}
}
