/*
 * Drives a cooking character built from sprite renderers. It swaps hair, eye, mouth, body-sheet,
 * accessory and tool sprites loaded from Resources and tints the skin overlays. It also mirrors a
 * small state machine (idle, cook or finish, plus a boost flag) onto the character, food, eye and
 * burner Animators through integer, bool and trigger parameters. Callers pick the food type with
 * the public ChangeState overload, and move between states with AnimFanStart, AnimFanEnd,
 * CookFinish and SetBooster, which all go through the protected ChangeState. The resulting boost
 * flag decides whether touch sounds fire, and skill and critical effects toggle child objects and
 * the tool sprite.
 */
using UnityEngine;

public class CharacterFSM : MonoBehaviour {
	// 몸체 에셋 경로 //
	public const string BODY_BODY 		= "body";
	public const string BODY_ARM  		= "arm";
	public const string BODY_LEGS		= "legs";
	public const string BODY_FACEBase	= "face";
	public const string BODY_FACEDark	= "facedark";
	public const string BODY_ARMBase	= "armbase";
	public const string BODY_ARMDark	= "armdark";
	public const string BODY_LEGSBase	= "legsbase";
	/// <summary>
	/// The eye and mouth variants below are sprites inside the body sheet, found by these names in
	/// SetModule and SetModuleAll rather than loaded from their own paths.
	/// </summary>
	public const string BODY_EYESClose	= "close";
	public const string BODY_EYESCute 	= "cute";
	public const string BODY_EYESAngry	= "angry";
	public const string BODY_EYESGold	= "goldeyes";
	public const string BODY_MOUTHAngry	= "lipsangry";

	// 캐릭터 상태 //
	public enum eCharState{
		idle	= 0,
		cook	= 1,
		finish	= 2,
	}
	/// <summary>
	/// Last state applied by the protected ChangeState; SetBooster re-applies it with a freshly
	/// computed boost flag.
	/// </summary>
	protected eCharState charState;
	
	// 캐릭터 절주기 상태 //
	public enum eCharCookState{
		/// <summary>
		/// These values are written to the animators' iCookType, and roll and mix reuse 3 and 4, so
		/// they equal eFoodCookState.dough and eFoodCookState.mix.
		/// </summary>
		knife	= 0,
		roll	= 3,
		mix		= 4,
	}

	// 음식 상태 //
	public enum eFoodState{
		idle	= 0,
		cook	= 1,
		finish	= 2,
	}

	// 음식 썰기 상태 //
	public enum eFoodCookState{
		vegetable	= 0,
		meat	= 1,
		fish	= 2,
		dough	= 3,
		mix		= 4,
	}
	/// <summary>
	/// Starts as vegetable (the enum default 0), so a first ChangeState(vegetable) returns early
	/// without setting any animator parameter.
	/// </summary>
	protected eFoodCookState foodState;

	// 버너 상태 //
	public enum eBurnState{
		idle	= 0,
		boost	= 1,
	}

	// 눈 상태 //
	public enum eEyesState{
		idle	= 0,
		boost	= 1,
		finish	= 2,
	}

	// 캐릭터 부위 지정 렌더러 //
	[Header("Character Skin")]
	public SpriteRenderer sprendFace;
	public SpriteRenderer sprendFaceShadow;
	public SpriteRenderer sprendArmRightBase;
	public SpriteRenderer sprendArmRightShadow;
	public SpriteRenderer sprendArmLeftBase;
	public SpriteRenderer sprendArmLeftShadow;
	public SpriteRenderer sprendLegsBase;

	[Header("Character Change")]
	public SpriteRenderer sprendEyesClose;
	public SpriteRenderer sprendEyesCute;
	public SpriteRenderer sprendEyesAngry;
	public SpriteRenderer sprendEyesGolden;
	public SpriteRenderer sprendMouthAngry;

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

	// 캐릭터 부가 효과 오브젝트 //
	[Header("Character Effect")]
	public GameObject goPtcCritical;

	public GameObject goPtcSkill1Plus;
	public GameObject goPtcSkill1Knife;
	public Sprite sprKnifeGold;
	/// <summary>
	/// Tool sprite from the last SetModule or SetModuleAll call, kept so HideEfcSkill2 can put it
	/// back after the gold knife.
	/// </summary>
	protected Sprite sprKnife;
	public GameObject goPtcSkill2Paper;
	public GameObject goPtcSkill3Ray;
	public GameObject goGroupEyes;
	public GameObject goEyesGold;
	public ParticleSystem ptcSkill4Orb;

	// 캐릭터 애니메이션 //
	[Header("Character Animation")]
	public Animator animFood;
	public Animator animEyes;
	public Animator animBurn;
	public GameObject goBoosterEfc;
	protected Animator animSelf;
	protected RectTransform trfSelf;
	public AudioSource asCharacterKnife;
	public AudioSource asCharacterKnifeBoost;
	public AudioSource asCharacterFinish;
	
	
	// 컴포넌트 //
	[Header("Manager Component")]
	public ATapMgr cmpATapMgr;

	//--------------------------------------------//

	protected float fFoodStep	= 1.0f;
	/// <summary>
	/// True only when boost was requested and the state is not finish; while true, PlaySoundTouch
	/// stays silent.
	/// </summary>
	protected bool bBoost;
	/// <summary>
	/// True only while the cook state is applied; it guards AnimFanStart and AnimFanEnd against
	/// repeated calls.
	/// </summary>
	protected bool bAnimFan;

	// 초기화 //
	void Awake(){
		trfSelf 	= GetComponent<RectTransform> ();
		
		animSelf	= GetComponent<Animator> ();
	}

	// 캐릭터 변경 //
	public void SetModule(int type, string path){
		// type is zero-based: 0 hair, 1 eyes, 2 mouth, 3 body sheet, 4 accessory, 5 tool; any
		// other value changes nothing.
		switch(type+1){
			// 머리 //
		case 1:
			sprendHair.sprite = Resources.Load<Sprite> (path);
			break;
			
			// 눈 //
		case 2:
			sprendEyes.sprite = Resources.Load<Sprite> (path);
			break;
			
			// 입 //
		case 3:
			sprendMouth.sprite = Resources.Load<Sprite> (path);
			break;
			
			// 몸체 //
		case 4:
			// Loads every sprite at the path and routes each one by its name. Names not listed are
			// ignored, and renderers with no matching sprite keep their old one.
			Sprite[] arspr = Resources.LoadAll<Sprite> (path);
			
			for(int i=0; i<arspr.Length; i++){
				switch(arspr [i].name){
				case BODY_BODY:
					sprendBody.sprite = arspr[i];
					break;
					
				case BODY_LEGS:
					sprendLegs.sprite = arspr[i];
					break;
					
				case BODY_ARM:
					sprendArmRight.sprite = arspr[i];
					sprendArmLeft.sprite = arspr[i];
					break;

				case BODY_FACEBase:
					sprendFace.sprite = arspr[i];
					break;

				case BODY_FACEDark:
					sprendFaceShadow.sprite = arspr[i];
					break;

				case BODY_ARMBase:
					sprendArmLeftBase.sprite = arspr[i];
					sprendArmRightBase.sprite = arspr[i];
					break;

				case BODY_ARMDark:
					sprendArmLeftShadow.sprite = arspr[i];
					sprendArmRightShadow.sprite = arspr[i];
					break;

				case BODY_LEGSBase:
					sprendLegsBase.sprite = arspr[i];
					break;

				case BODY_EYESClose:
					sprendEyesClose.sprite = arspr[i];
					break;

				case BODY_EYESCute:
					sprendEyesCute.sprite = arspr[i];
					break;

				case BODY_EYESAngry:
					sprendEyesAngry.sprite = arspr[i];
					break;

				case BODY_EYESGold:
					sprendEyesGolden.sprite = arspr[i];
					break;

				case BODY_MOUTHAngry:
					sprendMouthAngry.sprite = arspr[i];
					break;
				}
			}
			break;
			
			// 악세사리 //
		case 5:
			sprendAcc.sprite = Resources.Load<Sprite> (path);
			break;
			
			// 도구 //
		case 6:
			// The new tool is always stored, but while CAbilMgr.GetSkill() is true the visible kit
			// sprite is left as it is; HideEfcSkill2 shows sprKnife later.
			sprKnife			= Resources.Load<Sprite> (path);
			if(!Singleton<CAbilMgr>.Instance.GetSkill()){
				sprendKit.sprite	= sprKnife;
			}
			break;
		}
	}

	// 캐릭터 세팅
	public void SetModuleAll(string[] arpath){
		// 머리 //
		sprendHair.sprite = Resources.Load<Sprite> (arpath[0]);

		// 눈 //
		sprendEyes.sprite = Resources.Load<Sprite> (arpath[1]);
		
		// 입 //
		sprendMouth.sprite = Resources.Load<Sprite> (arpath[2]);

		// 몸체 //
		Sprite[] arspr = Resources.LoadAll<Sprite> (arpath[3]);
			
		// Uses arpath[0] to arpath[5] in the order of SetModule's types 0 to 5, so the array needs
		// at least six entries. This loop routes body-sheet sprites by name exactly as SetModule
		// does.
		for(int i=0; i<arspr.Length; i++){
			switch(arspr [i].name){
			case BODY_BODY:
				sprendBody.sprite = arspr[i];
				break;
				
			case BODY_LEGS:
				sprendLegs.sprite = arspr[i];
				break;
				
			case BODY_ARM:
				sprendArmRight.sprite = arspr[i];
				sprendArmLeft.sprite = arspr[i];
				break;

			case BODY_FACEBase:
				sprendFace.sprite = arspr[i];
				break;
				
			case BODY_FACEDark:
				sprendFaceShadow.sprite = arspr[i];
				break;
				
			case BODY_ARMBase:
				sprendArmLeftBase.sprite = arspr[i];
				sprendArmRightBase.sprite = arspr[i];
				break;
				
			case BODY_ARMDark:
				sprendArmLeftShadow.sprite = arspr[i];
				sprendArmRightShadow.sprite = arspr[i];
				break;
				
			case BODY_LEGSBase:
				sprendLegsBase.sprite = arspr[i];
				break;
				
			case BODY_EYESClose:
				sprendEyesClose.sprite = arspr[i];
				break;
				
			case BODY_EYESCute:
				sprendEyesCute.sprite = arspr[i];
				break;
				
			case BODY_EYESAngry:
				sprendEyesAngry.sprite = arspr[i];
				break;
				
			case BODY_EYESGold:
				sprendEyesGolden.sprite = arspr[i];
				break;
				
			case BODY_MOUTHAngry:
				sprendMouthAngry.sprite = arspr[i];
				break;
			}
		}

		// 악세사리 //
		sprendAcc.sprite = Resources.Load<Sprite> (arpath [4]);
		
		// 도구 //
		sprKnife			= Resources.Load<Sprite> (arpath [5]);
		// Same rule as in SetModule: the tool is stored but not shown while the skill is active.
		if(!Singleton<CAbilMgr>.Instance.GetSkill()){
			sprendKit.sprite	= sprKnife;
		}
	}
	
	// 피부색 변경
	public void ChangeSkinColor(int colorindex){
		// Only the base and shadow overlays are tinted, never the swappable body, arm and leg
		// sprites, and the legs get no shadow color. An index at or past the end of AR_CLR_SKIN
		// leaves every color as it was; AR_CLR_SKIN_DARK is read at the same index.
		if(colorindex < Global.AR_CLR_SKIN.Length){
			sprendFace.color = Global.AR_CLR_SKIN[colorindex];
			sprendFaceShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
			
			sprendArmLeftBase.color = Global.AR_CLR_SKIN[colorindex];
			sprendArmLeftShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
			
			sprendArmRightBase.color = Global.AR_CLR_SKIN[colorindex];
			sprendArmRightShadow.color = Global.AR_CLR_SKIN_DARK[colorindex];
			
			sprendLegsBase.color = Global.AR_CLR_SKIN[colorindex];
		}
	}
	/// <summary>
	/// Tints the same targets as the indexed overload, using explicit colors instead of the table.
	/// </summary>
	public void ChangeSkinColor(Color skinColor, Color shadowColor){
		sprendFace.color = skinColor;
		sprendFaceShadow.color = shadowColor;
			
		sprendArmLeftBase.color = skinColor;
		sprendArmLeftShadow.color = shadowColor;
		
		sprendArmRightBase.color = skinColor;
		sprendArmRightShadow.color = shadowColor;
		
		sprendLegsBase.color = skinColor;
	}

	// 상태 변경 //
	// 모든 소리 정지
	public void StopSoundAll(){
		if(asCharacterKnifeBoost.isPlaying){
			asCharacterKnifeBoost.Stop();
		}
		if(asCharacterKnife.isPlaying){
			asCharacterKnife.Stop();
		}
		if(asCharacterFinish.isPlaying){
			asCharacterFinish.Stop();
		}
	}
	// 칼질 사운드 제외하고 소리 정지
	public void StopSoundExcKnife(){
		if(asCharacterKnifeBoost.isPlaying){
			asCharacterKnifeBoost.Stop();
		}
		if(asCharacterFinish.isPlaying){
			asCharacterFinish.Stop();
		}
	}
	// 터치 //
	public void PlaySoundTouch(){
		// The touch knife sound is muted while boosting. Unlike PlaySoundIdle, it restarts the
		// clip even if it is already playing, so each touch starts the sound from the beginning.
		if(bBoost){
			return;
		}
		else if(asCharacterKnife.clip == null){
			return;
		}
		asCharacterKnife.Play ();
	}

	// 피니쉬 사운드 재생 //
	public void PlaySoundFinish(){
		// Does nothing without a clip or while the clip is already playing, so repeated calls
		// never restart it.
		if(asCharacterFinish.clip == null){
			return;
		}
		else if(asCharacterFinish.isPlaying){
			return;
		}
		asCharacterFinish.Play ();
	}

	// 피니쉬 사운드 정지 //
	public void StopSoundFinish(){
		if(asCharacterFinish.isPlaying){
			asCharacterFinish.Stop();
		}
	}

	// 부스터 타입 칼질 사운드 시작 //
	public void PlaySoundBoost(){
		// Like PlaySoundFinish, this does nothing without a clip or while the clip is already
		// playing.
		if(asCharacterKnifeBoost.clip == null){
			return;
		}
		else if(asCharacterKnifeBoost.isPlaying){
			return;
		}
		asCharacterKnifeBoost.Play ();
	}

	// 부스터 타입 칼질 사운드 정지 //
	public void StopSoundBoost(){
		if(asCharacterKnifeBoost.isPlaying){
			asCharacterKnifeBoost.Stop();
		}
	}

	// 칼질 사운드 재생 //
	public void PlaySoundIdle(){
		if(asCharacterKnife.clip == null){
			return;
		}
		else if(asCharacterKnife.isPlaying){
			return;
		}
		asCharacterKnife.Play ();
	}



	// 이벤트 메소드 //
	void OnMouseDown(){
		// Unity calls this on a click over this object's collider. Only the eyes react; there is
		// no sound and no state change.
		animEyes.SetTrigger ("trgTouch");
	}

	// 연출 메소드 //
	public void AccelAnimation(){
		// ChangeState clears these triggers again, so a touch that has not fired yet is dropped
		// when the state changes.
		animSelf.SetTrigger ("trgTouch");
		animFood.SetTrigger ("trgTouch");
		PlaySoundTouch ();
	}

	public void SetBooster(){
		// Boost is on if any source asks for it: the ability manager, the rate manager, or the
		// auto-tap manager when one is assigned.
		bool bbooster = Singleton<CAbilMgr>.Instance.GetBoostAnim() || Singleton<CCRateMgr>.Instance.GetIncNow();
		if(cmpATapMgr != null){
			bbooster = bbooster || cmpATapMgr.GetAutoTapEnable();
		}

		// Keeps the current character state and only updates boost; ChangeState returns early if
		// neither differs.
		ChangeState (charState, bbooster);
	}

	public void AnimFanStart(){
		if(bAnimFan){
			return;
		}
		
		// Switches to cook while keeping the current boost flag.
		ChangeState (eCharState.cook, bBoost);
	}

	public void AnimFanEnd(){
		if(!bAnimFan){
			return;
		}
		
		ChangeState (eCharState.idle, bBoost);
	}

	public void CookFinish(){
		// Finish always clears boost, which turns off the burner boost and the booster effect
		// object.
		ChangeState (eCharState.finish, false);
		// Invoked by method name, so renaming CookFinishAni silently stops the return to idle
		// after 0.6 seconds.
		Invoke ("CookFinishAni", 0.6f);
	}

	protected void CookFinishAni(){
		// Recomputes boost the same way as SetBooster, because finish forced it off.
		bool bbooster = Singleton<CAbilMgr>.Instance.GetBoostAnim() || Singleton<CCRateMgr>.Instance.GetIncNow();
		if(cmpATapMgr != null){
			bbooster = bbooster || cmpATapMgr.GetAutoTapEnable();
		}
		ChangeState (eCharState.idle, bbooster);
	}

	public void IncreaseFoodStep(){
		// Cycles through 1 to 6: from 6 the step becomes 7 and wraps to 1.
		fFoodStep++;
		if(fFoodStep > 6){
			fFoodStep = 1;
		}
		animFood.SetFloat ("fStep", fFoodStep);
	}

	public void ResetFoodStep(){
		fFoodStep	= 1;
		animFood.SetFloat ("fStep", fFoodStep);
	}

	// 연출 타입 변경 //
	public void ChangeState(eFoodCookState state){
		// A repeated food type returns before ResetFoodStep, so the step counter keeps its value.
		if(state.Equals(foodState)){
			return;
		}

		ResetFoodStep ();

		// Vegetable, meat and fish share the knife motion, while the food animator receives the
		// food enum value itself. For example, dough sends 3 to both animators, since roll is also
		// 3.
		switch(state){
		case eFoodCookState.vegetable:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.knife);
			animFood.SetInteger ("iCookType", (int)state);
			break;
			
		case eFoodCookState.meat:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.knife);
			animFood.SetInteger ("iCookType", (int)state);
			break;

		case eFoodCookState.fish:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.knife);
			animFood.SetInteger ("iCookType", (int)state);
			break;
			
		case eFoodCookState.dough:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.roll);
			animFood.SetInteger ("iCookType", (int)state);
			break;
			
		case eFoodCookState.mix:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.mix);
			animFood.SetInteger ("iCookType", (int)state);
			break;
			
		default:
			animSelf.SetInteger ("iCookType", (int)eCharCookState.knife);
			animFood.SetInteger ("iCookType", (int)eCharCookState.knife);
			break;
		}

		foodState	= state;
	}

	// 캐릭터 연출 타입 변경 //
	protected void ChangeState(eCharState state, bool bbooster){
		// Compares against the animator's current iState rather than charState, so the animator
		// parameter decides whether the state counts as unchanged.
		bool bsamestate		= animSelf.GetInteger("iState").Equals((int)state);
		// True when the burner's boost flag already matches the one this state takes; finish
		// never boosts.
		bool bsameburn		= animBurn.GetInteger ("iState").Equals ((int)eBurnState.boost).Equals (bbooster && !state.Equals(eCharState.finish));
		
		// 같은 상태일 경우 패스 //
		if(bsamestate && bsameburn){
			return;
		}

		charState		= state;
		bBoost		= bbooster && !state.Equals(eCharState.finish);
		
		// 버너 부스터 //
		if(!bsameburn){
			// The eyes are set to boost or idle here, and the state block below may overwrite
			// them; for example, finish forces eEyesState.finish.
			if(bBoost){
				animBurn.SetInteger("iState", (int)eBurnState.boost);
				animEyes.SetInteger ("iState", (int)eEyesState.boost);
			}
			else{
				animBurn.SetInteger("iState", (int)eBurnState.idle);
				animEyes.SetInteger ("iState", (int)eEyesState.idle);
			}
			goBoosterEfc.SetActive(bBoost);

			animSelf.SetBool("bBoost", bBoost);
			animFood.SetBool("bBoost", bBoost);
		}

		// 캐릭터 상태 변경 //
		if(!bsamestate){
			switch(state){
			case eCharState.finish:
				bAnimFan	= false;
				animEyes.SetInteger ("iState", (int)eEyesState.finish);
				break;
				
			case eCharState.idle:
				bAnimFan	= false;
				if(bBoost){
					animEyes.SetInteger ("iState", (int)eEyesState.boost);
				}
				else{
					animEyes.SetInteger ("iState", (int)eEyesState.idle);
				}
				break;
				
			case eCharState.cook:
				bAnimFan	= true;
				break;
			}
			
			animSelf.SetInteger ("iState", (int)state);
			animFood.SetInteger ("iState", (int)state);

		}

		// Clears pending touch triggers after every applied change, so a queued touch does not
		// play in the new state.
		animEyes.ResetTrigger ("trgTouch");
		animSelf.ResetTrigger ("trgTouch");
		animFood.ResetTrigger ("trgTouch");
	}



	// 연출 함수 //
	// 크리티컬 연출 표현 //
	public void ShowEfcCritical(){
		// Returns early while the effect is already active, so this only turns it on and never
		// restarts it.
		if(goPtcCritical.activeSelf){
			return;
		}
		goPtcCritical.SetActive (true);
	}

	// 능력 1 연출 표현 //
	public void ShowEfcSkill1(){
		animEyes.SetTrigger ("trgAngry");
		// Calling Stop and then Play restarts the orb particles from the beginning, even if they
		// were still playing.
		ptcSkill4Orb.gameObject.SetActive (true);
		ptcSkill4Orb.Stop ();
		ptcSkill4Orb.Play ();
	}

	public void HideEfcSkill1(){
	}

	public void ShowEfcSkill2(){
		goPtcSkill1Plus.SetActive (true);
		goPtcSkill1Knife.SetActive (true);
		// Swaps in the gold tool; HideEfcSkill2 restores sprKnife.
		sprendKit.sprite	= sprKnifeGold;
	}
	
	public void HideEfcSkill2(){
		goPtcSkill1Plus.SetActive (false);
		goPtcSkill1Knife.SetActive (false);
		sprendKit.sprite	= sprKnife;
	}

	public void ShowEfcSkill3(){
		goPtcSkill2Paper.SetActive (true);
	}
	
	public void HideEfcSkill3(){
		goPtcSkill2Paper.SetActive (false);
	}

	public void ShowEfcSkill4(){
		// Hides the normal eye group and shows the golden eyes; HideEfcSkill4 reverses all three
		// changes.
		goPtcSkill3Ray.SetActive (true);
		goEyesGold.SetActive (true);
		goGroupEyes.SetActive (false);
	}
	
	public void HideEfcSkill4(){
		goPtcSkill3Ray.SetActive (false);
		goEyesGold.SetActive (false);
		goGroupEyes.SetActive (true);
	}
}
