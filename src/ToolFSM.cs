/*
 * Shows one kitchen tool chosen by a type and a step index. SetToolImage loads its animator and
 * sprites from one resource path and moves sub-sprites to hard-coded offsets. A tap plays a touch
 * animation and/or sound, unless a ray finds a collider on the "FrontEfc" layer at that point.
 * Step 0 means no tool, so the effects and taps are disabled. The camera and mask for that check
 * are static and are filled by the first instance whose Start runs.
 */
using UnityEngine;

public class ToolFSM : MonoBehaviour {

	[HideInInspector]
	public int iSelectedStep = 0;
	public bool bAnim = false;
	public bool bSoundOnly = false;
	/// <summary>
	/// Recomputed on every SetToolImage call and checked first in OnMouseDown.
	/// </summary>
	protected bool bPlayable = false;
	protected static int iIgnoreLayerMask = 0;
	protected static Camera cameraIgnore = null;

	public ParticleSystem ptcLevelUp;
	public ParticleSystem ptcUpgrade;
	public ParticleSystem ptcBuy;

	public AudioSource asToolTouch;

	public Animator animTool;
	public SpriteRenderer[] arSprendTool;
	/// <summary>
	/// Transforms parallel to arSprendTool, by the same index, built in Awake.
	/// </summary>
	protected Transform[] arTrfTool;

	public KitchenMgr cmpKitchenMgr;

	void Start() {
		// Set only once, so every instance shares the first camera and mask that were found.
		if( cameraIgnore == null ) {
			cameraIgnore = NGUITools.FindCameraForLayer( LayerMask.NameToLayer("FrontEfc") );
			iIgnoreLayerMask = LayerMask.GetMask( new string[]{"FrontEfc"} );
		}
	}

	void Awake() {
		arTrfTool = new Transform[arSprendTool.Length];

		for(int i=0; i<arTrfTool.Length; i++) {
			arTrfTool[i] = arSprendTool[i].GetComponent<Transform>();
		}
	}

	public void ShowLevelUpEfc() {
		if(iSelectedStep <= 0)
			return;

		if(!ptcLevelUp.isPlaying)
			ptcLevelUp.Play(true);
	}

	public void ShowUpgradeEfc() {
		if(iSelectedStep <= 0)
			return;

		if(!ptcUpgrade.isPlaying)
			ptcUpgrade.Play(true);
	}

	public void ShowBuyEfc() {
		if(iSelectedStep <= 0)
			return;
		
		if(!ptcBuy.isPlaying)
			ptcBuy.Play(true);

		// play tool sound
		OnMouseDown();
	}

	public void SetToolImage(int itype, int index, bool banim) {
		iSelectedStep = index;

		bAnim = banim;
		// Example: index 2 with banim false and bSoundOnly true gives a playable tool that only
		// plays its sound. Index 0 is never playable.
		bPlayable = (index > 0 && (bAnim || bSoundOnly));
		if(!bAnim) {
			animTool.runtimeAnimatorController = null;
		}
		else {
			// The same path supplies both the controller and the sprite set below.
			animTool.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>( Singleton<StringCombineMgr>.Instance.CombineToolPath(itype, index) );
			if(animTool.runtimeAnimatorController != null)
				animTool.Rebind();
		}

		Sprite[] arSpriteTool = Resources.LoadAll<Sprite>( Singleton<StringCombineMgr>.Instance.CombineToolPath(itype, index) );

		for(int i=0; i<arSprendTool.Length; i++) {
			// Renderer i takes the sprite named i, so "0", "1" and so on; if no sprite has that
			// name, the renderer gets null.
			arSprendTool[i].sprite = System.Array.Find(arSpriteTool, sprite => sprite.name.Equals(i.ToString()));
			SetToolImagePosition(i, itype, index);
		}
	}

	protected void SetToolImagePosition(int isubindex, int itype, int index) {
		// Sub-sprite 0 keeps its position. Combinations not listed below also leave the previous
		// offset in place, and z is always preserved. Example: type 12, sub-sprite 3, step 3 moves
		// it to (-0.2, -0.37).
		if(isubindex <= 0)
			return;

		switch(itype) {
		case 0:
			if(isubindex.Equals(1)) {
				switch(index) {
				case 1:
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(0.055f, 0.695f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:
					arTrfTool[isubindex].localPosition = new Vector3(0.055f, 0.705f, arTrfTool[isubindex].localPosition.z);
					break;
				case 4:
					arTrfTool[isubindex].localPosition = new Vector3(0.07f, 0.71f, arTrfTool[isubindex].localPosition.z);
					break;
				}
			} else if(isubindex.Equals(2)) {
				switch(index) {
				case 1:
					arTrfTool[isubindex].localPosition = new Vector3(0.135f, 0.475f, arTrfTool[isubindex].localPosition.z);
					break;
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(0.175f, 0.455f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:
					arTrfTool[isubindex].localPosition = new Vector3(0.178f, 0.475f, arTrfTool[isubindex].localPosition.z);
					break;
				case 4:
					arTrfTool[isubindex].localPosition = new Vector3(0.188f, 0.472f, arTrfTool[isubindex].localPosition.z);
					break;
				}
			}
			break;
		case 1:
			if(isubindex.Equals(1)) {
				switch(index) {
				case 1:
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(-0.135f, 0.12f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:
					arTrfTool[isubindex].localPosition = new Vector3(-0.15f, 0.1f, arTrfTool[isubindex].localPosition.z);
					break;
				}
			}
			break;
		case 12:
			switch(isubindex) {
			case 3:
				switch(index) {
				case 1:
					arTrfTool[isubindex].localPosition = new Vector3(-0.26f, -0.48f, arTrfTool[isubindex].localPosition.z);
					break;
				case 2:
				case 3:
				case 4:
					arTrfTool[isubindex].localPosition = new Vector3(-0.2f, -0.37f, arTrfTool[isubindex].localPosition.z);
					break;
				}
				break;
			case 4:
				switch(index) {
				case 1:
					arTrfTool[isubindex].localPosition = new Vector3(-0.273f, 0.594f, arTrfTool[isubindex].localPosition.z);
					break;
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(-0.328f, 0.6f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:
					arTrfTool[isubindex].localPosition = new Vector3(-0.335f, 0.59f, arTrfTool[isubindex].localPosition.z);
					break;
				case 4:
					arTrfTool[isubindex].localPosition = new Vector3(-0.332f, 0.59f, arTrfTool[isubindex].localPosition.z);
					break;
				}
				break;
			case 5:
				switch(index) {
				case 1:
					arTrfTool[isubindex].localPosition = new Vector3(-0.27f, 0.63f, arTrfTool[isubindex].localPosition.z);
					break;
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(-0.345f, 0.65f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:case 4:
					arTrfTool[isubindex].localPosition = new Vector3(-0.345f, 0.635f, arTrfTool[isubindex].localPosition.z);
					break;
				}
				break;
			case 6:
				switch(index) {
				case 1:
					arTrfTool[isubindex].localPosition = new Vector3(-0.268f, 0.932f, arTrfTool[isubindex].localPosition.z);
					break;
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(-0.336f, 1.15f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:case 4:
					arTrfTool[isubindex].localPosition = new Vector3(-0.336f, 1.135f, arTrfTool[isubindex].localPosition.z);
					break;
				}
				break;

			case 7:
				switch(index) {
				case 2:
					arTrfTool[isubindex].localPosition = new Vector3(0.437f, 0.523f, arTrfTool[isubindex].localPosition.z);
					break;
				case 3:
					arTrfTool[isubindex].localPosition = new Vector3(0.428f, 0.51f, arTrfTool[isubindex].localPosition.z);
					break;
				case 4:
					arTrfTool[isubindex].localPosition = new Vector3(0.425f, 0.495f, arTrfTool[isubindex].localPosition.z);
					break;
				}
				break;
			}

			break;
		}
	}

	void OnMouseDown() {
		// A zero-direction ray acts as a point test at the tap's world position, seen through the
		// FrontEfc camera.
		Vector2 pos = cameraIgnore.ScreenToWorldPoint( Input.mousePosition );
		RaycastHit2D hitIgnore = Physics2D.Raycast(
			pos
			, Vector2.zero
			, 100f
			, iIgnoreLayerMask );
		if(hitIgnore.collider != null)
			return;

		// A sound-only tool needs just bPlayable; any other tool also needs animation on and a
		// loaded controller.
		if(!bPlayable || ( !bSoundOnly && (!bAnim || animTool.runtimeAnimatorController == null) ) )
			return;

		if( bSoundOnly ) {
			if( asToolTouch!=null && asToolTouch.clip!=null &&!asToolTouch.isPlaying )
				asToolTouch.Play();
		}
		else if(bAnim && animTool.runtimeAnimatorController!=null) {
			animTool.SetTrigger("trgTouch");

			if(asToolTouch!=null && asToolTouch.clip!=null && !asToolTouch.isPlaying)
				asToolTouch.Play();
		}
	}

	public void ShowFairyAnim() {
		if(!bAnim || animTool.runtimeAnimatorController == null)
			return;

		// Clears a pending touch so that it does not play after the fairy animation.
		animTool.ResetTrigger("trgTouch");
		animTool.SetTrigger("trgFairy");
	}
}
