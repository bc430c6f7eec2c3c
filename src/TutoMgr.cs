/*
 * Runs a guided main tutorial that moves step by step, plus two side tutorials for the costume and
 * card screens. Start loads the saved main step from the PlayerPrefs key "tutofirst", and
 * SetTutoStep never moves it backward. Other managers report taps and panel changes through
 * SetTutoSubStep. For main steps, ShowTutoStep(bool) picks a substep from game data and the open
 * UI panel, then ShowTutoStep(int) shows the matching popup, buttons and pointers. When a step
 * reaches its default branch, it saves the next step and calls SetTutoStep again, so one call can
 * pass several steps. The costume and card tutorials are checked before the main step and keep
 * their own saved flags.
 */
using UnityEngine;
using System.Collections;

public class TutoMgr : MonoBehaviour {
	/// <summary>
	/// Main tutorial steps in the order they are played; each value is also the row index into
	/// arW_V3pos for that step's pointer positions.
	/// </summary>
	public const int TUTO_Start = 0;
	public const int TUTO_Chef = 1;
	public const int TUTO_Manage = 2;
	public const int TUTO_Skill = 3;
	public const int TUTO_Kitchen = 4;
	public const int TUTO_Boss = 5;
	public const int TUTO_Res = 6;
	public const int TUTO_Prs = 7;
	/// <summary>
	/// Any step at or above this value counts as finished, and ShowTutoStep(bool) ends the tutorial
	/// there.
	/// </summary>
	protected const int TUTO_Finish = 8;	
	/// <summary>
	/// Shares the value 8 with TUTO_Finish, so arW_V3pos row 8 holds the costume pointer positions.
	/// SetTutoSubStep(8) runs the costume tutorial while it is not yet done.
	/// </summary>
	public const int TUTO_Costume = 8;
	/// <summary>
	/// Side tutorial id passed to SetTutoSubStep; like TUTO_Costume it is never stored in
	/// iTutoStep.
	/// </summary>
	public const int TUTO_Card = 9;
	
	/// <summary>
	/// Root of the whole overlay; IsOnTuto reports its active state and HideTutoPopup turns it off.
	/// </summary>
	public GameObject goGroupTuto;					
	public GameObject goGroupTap;						
	public Transform trfLblTap;						
	public Transform trfTutoPointTap;					

	/// <summary>
	/// goGroupAll holds the popup, which is moved through trfGroupAll. goPop1 and goPop2 are its
	/// two variants, one on at a time: goPop1 shows lblTutoCon, and goPop2 is shown only by the
	/// restaurant step.
	/// </summary>
	public GameObject goGroupAll;						
	public GameObject goPop1;							
	public GameObject goPop2;							
	/// <summary>
	/// Each ShowTutoStep(int) call turns goBtnCard off, and each step branch decides goBtnStart and
	/// goBtnBoss.
	/// </summary>
	public GameObject goBtnStart;						
	public GameObject goBtnBoss;						
	public GameObject goBtnCard;

	public Transform trfGroupAll;						
	public Transform trfFairy;						

	public TweenScale twsTutoPopup;					
	public UILabel lblTutoCon;						
	public UILabel lblTutoCon2;						
	public UILabel lblTutoCon3;						

	protected bool bLoading = true;					

	/// <summary>
	/// Set once the main tutorial is past its last step or skipped in Start. Every main-step method
	/// returns early while it is true, but the costume and card tutorials still run.
	/// </summary>
	protected bool bTutoFinish;						
	protected int iTutoStep;							
	/// <summary>
	/// iTutoTap1 counts taps inside a group and iTutoTap2 counts completed groups. They are not
	/// saved, so after a restart a tap phase begins again from its first position.
	/// </summary>
	protected int iTutoTap1;							
	protected int iTutoTap2;							

	/// <summary>
	/// Set by the first and second press of goBtnStart through BtnCheckTutoStart. Both must be true
	/// before the Start step's tap phase begins, and neither is saved.
	/// </summary>
	protected bool bTutoPopup;						
	protected bool bTutoPopup2;						

	/// <summary>
	/// Per-step completion flags. Start seeds them from saved play data, and some are set again
	/// when their substep is shown, so the next recompute in ShowTutoStep(bool) moves on.
	/// </summary>
	protected bool bTutoSkill;						
	protected bool bTutoKitchen;					
	protected bool bTutoBoss;							
	protected bool bTutoBoss2;						
	protected bool bTutoRes;							
	protected bool bTutoPrs;							

	/// <summary>
	/// tutoPoint is the shared pointer used by most steps and by the costume tutorial. tutoPointTap
	/// serves the Start, Chef and Manage tap phases, and the rest are set only by their own step
	/// and disabled by the others.
	/// </summary>
	public TutoPoint tutoPoint;						
	public TutoPoint tutoPointTap;					
	public TutoPoint tutoPointChef;					
	public TutoPoint tutoPointManage;					
	public TutoPoint tutoPointKitchen1;				
	public TutoPoint tutoPointKitchen2;				
	public TutoPoint tutoPointRes;					
	
	/// <summary>
	/// bTutoCostume is the saved completion flag. bTutoCostume2 turns true once the target
	/// accessory is worn and is not saved, so completion waits until the player leaves the
	/// accessory menu.
	/// </summary>
	protected bool bTutoCostume;						
	protected bool bTutoCostume2;						
	protected bool bTutoCard;							
	public TutoPoint tutoPointCostume;				

	/// <summary>
	/// The value is cast to int to index ar_V3PopupPos, so the enum order and that array must stay
	/// aligned.
	/// </summary>
	public enum eTutoPopPos {
		Center,
		Top,
		Bottom,
		BottomHigh,
	}

	/// <summary>
	/// Local positions for trfGroupAll, one per eTutoPopPos; for example Bottom casts to 2 and
	/// places the popup at (0, -350).
	/// </summary>
	protected static readonly Vector3[] ar_V3PopupPos = new Vector3[4]{
		new Vector3(0f, 0f, 0f)                  
		, new Vector3(0f, 380f, 0f)                
		, new Vector3(0f, -350f, 0f)               
		, new Vector3(0f, -230f, 0f)               
	};

	/// <summary>
	/// ShowTutoStep(int) reads arW_V3pos[iTutoStep][substep]; the Start step instead uses entries 0
	/// to 4 for substeps 2 to 6. ShowTutoCostume reads row TUTO_Costume. An index past a row's
	/// length throws, so each new pointer substep needs an entry here.
	/// </summary>
	protected static readonly Vector3[][] arW_V3pos = new Vector3[9][]{
		                           
		new Vector3[5]{
			new Vector3(200f,180f,0f)			
			, new Vector3(-280f,48f,0f)		
			, new Vector3(-200f,320f,0f)		
			, new Vector3(120f,240f,0f)		
			, new Vector3(64f,-64f,0f)		
		}
		                           
		, new Vector3[2]{
			new Vector3(-254f,-600f,0f)		
			, new Vector3(292f,132f,0f)		
		}
		                        
		, new Vector3[2]{
			new Vector3(-110f,-600f,0f)		
			, new Vector3(292f,132f,0f)		
		}
		                        
		, new Vector3[1]{
			new Vector3(76f,-482f,0f)			
		}
		                           
		, new Vector3[6]{
			new Vector3(292f,418f,0f)			
			, new Vector3(306f,244f,0f)		
			, new Vector3(292f,274f,0f)		
			, new Vector3(-64f,210f,0f)		
			, new Vector3(232f,256f,0f)		
			, new Vector3(284f,532f,0f)		
		}
		                           
		, new Vector3[1]{
			new Vector3(0f,0f,0f)				
		}
		                           
		, new Vector3[2]{
			new Vector3(110f,-600f,0f)		
			, new Vector3(220f,-194f,0f)		
		}
		                           
		, new Vector3[1]{
			new Vector3(110f,-600f,0f)		
		}
		                           
		, new Vector3[4]{
			new Vector3(194f,44f,0f)			
			, new Vector3(-64f,210f,0f)		
			, new Vector3(232f,224f,0f)		
			, new Vector3(284f,532f,0f)		
		}
	};

	/// <summary>
	/// Target for the tap pointer in the Chef and Manage tap phases. It starts at the origin and is
	/// replaced by SetRandPos after each group of three taps.
	/// </summary>
	protected Vector3 v3RandPos = Vector3.zero;      

	[Header("Manager Component")]
	public KitchenMgr cmpKitchenMgr;               
	public CustomMgr cmpCustomMgr;			     
	public SkillMgr cmpSkillMgr;					    
	public ATapMgr cmpATapMgr;                        
	public UIGame cmpUIGame;						    


	void Awake () {
		bLoading = true;
	}

	// Use this for initialization
	void Start () {
		bLoading = false;

		// Saved main step, 0 when no save exists.
		iTutoStep = PlayerPrefs.GetInt( "tutofirst", 0 );

		// Skill 2 counts as learned once it has been used. If it has not, the polling coroutine
		// waits until it is used and auto-tap is off.
		bTutoSkill = Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount > 0;
		if( !bTutoSkill ) StartCoroutine( AutoCheckAutoTap() );

		// A non-zero first kitchen selection at load treats the kitchen step's goal as already
		// met.
		bTutoKitchen = !Singleton<TCDataMgr>.Instance.kitchenSelDataList[0].SELECTED.Equals(0);
		// Both boss flags come from the same test, so a player who ever reached cook level 100
		// skips both exam popups and gets substep 3 directly.
		bTutoBoss = TCDataMgr.playData.CookLevelMax>=100;
		bTutoBoss2 = TCDataMgr.playData.CookLevelMax>=100;
		bTutoRes = TCDataMgr.playData.CookLevel>=101;
		bTutoPrs = TCDataMgr.playData.NewResCount > 0;
		
		// Side tutorial flags are stored as 1 for done; any other value counts as not done.
		bTutoCostume = PlayerPrefs.GetInt( "tutocostume", 0 ).Equals(1);
		bTutoCard = PlayerPrefs.GetInt( "tutocard", 0 ).Equals(1);
		
		// The step buttons start hidden; ShowTutoStep(int) turns on only the one the current
		// substep needs.
		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		goBtnCard.SetActive(false);

		goGroupTap.SetActive(false);

		// A non-zero NewResCount finishes the main tutorial and saves step 8. Because bTutoFinish
		// is then set, the SetTutoStep call below returns without showing anything.
		if( TCDataMgr.playData.NewResCount > 0UL ) {
			if( !iTutoStep.Equals( TUTO_Finish ) ) {
				bTutoFinish = true;
				SaveTutoStep( TUTO_Finish );
			}
		}

		// With the default flags and a fresh save, this shows Start substep 0.
		SetTutoStep( iTutoStep );
	}//void Start () {

	public void ReloadLanguage() {
		// Refreshes the two labels that ShowTutoPopup does not fill, after a language change.
		lblTutoCon2.text = LocalizationText.GetText( "nrhelp_con" );
		lblTutoCon3.text = LocalizationText.GetText( "nrhelp_reset" );
	}//public void ReloadLanguage() {

	public bool IsOnTuto() {
		// False for substeps that call HideTutoPopup, even when a pointer has just been set.
		return goGroupTuto.activeSelf;
	}//public bool IsOnTuto() {

	protected void SetRandPos() {
		// Float ranges are inclusive: x from -220 to 220, y from 0 to 340.
		v3RandPos = new Vector3( 
			Random.Range(-220f, 220f)
			, Random.Range(0f, 340f)
			, 0f );
	}//protected void SetRandPos() {

	protected void SetRandomTap() {
		goGroupTuto.SetActive( true );
		goGroupAll.SetActive( false );
		goGroupTap.SetActive( true );
		// Puts the tap label 40 units above the tap pointer's transform, so callers set the
		// pointer before calling this.
		trfLblTap.localPosition = new Vector3(
			trfTutoPointTap.localPosition.x
			, trfTutoPointTap.localPosition.y+40f
			, 0f );
	}//protected void SetRandomTap() {

	protected void ShowTutoPopup( string strtext, eTutoPopPos pos ) {
		// Shows the text variant at the enum's position and hides the tap group.
		trfGroupAll.localPosition = ar_V3PopupPos[(int)pos];
		lblTutoCon.text = strtext;
		goGroupTuto.SetActive( true );
		goGroupAll.SetActive( true );
		goPop1.SetActive( true );
		goPop2.SetActive( false );
		goGroupTap.SetActive( false );
	}//protected void ShowTutoPopup() {

	protected void ShowTutoPopup2( eTutoPopPos pos ) {
		// Same as ShowTutoPopup but turns on goPop2, whose text is not set here.
		trfGroupAll.localPosition = ar_V3PopupPos[(int)pos];
		goGroupTuto.SetActive( true );
		goGroupAll.SetActive( true );
		goPop1.SetActive( false );
		goPop2.SetActive( true );
		goGroupTap.SetActive( false );
	}//protected void ShowTutoPopup2( eTutoPopPos pos ) {

	protected void HideTutoPopup() {
		// Only the root is turned off; goGroupAll, goPop1 and goPop2 keep their state until the
		// next show call sets them.
		goGroupTuto.SetActive( false );
	}//protected void HideTutoPopup() {

	public void BtnCheckTutoStart() {
		// The first press sets bTutoPopup, which shows Start substep 1. The second sets
		// bTutoPopup2 and hides the button, which opens the tap phase at substep 2. After the
		// Start step, SetTutoStep ignores the call because 0 is below the current step.
		if( bTutoPopup ) {
			bTutoPopup2 = true;
			goBtnStart.SetActive(false);
		}//if( bTutoPopup ) {
		else {
			bTutoPopup = true;
		}//else {

		SetTutoStep( TUTO_Start );
	}//public void BtnCheckTutoStart() {

	public void BtnCheckTutoBoss() {
		// Each press recomputes the Boss substep, from 0 to 1 to 3, as bTutoBoss and bTutoBoss2
		// become true; substep 3 resumes time and ends the step.
		SetTutoSubStep( TUTO_Boss );
	}//public void BtnCheckTutoBoss() {

	public void BtnCheckTutoCard() {
		// Saves the card tutorial as done, then redraws the main step; ShowTutoStep returns at
		// once if the main tutorial is finished.
		bTutoCard = true;
		SaveTutoSub();
		goBtnCard.SetActive(false);
		HideTutoPopup();
		ShowTutoStep();
	}//public void BtnCheckTutoCard() {

	protected void SetTutoStep( int istep ) {
		if( bTutoFinish ) return;

		// Lower steps are ignored; an equal step redraws the current one with btap false.
		if( istep<iTutoStep ) return;

		iTutoStep = istep;

		ShowTutoStep();
	}//protected void SetTutoStep( int istep ) {

	public void SetTutoSubStep( int istep, bool btap = false ) {

		// Side tutorials take priority. While costume is not done, an open costume panel or a
		// request for TUTO_Costume runs it, whatever istep was.
		if( !bTutoCostume ) {
			if( cmpUIGame.GetCurPanel()==(int)GAME_MENU.COSTUME || istep==TUTO_Costume ) {
				ShowTutoCostume();
				return;
			}//if( cmpUIGame.GetCurPanel()==(int)GAME_MENU.COSTUME || istep==TUTO_Costume ) {
		}//if( !bTutoCostume ) {

		// Same rule for the card tutorial, reached only when the costume case did not apply.
		if( !bTutoCard ) {
			if( cmpUIGame.GetCurPanel()==(int)GAME_MENU.CARD || istep==TUTO_Card ) {
				ShowTutoCard();
				return;
			}//if( cmpUIGame.GetCurPanel()==(int)GAME_MENU.CARD || istep==TUTO_Card ) {
		}//if( !bTutoCard ) {

		if( bTutoFinish ) return;

		// Events for any step other than the current one are dropped, so callers can report events
		// without knowing the current step.
		if( !istep.Equals(iTutoStep) ) return;

		// btap reports a tap; only the Start, Chef and Manage tap phases count it.
		ShowTutoStep( btap );
	}//public void SetTutoSubStep( int istep, bool btap = false ) {

	/// <summary>
	/// Shows a given substep directly, skipping the state-based choice but keeping the finished and
	/// current-step checks.
	/// </summary>
	public void SetTutoSubStep( int istep
		, int isubstep ) {
		if( bTutoFinish ) return;

		if( !istep.Equals( iTutoStep ) ) return;

		ShowTutoStep( isubstep );
	}//public void SetTutoSubStep( int istep, int isubstep ) {

	/// <summary>
	/// Picks a substep for iTutoStep from flags, play data and the open panel, updating tap
	/// counters when btap is set, then passes it to ShowTutoStep(int). A substep with no case of
	/// its own there makes that method save and start the next step.
	/// </summary>
	protected void ShowTutoStep( bool btap = false ) {
		if( bTutoFinish ) return;

		int isubstep;

		switch( iTutoStep ) {
			case TUTO_Start :
				// A full-screen panel pauses the Start step at substep 7 and resets the counters,
				// so the tap phase restarts from its first position.
				if( !cmpUIGame.GetIsPanelFull() ) {
					if( bTutoPopup && bTutoPopup2 ) {
						// Two taps make one group. iTutoTap2 values 0 to 4 pick substeps 2 to 6,
						// and 5 picks 8, which ends the step. Example: after the 7th tap iTutoTap1
						// is 1 and iTutoTap2 is 3, giving substep 5 and position arW_V3pos[0][3].
						if( btap ) {
							iTutoTap1++;
							if( iTutoTap1>=2 ) {
								iTutoTap1 = 0;
								iTutoTap2++;
							}//if( iTutoTap1 >= 2 ) {
						}//if( btap ) {

						if( iTutoTap2<1 ) {
							isubstep = 2;
						}//if( iTutoTap2<1 ) {
						else if( iTutoTap2<2 ) {
							isubstep = 3;
						}//else if( iTutoTap2<2 ) {
						else if( iTutoTap2<3 ) {
							isubstep = 4;
						}//else if( iTutoTap2<3 ) {
						else if( iTutoTap2<4 ) {
							isubstep = 5;
						}//else if( iTutoTap2<4 ) {
						else if( iTutoTap2<5 ) {
							isubstep = 6;
						}//else if( iTutoTap2<5 ) {
						else {
							isubstep = 8;
						}//else
					}//if( bTutoPopup && bTutoPopup2 ) {
					else if( bTutoPopup ) {
						isubstep = 1;
						iTutoTap1 = iTutoTap2 = 0;
					}//else if( bTutoPopup ) {
					else {
						isubstep = 0;
						iTutoTap1 = iTutoTap2 = 0;
					}//else
				}//if( !cmpUIGame.GetIsPanelFull() ) {
				else {
					isubstep = 7;
					iTutoTap1 = iTutoTap2 = 0;
				}//else
			break;//case TUTO_Start
			case TUTO_Chef :
					// Below character level 2 the explanation shows when the upgrade panel is open
					// (1); otherwise a pointer leads to it (0).
					if( TCDataMgr.playData.CharLevel < 2 ) {
						if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.UPGRADE_TOOL) ) {
							isubstep = 1;
							iTutoTap1 = iTutoTap2 = 0;
						}//if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.UPGRADE_TOOL) ) {
						else {
							isubstep = 0;
							iTutoTap1 = iTutoTap2 = 0;
						}//else {
					}//if( TCDataMgr.playData.CharLevel < 2 ) {
					else if( TCDataMgr.playData.GameMoney 
						>= Singleton<TCDataMgr>.Instance.manageDataList[0].CurPrice ) {
						// Money for the first management item ends the step: substep 3 has no case
						// in ShowTutoStep(int).
						isubstep = 3;
					}//else if( TCDataMgr.playData.GameMoney >= ...CurPrice ) {
					else {
						isubstep = 2;
						// Three taps make a group and move the tap pointer to a new random spot.
						// Ten groups, 30 taps in all, give substep 4, which also ends the step.
						if( btap ) {
							iTutoTap1++;
							if( iTutoTap1>=3 ) {
								iTutoTap1 = 0;
								iTutoTap2++;
								SetRandPos();
								if( iTutoTap2>=10 ) {
									isubstep = 4;
								}//if( iTutoTap2 >= 10 ) {
							}//if( iTutoTap1 >= 3 ) {
						}//if( btap ) {
					}//else {
				break;//case TUTO_Chef
			case TUTO_Manage :
					// Once any management level is bought, the same tap phase of ten groups of
					// three taps runs as in the Chef step and ends at substep 4.
					if( Singleton<TCDataMgr>.Instance.iManageLevelSum > 0 ) {
						isubstep = 2;
						if( btap ) {
							iTutoTap1++;
							if( iTutoTap1>=3 ) {
								iTutoTap1 = 0;
								iTutoTap2++;
								SetRandPos();
								if( iTutoTap2>=10 ) {
									isubstep = 4;
								}//if( iTutoTap2 >= 10 ) {
							}//if( iTutoTap1 >= 3 ) {
						}//if( btap ) {
					}//if( Singleton<TCDataMgr>.Instance.iManageLevelSum > 0 ) {
					else if( TCDataMgr.playData.GameMoney 
						< Singleton<TCDataMgr>.Instance.manageDataList[0].CurPrice ) {
						// Without money for the first management item, substep 3 hides every hint
						// and waits.
						isubstep = 3;
						iTutoTap1 = iTutoTap2 = 0;
					}//else if( TCDataMgr.playData.GameMoney < ...CurPrice ) {
					else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.MANAGEMENT) ) {
						// With the management panel open the explanation shows (1); otherwise a
						// pointer leads to the panel (0).
						isubstep = 1;
						iTutoTap1 = iTutoTap2 = 0;
					}//if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.MANAGEMENT) ) {
					else {
						isubstep = 0;
						iTutoTap1 = iTutoTap2 = 0;
					}//else {
				break;//case TUTO_Manage
			case TUTO_Skill :
				// Same test as the polling coroutine: the step ends at substep 2 only when skill 2
				// has been used and auto-tap is off again.
				bTutoSkill = Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount > 0
					&& !cmpATapMgr.GetAutoTapEnable();
				if( bTutoSkill ) {
					isubstep = 2;
				}//if( bTutoSkill ) {
				else {
					// Skill not yet used: the popup and pointer show while no panel is open (0).
					// With a panel open, or while auto-tap still runs after use, everything hides
					// (1).
					if( Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount<1 ) {
						if( cmpUIGame.GetIsPanelNone() ) {
							isubstep = 0;
						}//if( cmpUIGame.GetIsPanelNone() ) {
						else {
							isubstep = 1;
						}//else {
					}//if( ...skillDataList[2].UseCount<1 ) {
					else {
						isubstep = 1;
					}//else {
				}//else {
				break;//case TUTO_Skill
			case TUTO_Kitchen :
					// Below cook level 15 the kitchen step stays hidden at substep 6.
					if( TCDataMgr.playData.CookLevel < 15 ) {
						isubstep = 6;
					}//if( TCDataMgr.playData.CookLevel < 15 ) {
					else if( Singleton<TCDataMgr>.Instance.kitchenSelDataList[0].SELECTED>0 && bTutoKitchen ) {
						isubstep = 7;
					}//else if( ...SELECTED>0 && bTutoKitchen ) {
					else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.KITCHEN) ) {
						// Inside the kitchen panel the tool menu gives 2. The first menu, while
						// the kitchen goal is unmet, gives 5 once something is selected, 4 when
						// item 1 is current, else 3. Any other menu hides hints (6).
						if( cmpKitchenMgr.IsToolMenuOn() ) {
							isubstep = 2;
						}//if( cmpKitchenMgr.IsToolMenuOn() ) {
						else if( cmpKitchenMgr.GetCurMenu().Equals(0) && !bTutoKitchen ) {
							if( Singleton<TCDataMgr>.Instance.kitchenSelDataList[0].SELECTED>0 ) {
								isubstep = 5;
							}//if( ...SELECTED>0 ) {
							else if( cmpKitchenMgr.GetCurItem().Equals(1) ) {
								isubstep = 4;
							}//else if
							else {
								isubstep = 3;
							}//else
						}//else if( cmpKitchenMgr.GetCurMenu().Equals(0) && !bTutoKitchen ) {
						else {
							isubstep = 6;
						}//else
					}//else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.KITCHEN) ) {
					else if( cmpUIGame.GetIsPanelFull() ) {
						// Another full panel hides hints; an open side menu gives pointer 1 and
						// the plain game view pointer 0.
						isubstep = 6;
					}//else if( cmpUIGame.GetIsPanelFull() ) {
					else if( cmpUIGame.GetIsSideMenu() ) {
						isubstep = 1;
					}//else if( cmpUIGame.GetIsSideMenu() ) {
					else {
						isubstep = 0;
					}//else {
				break;//case TUTO_Kitchen
			case TUTO_Boss :
					// Substeps follow the boss flags: 0 shows the first exam popup, 1 the second,
					// and 3 ends the step. A full panel gives 2, which keeps time stopped with no
					// popup.
					if( !cmpUIGame.GetIsPanelFull() ) {
						if( bTutoBoss && bTutoBoss2 ) {
							isubstep = 3;
						}//if( bTutoBoss && bTutoBoss2 ) {
						else if( bTutoBoss ) {
							isubstep = 1;
						}//else if( bTutoBoss ) {
						else {
							isubstep = 0;
						}//else {
					}//if( !cmpUIGame.GetIsPanelFull() ) {
					else {
						isubstep = 2;
					}//else {
				break;//case TUTO_Boss
			case TUTO_Res :
					// bTutoRes is true once substep 1 has been shown, or from load at cook level
					// 101; it then gives 2, which ends the step.
					if( bTutoRes ) {
						isubstep = 2;
					}//if( bTutoRes ) {
					else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.RESTAURANT) ) {
						isubstep = 1;
					}//else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.RESTAURANT) ) {
					else {
						isubstep = 0;
					}//else {
				break;//case TUTO_Res
			case TUTO_Prs :
					// Same pattern as the Res step, using bTutoPrs.
					if( bTutoPrs ) {
						isubstep = 2;
					}//if( bTutoPrs ) {
					else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.RESTAURANT) ) {
						isubstep = 1;
					}//else if( cmpUIGame.GetCurPanel().Equals((int)GAME_MENU.RESTAURANT) ) {
					else {
						isubstep = 0;
					}//else {
				break;//case TUTO_Prs
				default :
					// Ends the main tutorial for good and removes its pointers. The shared
					// tutoPoint is kept while the costume tutorial is pending, because
					// ShowTutoCostume still uses it.
					bTutoFinish = true;

					if( bTutoCostume && tutoPoint != null ) tutoPoint.DestroyPoint();

					// The step pointers are destroyed together, with tutoPointTap alone as the
					// null check.
					if( tutoPointTap != null ) {
						tutoPointTap.DestroyPoint();
						tutoPointChef.DestroyPoint();
						tutoPointManage.DestroyPoint();
						tutoPointKitchen1.DestroyPoint();
						tutoPointKitchen2.DestroyPoint();
						tutoPointRes.DestroyPoint();
					}//if( tutoPointTap != null ) {

					return;
		}//switch( iTutoStep ) {

		ShowTutoStep( isubstep );
	}//protected void ShowTutoStep( bool btap = false ) {

	/// <summary>
	/// Each step branch first disables the pointers it does not use, then shows its substep. From
	/// its default case it instead saves iTutoStep + 1 and calls SetTutoStep, which recomputes the
	/// substep for the new step.
	/// </summary>
	protected void ShowTutoStep( int isubstep ) {
		if( bTutoFinish ) return;

		goBtnCard.SetActive(false);
		// The costume pointer is hidden on every main redraw; only ShowTutoCostume sets it again.
		if( tutoPointCostume != null ) tutoPointCostume.DisablePoint();

		switch( iTutoStep ) {
			case TUTO_Start :
					goBtnBoss.SetActive(false);
					tutoPoint.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();

					// From the Start step through the Res step, a non-zero NewResCount skips the
					// step. Each skip saves and re-enters, so one call can walk forward to the Prs
					// step, which waits for that condition instead.
					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					switch( isubstep ) {
						// Substeps 0 and 1 are the two start popups confirmed by goBtnStart; 2 to
						// 6 each put the tap pointer at the next fixed position in row 0.
						case 0 :
							goBtnStart.SetActive(true);
							tutoPointTap.DisablePoint();
							ShowTutoPopup( LocalizationText.GetText( "tuto_start_1" ), eTutoPopPos.Center );
						break;//case 0
						case 1 :
							goBtnStart.SetActive(true);
							tutoPointTap.DisablePoint();
							ShowTutoPopup( LocalizationText.GetText( "tuto_tap_1" ), eTutoPopPos.Center );
						break;//case 1
						case 2 :
							goBtnStart.SetActive(false);
							goGroupTap.SetActive(true);
							tutoPointTap.SetPoint( arW_V3pos[iTutoStep][0], TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 2
						case 3 :
							goBtnStart.SetActive(false);
							goGroupTap.SetActive(true);
							tutoPointTap.SetPoint( arW_V3pos[iTutoStep][1], TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 3
						case 4 :
							goBtnStart.SetActive(false);
							goGroupTap.SetActive(true);
							tutoPointTap.SetPoint( arW_V3pos[iTutoStep][2], TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 4
						case 5 :
							goBtnStart.SetActive(false);
							goGroupTap.SetActive(true);
							tutoPointTap.SetPoint( arW_V3pos[iTutoStep][3], TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 5
						case 6 :
							goBtnStart.SetActive(false);
							goGroupTap.SetActive(true);
							tutoPointTap.SetPoint( arW_V3pos[iTutoStep][4], TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 6
						// A full-screen panel is open: the overlay and tap pointer hide until it
						// closes.
						case 7 :
							goBtnStart.SetActive(false);
							HideTutoPopup();
							tutoPointTap.DisablePoint();
						break;//case 7
						default :
							// Substep 8, reached after ten taps, ends the Start step; clearing the
							// counters lets the Chef tap phase begin from zero.
							iTutoTap1 = iTutoTap2 = 0;

							HideTutoPopup();
							goGroupTap.SetActive(false);
							tutoPointTap.DisablePoint();
							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Start
			case TUTO_Chef :
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					switch( isubstep ) {
						case 0 :
							goGroupTap.SetActive(false);
							HideTutoPopup();
							tutoPointTap.DisablePoint();
							tutoPointChef.DisablePoint();
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomLeft );
						break;//case 0
						case 1 :
							goGroupTap.SetActive(false);
							ShowTutoPopup( LocalizationText.GetText( "tuto_chef_2" ), eTutoPopPos.Center );
							tutoPoint.DisablePoint();
							tutoPointTap.DisablePoint();
							tutoPointChef.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
						break;//case 1
						case 2 :
							goGroupTap.SetActive(true);
							HideTutoPopup();
							tutoPoint.DisablePoint();
							tutoPointChef.DisablePoint();
							// The random spot stays at the origin until the first group of three
							// taps calls SetRandPos.
							tutoPointTap.SetPoint( v3RandPos, TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 2
						default :
							// Substeps 3 and 4 both land here and end the Chef step.
							iTutoTap1 = iTutoTap2 = 0;

							goGroupTap.SetActive(false);
							HideTutoPopup();
							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Chef
			case TUTO_Manage :
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointChef.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					switch( isubstep ) {
						case 0 :
							goGroupTap.SetActive(false);
							HideTutoPopup();
							tutoPointTap.DisablePoint();
							tutoPointManage.DisablePoint();
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomLeft );
						break;//case 0
						case 1 :
							goGroupTap.SetActive(false);
							ShowTutoPopup( LocalizationText.GetText( "tuto_manage_2" ), eTutoPopPos.Center );
							tutoPointTap.DisablePoint();
							tutoPoint.DisablePoint();
							tutoPointManage.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
						break;//case 1
						case 2 :
							goGroupTap.SetActive(true);
							HideTutoPopup();
							tutoPoint.DisablePoint();
							tutoPointManage.DisablePoint();
							tutoPointTap.SetPoint( v3RandPos, TutoPoint.PointAngle.Normal );
							SetRandomTap();
						break;//case 2
						case 3 :
							goGroupTap.SetActive(false);
							HideTutoPopup();
							tutoPoint.DisablePoint();
							tutoPointTap.DisablePoint();
							tutoPointManage.DisablePoint();
						break;//case 3
						default :
							iTutoTap1 = iTutoTap2 = 0;
							// bTutoSkill is refreshed before moving to the Skill step so
							// GetAvailTool matches the current skill and auto-tap state at once.
							bTutoSkill = Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount > 0
								&& !cmpATapMgr.GetAutoTapEnable();

							goGroupTap.SetActive(false);
							HideTutoPopup();
							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Manage
			case TUTO_Skill :
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointTap.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					switch( isubstep ) {
						case 0 :
							ShowTutoPopup( LocalizationText.GetText( "tuto_skill_1" ), eTutoPopPos.BottomHigh );
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight );
						break;//case 0
						case 1 :
							HideTutoPopup();
							tutoPoint.DisablePoint();
						break;//case 1
						default :
							HideTutoPopup();

							// Opened before saving and advancing, so the Kitchen substep chosen
							// next is computed after this call.
							cmpKitchenMgr.OpenTool();

							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Skill
			case TUTO_Kitchen :
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointTap.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointRes.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					switch( isubstep ) {
						case 0 :
							HideTutoPopup();
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.DisablePoint();
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.TopRight );
						break;//case 0
						case 1 :
							HideTutoPopup();
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.DisablePoint();
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.TopRight );
						break;//case 1
						case 2 :
							ShowTutoPopup( LocalizationText.GetText( "tuto_kit_2" ), eTutoPopPos.Bottom );
							tutoPoint.DisablePoint();
							tutoPointKitchen2.DisablePoint();
							tutoPointKitchen1.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
						break;//case 2
						case 3 :
							ShowTutoPopup( LocalizationText.GetText( "tuto_kit_2" ), eTutoPopPos.Bottom );
							tutoPoint.DisablePoint();
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
						break;//case 3
						case 4 :
							ShowTutoPopup( LocalizationText.GetText( "tuto_kit_4" ), eTutoPopPos.Center );
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.DisablePoint();
							tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
						break;//case 4
						case 5 :
							// With the selection already non-zero, setting this makes the next
							// recompute choose 7 and end the step.
							bTutoKitchen = true;
							ShowTutoPopup( LocalizationText.GetText( "tuto_kit_5" ), eTutoPopPos.Center );
							tutoPoint.DisablePoint();
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.DisablePoint();
						break;//case 5
						case 6 :
							HideTutoPopup();
							tutoPoint.DisablePoint();
							tutoPointKitchen1.DisablePoint();
							tutoPointKitchen2.DisablePoint();
						break;//case 6
						default :
							HideTutoPopup();
							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Kitchen
			case TUTO_Boss :
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					tutoPoint.DisablePoint();
					tutoPointTap.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						goBtnBoss.SetActive(false);
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					// The boss step runs only at cook level exactly 100: below it the hints hide
					// and the step waits, above it the step is skipped.
					if( TCDataMgr.playData.CookLevel < 100 ) {
						goBtnBoss.SetActive(false);
						HideTutoPopup();
						return;
					}//if( TCDataMgr.playData.CookLevel < 100 ) {
					else if( TCDataMgr.playData.CookLevel > 100 ) {
						goBtnBoss.SetActive(false);
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//else if( TCDataMgr.playData.CookLevel > 100 ) {

					switch( isubstep ) {
						case 0 :
							// Time stays stopped while the exam popups show and is restarted only
							// in the default case, when the step ends.
							Time.timeScale = 0;
							goBtnBoss.SetActive(true);
							ShowTutoPopup( LocalizationText.GetText( "tuto_exam_1" ), eTutoPopPos.Center );
							bTutoBoss = true;
						break;//case 0
						case 1 :
							Time.timeScale = 0;
							goBtnBoss.SetActive(true);
							ShowTutoPopup( LocalizationText.GetText( "tuto_exam_2" ), eTutoPopPos.Center );
							bTutoBoss2 = true;
						break;//case 1
						case 2 :
							Time.timeScale = 0;
							goBtnBoss.SetActive(false);
							HideTutoPopup();
						break;//case 2
						default :
							Time.timeScale = 1;
							goBtnBoss.SetActive(false);
							HideTutoPopup();
							iTutoStep++;
							SaveTutoStep( iTutoStep );
							SetTutoStep( iTutoStep );
						break;//default :
					}//switch( isubstep ) {
			break;//case TUTO_Boss
			case TUTO_Res :
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointTap.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();

					if( TCDataMgr.playData.NewResCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( TCDataMgr.playData.NewResCount > 0 ) {

					// The Res step waits hidden until cook level 101.
					if( TCDataMgr.playData.CookLevel < 101 ) {
						HideTutoPopup();
						tutoPointRes.DisablePoint();
						tutoPoint.DisablePoint();
						return;
					}//if( TCDataMgr.playData.CookLevel < 101 ) {
					else {
						switch( isubstep ) {
							case 0 :
								HideTutoPopup();
								tutoPointRes.DisablePoint();
								tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight );
							break;//case 0
							case 1 :
								// Marks the step as seen, so the next recompute gives 2 and ends
								// it.
								bTutoRes = true;
								ShowTutoPopup2( eTutoPopPos.Center );
								tutoPointRes.DisablePoint();
								tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.Normal );
							break;//case 1
							default :
								HideTutoPopup();
								iTutoStep++;
								SaveTutoStep( iTutoStep );
								SetTutoStep( iTutoStep );
							break;//default :
						}//switch( isubstep ) {
					}//else {
			break;//case TUTO_Res
			case TUTO_Prs :
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					tutoPointTap.DisablePoint();
					tutoPointChef.DisablePoint();
					tutoPointManage.DisablePoint();
					tutoPointKitchen1.DisablePoint();
					tutoPointKitchen2.DisablePoint();
					tutoPointRes.DisablePoint();
					// Any prestige ends the last main step; the next step is 8, and the default
					// case in ShowTutoStep(bool) finishes the tutorial.
					if( Singleton<TCDataMgr>.Instance.iPrestigeCount > 0 ) {
						HideTutoPopup();
						iTutoStep++;
						SaveTutoStep( iTutoStep );
						SetTutoStep( iTutoStep );
						return;
					}//if( Singleton<TCDataMgr>.Instance.iPrestigeCount > 0 ) {
					else {
						// With NewResCount still zero the step waits with hints hidden.
						if( TCDataMgr.playData.NewResCount<1 ) {
							HideTutoPopup();
							tutoPoint.DisablePoint();
							return;
						}//if( TCDataMgr.playData.NewResCount<1 ) {
						else {
							switch( isubstep ) {
								case 0 :
									ShowTutoPopup( LocalizationText.GetText( "tuto_newre_3" ), eTutoPopPos.Center );
									tutoPoint.SetPoint( arW_V3pos[iTutoStep][isubstep], TutoPoint.PointAngle.BottomRight );
								break;//case 0
								case 1 :
									bTutoPrs = true;
									ShowTutoPopup( LocalizationText.GetText( "tuto_newre_3" ), eTutoPopPos.Center );
									tutoPoint.DisablePoint();
								break;//case 1
								default :
									HideTutoPopup();
									iTutoStep++;
									SaveTutoStep( iTutoStep );
									SetTutoStep( iTutoStep );
								break;//default :
							}//switch( isubstep ) {
						}//else {
					}//else {
			break;//case TUTO_Prs
			default :
					// Reached when SetTutoSubStep(int, int) names a step past the last one. Does
					// the same cleanup as the default case in ShowTutoStep(bool), and also hides
					// the buttons and popup.
					goGroupTap.SetActive(false);
					goBtnStart.SetActive(false);
					goBtnBoss.SetActive(false);
					bTutoFinish = true;
					HideTutoPopup();

					if( bTutoCostume && tutoPoint != null ) tutoPoint.DestroyPoint();

					if( tutoPointTap != null ) {
						tutoPointTap.DestroyPoint();
						tutoPointChef.DestroyPoint();
						tutoPointManage.DestroyPoint();
						tutoPointKitchen1.DestroyPoint();
						tutoPointKitchen2.DestroyPoint();
						tutoPointRes.DestroyPoint();
					}//if( tutoPointTap != null ) {
			break;//default :
		}//switch( iTutoStep ) {
	}//protected void ShowTutoStep( int isubstep ) {

	/// <summary>
	/// Checks every half second until skill 2 has been used and auto-tap is off, then reports a
	/// Skill event. SetTutoSubStep drops the event unless the Skill step is current or a side
	/// tutorial applies.
	/// </summary>
	protected IEnumerator AutoCheckAutoTap() {
		while( !bTutoSkill ) {
			yield return new WaitForSeconds( 0.5f );
			bTutoSkill = Singleton<TCDataMgr>.Instance.skillDataList[2].UseCount > 0
				&& !cmpATapMgr.GetAutoTapEnable();
		}//while( !bTutoSkill ) {

		SetTutoSubStep( TUTO_Skill, false );
	}//protected IEnumerator AutoCheckAutoTap() {

	public bool GetAvailTool() {
		// Returns the Skill step condition, refreshed by the polling coroutine and by
		// ShowTutoStep.
		return bTutoSkill;
	}//public bool GetAvailTool() {

	/// <summary>
	/// Walks the costume tutorial from the open panel and costume menu, placing pointers at row
	/// TUTO_Costume entries 0, 1 and 2. It completes only after the target accessory is worn and
	/// the player leaves the accessory menu or the panel.
	/// </summary>
	protected void ShowTutoCostume() {
		if( bTutoCostume ) return;

		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		goBtnCard.SetActive(false);
		if( tutoPoint != null ) tutoPoint.DisablePoint();

		if( tutoPointTap != null ) {
			tutoPointTap.DisablePoint();
			tutoPointChef.DisablePoint();
			tutoPointManage.DisablePoint();
			tutoPointKitchen1.DisablePoint();
			tutoPointKitchen2.DisablePoint();
			tutoPointRes.DisablePoint();
		}//if( tutoPointTap != null ) {

		// Outside the costume panel: if the accessory was worn, complete and save the tutorial;
		// otherwise hide its hints and redraw the main step.
		if( cmpUIGame.GetCurPanel() != (int)GAME_MENU.COSTUME ) {
			if( bTutoCostume2 ) {
				bTutoCostume = true;
				SaveTutoSub();
				HideTutoPopup();

				// While the main tutorial runs, its pointers return through ShowTutoStep. Once it
				// is finished, tutoPoint is destroyed here, because the finish cleanup kept it for
				// this tutorial.
				if( !bTutoFinish ) {
					ShowTutoStep();
				}//if( !bTutoFinish ) {
				else if( tutoPoint != null ) tutoPoint.DestroyPoint();

				if( tutoPointCostume != null ) {
					tutoPointCostume.DestroyPoint();
				}//if( tutoPointCostume != null ) {
			}//if( bTutoCostume2 ) {
			else {
				tutoPoint.DisablePoint();
				tutoPointCostume.DisablePoint();

				HideTutoPopup();

				ShowTutoStep();
			}//else {
		}//if( cmpUIGame.GetCurPanel() != (int)GAME_MENU.COSTUME ) {
		else if( cmpCustomMgr.GetCurMenu()==CT.ACC ) {
			// The target is entry 1 of the CT.ACC list; it counts as worn when customizeData.Acc
			// holds its MNum.
			int icosnum = Singleton<TCDataMgr>.Instance.customPDataWList[CT.ACC][1].MNum;
			if( TCDataMgr.customizeData.Acc==icosnum ) {
				bTutoCostume2 = true;
				tutoPoint.DisablePoint();
				tutoPointCostume.DisablePoint();
				ShowTutoPopup( LocalizationText.GetText( "tuto_cost_3" ), eTutoPopPos.Center );
			}//if( TCDataMgr.customizeData.Acc==icosnum ) {
			else if( cmpCustomMgr.GetCurItem()==icosnum ) {
				// Target item is current but not worn: the shared pointer goes to entry 2 with the
				// centered popup.
				tutoPointCostume.DisablePoint();
				tutoPoint.SetPoint( arW_V3pos[TUTO_Costume][2], TutoPoint.PointAngle.Normal );
				ShowTutoPopup( LocalizationText.GetText( "tuto_cost_2" ), eTutoPopPos.Center );
			}//else if( cmpCustomMgr.GetCurItem()==icosnum ) {
			else {
				// Target not yet current: the costume pointer goes to entry 1 and the popup sits
				// at the bottom.
				tutoPoint.DisablePoint();
				tutoPointCostume.SetPoint( arW_V3pos[TUTO_Costume][1], TutoPoint.PointAngle.Normal );
				ShowTutoPopup( LocalizationText.GetText( "tuto_cost_2" ), eTutoPopPos.Bottom );
			}//else
		}//else if( cmpCustomMgr.GetCurMenu()==CT.ACC ) {
		else if( bTutoCostume2 ) {
			// Worn, and now in another costume menu: complete the same way as outside the panel.
			bTutoCostume = true;
			SaveTutoSub();
			HideTutoPopup();

			if( !bTutoFinish ) {
				ShowTutoStep();
			}//if( !bTutoFinish ) {
			else if( tutoPoint != null ) tutoPoint.DestroyPoint();

			if( tutoPointCostume != null ) {
				tutoPointCostume.DestroyPoint();
			}//if( tutoPointCostume != null ) {
		}//else if( bTutoCostume2 ) {
		else {
			// On the costume panel but not in the accessory menu: point at entry 0.
			tutoPointCostume.DisablePoint();
			tutoPoint.SetPoint( arW_V3pos[TUTO_Costume][0], TutoPoint.PointAngle.Normal );
			ShowTutoPopup( LocalizationText.GetText( "tuto_cost_1" ), eTutoPopPos.Bottom );
		}//else {
	}//protected void ShowTutoCostume() {

	/// <summary>
	/// The card popup and button stay until BtnCheckTutoCard records completion and redraws the
	/// main step, whose pointers are disabled here.
	/// </summary>
	protected void ShowTutoCard() {
		if( bTutoCard ) return;

		goBtnStart.SetActive(false);
		goBtnBoss.SetActive(false);
		if( tutoPoint != null ) tutoPoint.DisablePoint();

		if( tutoPointTap != null ) {
			tutoPointTap.DisablePoint();
			tutoPointChef.DisablePoint();
			tutoPointManage.DisablePoint();
			tutoPointKitchen1.DisablePoint();
			tutoPointKitchen2.DisablePoint();
			tutoPointRes.DisablePoint();
		}//if( tutoPointTap != null ) {

		ShowTutoPopup( LocalizationText.GetText( "tuto_card_1" ), eTutoPopPos.Center );
		goBtnCard.SetActive(true);
	}//protected void ShowTutoCard() {

	protected void SaveTutoStep( int istep ) {
		// Updates the in-memory step and writes it to disk at once, so the new step survives the
		// app closing right after.
		iTutoStep = istep;
		PlayerPrefs.SetInt( "tutofirst", iTutoStep );
		PlayerPrefs.Save();
	}//protected void SaveTutoStep() {

	protected void SaveTutoSub() {

		// Writes both side flags together as 1 for done, matching the Equals(1) test in Start.
		PlayerPrefs.SetInt( "tutocostume", bTutoCostume ? 1 : 0 );
		PlayerPrefs.SetInt( "tutocard", bTutoCard ? 1 : 0 );
		PlayerPrefs.Save();
	}//protected void SaveTutoSub() {

}//public class TutoMgr : MonoBehaviour {
