/*
 * Shows the customizable character with UI widgets. It loads hair, eyes, mouth, body sheet,
 * accessory and tool sprites from Resources and sizes each widget to its sprite. Hair, body,
 * accessory and tool are then moved so their placement does not depend on each asset's pivot. Skin
 * tinting touches only the overlay widgets, as in the sprite-renderer version. Update counts frame
 * time and, every 10 to 15 seconds, fires the next of two random idle triggers on animSelf.
 */
using UnityEngine;

public class CharacterUIFSM : MonoBehaviour {
	// 몸체 에셋 경로 //
	public const string BODY_BODY 	= "body";
	public const string BODY_ARM  	= "arm";
	public const string BODY_LEGS	= "legs";

	// 캐릭터 부위 지정 렌더러 //
	[Header("Character Skin")]
	public UISprite sprendFace;
	public UISprite sprendFaceShadow;
	public UISprite sprendArmRightBase;
	public UISprite sprendArmRightShadow;
	public UISprite sprendArmLeftBase;
	public UISprite sprendArmLeftShadow;
	public UISprite sprendLegsBase;

	[Header("Character Change")]
	public UISprite sprendEyesClose;
	public UISprite sprendEyesCute;
	
	[Header("Character Customizing")]
	public UI2DSprite sprendEyes;
	public UI2DSprite sprendMouth;
	public UI2DSprite sprendHair;
	public UI2DSprite sprendAcc;
	
	public UI2DSprite sprendBody;
	public UI2DSprite sprendArmRight;
	public UI2DSprite sprendArmLeft;
	public UI2DSprite sprendLegs;
	public UI2DSprite sprendKit;

	// 캐릭터 애니메이션 //
	public Animator animSelf;

	// 컴포넌트 //
	protected Transform trfHair;
	protected Transform trfBody;
	/// <summary>
	/// fBaseBodyX, fBaseBodyY and fBaseAccX are not assigned in this class, so they start at 0; the
	/// other base offsets come from the initializers below.
	/// </summary>
	protected float fBaseBodyX;
	protected float fBaseBodyY;
	
	protected Transform trfAcc;
	protected float fBaseAccX;
	
	protected Transform trfTool;

	//--------------------------------------------//
	// 임의 설정 연출 변수 //
	protected const float F_RandTimeMin		= 10;
	protected const float F_RandTimeMax		= 15;
	/// <summary>
	/// iRandState runs from 0 to I_RandStateMax, advancing one step per trigger.
	/// </summary>
	protected const int I_RandStateMax		= 1;

	/// <summary>
	/// Seconds since the last random trigger, compared against fRandTime.
	/// </summary>
	protected float fRandTick;
	protected float fRandTime;
	protected int iRandState;

	protected float fBaseHairX		= 0.613827f;
	protected float fBaseHairY		= 13.244114f;
	protected float fBaseAccY		= 45.4166f;
	protected float fBaseToolX		= 31;
	protected float fBaseToolY		= 8;

	void Awake(){
		// Cached once here; the repositioning in SetModule and SetModuleAll writes localPosition
		// through these transforms.
		trfHair		= sprendHair.GetComponent<Transform> ();
		trfBody		= sprendBody.GetComponent<Transform> ();
		trfAcc		= sprendAcc.GetComponent<Transform> ();
		trfTool		= sprendKit.GetComponent<Transform> ();
		
		// The first wait is a random float between 10 and 15 seconds.
		fRandTime	= Random.Range (F_RandTimeMin, F_RandTimeMax);

	}

	void Update(){
		fRandTick += Time.deltaTime;
		if(fRandTick >= fRandTime){
			// Reset to 0 instead of subtracting, so time past the threshold is dropped and each
			// wait is drawn fresh.
			fRandTick	= 0;
			fRandTime	= Random.Range (F_RandTimeMin, F_RandTimeMax);

			ChangeRandState ();
		}
	}

	// 캐릭터 변경 //
	public void SetModule(int type, string path){
		// Uses the same zero-based type order as CharacterFSM, from 0 hair to 5 tool; other values
		// do nothing.
		switch(type+1){
			// 머리 //
		case 1:
			sprendHair.sprite2D = Resources.Load<Sprite> (path);
			sprendHair.MakePixelPerfect ();
			
			// Sprite.pivot is in pixels, so this moves the widget by the gap between the sprite's
			// center and its pivot. For example, a 40-pixel-wide hair with pivot.x 10 gives x =
			// 0.613827 + 10. If the widget draws centered, the asset's pivot then lands on the
			// base point.
			float fbasex = fBaseHairX + (sprendHair.sprite2D.rect.width / 2.0f - sprendHair.sprite2D.pivot.x);
			float fbasey = fBaseHairY + (sprendHair.sprite2D.rect.height / 2.0f - sprendHair.sprite2D.pivot.y);
			trfHair.localPosition = new Vector3(fbasex, fbasey, 0);
			break;
			
			// 눈 //
		case 2:
			sprendEyes.sprite2D = Resources.Load<Sprite> (path);
			sprendEyes.MakePixelPerfect ();
			break;
			
			// 입 //
		case 3:
			sprendMouth.sprite2D = Resources.Load<Sprite> (path);
			sprendMouth.MakePixelPerfect ();
			break;
			
			// 몸체 //
		case 4:
			// Only body, legs and arm are taken from the sheet here, and other names are ignored;
			// only the body part is repositioned.
			Sprite[] arspr = Resources.LoadAll<Sprite> (path);
			
			for(int i=0; i<arspr.Length; i++){
				switch(arspr [i].name){
				case BODY_BODY:
					sprendBody.sprite2D = arspr[i];
					sprendBody.MakePixelPerfect ();
					
					float fbasex1 = fBaseBodyX + (sprendBody.sprite2D.rect.width / 2.0f - sprendBody.sprite2D.pivot.x);
					float fbasey1 = fBaseBodyY + (sprendBody.sprite2D.rect.height / 2.0f - sprendBody.sprite2D.pivot.y);
					trfBody.localPosition = new Vector3(fbasex1, fbasey1, 0);
					break;
					
				case BODY_LEGS:
					sprendLegs.sprite2D = arspr[i];
					sprendLegs.MakePixelPerfect ();
					break;
					
				case BODY_ARM:
					sprendArmRight.sprite2D = arspr[i];
					sprendArmLeft.sprite2D = arspr[i];
					sprendArmRight.MakePixelPerfect ();
					sprendArmLeft.MakePixelPerfect ();
					break;
				}
			}
			break;
			
			// 악세사리 //
		case 5:
			sprendAcc.sprite2D = Resources.Load<Sprite> (path);
			sprendAcc.MakePixelPerfect ();
			
			float fbasex2 = fBaseAccX + (sprendAcc.sprite2D.rect.width / 2.0f - sprendAcc.sprite2D.pivot.x);
			float fbasey2 = fBaseAccY + (sprendAcc.sprite2D.rect.height / 2.0f - sprendAcc.sprite2D.pivot.y);
			trfAcc.localPosition = new Vector3(fbasex2, fbasey2, 0);
			break;
			
			// 도구 //
		case 6:
			sprendKit.sprite2D = Resources.Load<Sprite> (path);
			sprendKit.MakePixelPerfect ();
			
			float fbasex3 = fBaseToolX + (sprendKit.sprite2D.rect.width / 2.0f - sprendKit.sprite2D.pivot.x);
			float fbasey3 = fBaseToolY + (sprendKit.sprite2D.rect.height / 2.0f - sprendKit.sprite2D.pivot.y);
			trfTool.localPosition = new Vector3(fbasex3, fbasey3, 0);
			break;
		}
	}
	
	// 캐릭터 세팅 //
	public void SetModuleAll(string[] arpath){
		// Assigns every sprite first, then sizes and repositions them below, so arpath needs at
		// least six entries. Eyes, mouth, legs and arms are only resized, not moved.
		sprendHair.sprite2D = Resources.Load<Sprite> (arpath[0]);
		sprendEyes.sprite2D = Resources.Load<Sprite> (arpath[1]);
		sprendMouth.sprite2D = Resources.Load<Sprite> (arpath[2]);
		
		Sprite[] arspr = Resources.LoadAll<Sprite> (arpath[3]);
		
		for(int i=0; i<arspr.Length; i++){
			switch(arspr [i].name){
			case BODY_BODY:
				sprendBody.sprite2D = arspr[i];
				break;
				
			case BODY_LEGS:
				sprendLegs.sprite2D = arspr[i];
				break;
				
			case BODY_ARM:
				sprendArmRight.sprite2D = arspr[i];
				sprendArmLeft.sprite2D = arspr[i];
				break;
			}
		}
		
		sprendAcc.sprite2D = Resources.Load<Sprite> (arpath[4]);
		sprendKit.sprite2D = Resources.Load<Sprite> (arpath[5]);
		
		sprendEyes.MakePixelPerfect ();
		sprendMouth.MakePixelPerfect ();
		sprendLegs.MakePixelPerfect ();
		sprendArmRight.MakePixelPerfect ();
		sprendArmLeft.MakePixelPerfect ();

		sprendHair.MakePixelPerfect ();
		float fbasex = fBaseHairX + (sprendHair.sprite2D.rect.width / 2.0f - sprendHair.sprite2D.pivot.x);
		float fbasey = fBaseHairY + (sprendHair.sprite2D.rect.height / 2.0f - sprendHair.sprite2D.pivot.y);
		trfHair.localPosition = new Vector3(fbasex, fbasey, 0);
		
		// The body is repositioned even if the sheet had no body sprite, using whatever sprite the
		// widget already held.
		sprendBody.MakePixelPerfect ();
		float fbasex1 = fBaseBodyX + (sprendBody.sprite2D.rect.width / 2.0f - sprendBody.sprite2D.pivot.x);
		float fbasey1 = fBaseBodyY + (sprendBody.sprite2D.rect.height / 2.0f - sprendBody.sprite2D.pivot.y);
		trfBody.localPosition = new Vector3(fbasex1, fbasey1, 0);
		
		sprendAcc.MakePixelPerfect ();
		float fbasex2 = fBaseAccX + (sprendAcc.sprite2D.rect.width / 2.0f - sprendAcc.sprite2D.pivot.x);
		float fbasey2 = fBaseAccY + (sprendAcc.sprite2D.rect.height / 2.0f - sprendAcc.sprite2D.pivot.y);
		trfAcc.localPosition = new Vector3(fbasex2, fbasey2, 0);
		
		sprendKit.MakePixelPerfect ();
		float fbasex3 = fBaseToolX + (sprendKit.sprite2D.rect.width / 2.0f - sprendKit.sprite2D.pivot.x);
		float fbasey3 = fBaseToolY + (sprendKit.sprite2D.rect.height / 2.0f - sprendKit.sprite2D.pivot.y);
		trfTool.localPosition = new Vector3(fbasex3, fbasey3, 0);
	}
	
	// 피부색 변경
	public void ChangeSkinColor(int colorindex){
		// Tints only the overlay widgets; an index at or past the end of AR_CLR_SKIN changes
		// nothing.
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
	public void ChangeSkinColor(Color skinColor, Color shadowColor){
		sprendFace.color = skinColor;
		sprendFaceShadow.color = shadowColor;
		
		sprendArmLeftBase.color = skinColor;
		sprendArmLeftShadow.color = shadowColor;
		
		sprendArmRightBase.color = skinColor;
		sprendArmRightShadow.color = shadowColor;
		
		sprendLegsBase.color = skinColor;
	}
	
	// 연출 변경
	public void ChangeRandState(){
		// Sets one trigger and clears the other, so at most one random animation is pending. The
		// state goes 0, 1, 0, … because I_RandStateMax is 1.
		switch(iRandState){
		case 0:
			animSelf.SetTrigger ("trgRand1");
			animSelf.ResetTrigger ("trgRand2");
			break;
		case 1:
			animSelf.SetTrigger ("trgRand2");
			animSelf.ResetTrigger ("trgRand1");
			break;
		}
		
		iRandState++;
		if(iRandState > I_RandStateMax){
			iRandState	= 0;
		}
	}
}
