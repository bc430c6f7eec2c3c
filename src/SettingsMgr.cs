/*
 * Loads, previews, saves and reverts the game's audio, push-notification and language settings.
 * Awake reads saved values from PlayerPrefs, falling back to defaults and the device language, and
 * copies them into the "Bef" backup fields. It also pushes them into the slider and toggle widgets
 * and applies them to every AudioSource under three wrapper transforms. Widget callbacks change
 * audio live; CancelSettings restores the backups, while SaveSettings makes the current values the
 * new backups and writes them to PlayerPrefs. Language follows the same pattern through
 * iSelectedLanguage and Global.iLanguage, and ChangeLanguage broadcasts a saved change to the
 * other managers.
 */
using UnityEngine;

public class SettingsMgr : MonoBehaviour {

	// Language Enum
	public const int LANG_EN = 0;
	/// <summary>
	/// Each LANG_ value is an index into both arStrLangName and arTglLanguage, so the constants,
	/// the name strings and the toggle array must stay in the same order; for example LANG_JA = 8
	/// selects arStrLangName[8], "JA".
	/// </summary>
	public const int LANG_KO = 1;
	public const int LANG_ES = 2;
	public const int LANG_PT = 3;
	public const int LANG_DE = 4;
	public const int LANG_FR = 5;
	public const int LANG_RU = 6;
    public const int LANG_IT = 7;
    public const int LANG_JA = 8;
	public const int LANG_CN = 9;
	public const int LANG_TW = 10;
    public const int LANG_IN = 11;

	// Language String
	public static readonly string[] arStrLangName = new string[]{"EN", 		// 영어
																"KO", 		// 한국어
																"ES", 		// 스페인어
																"PT", 		// 포르투갈어
																"DE", 		// 독일어
																"FR", 		// 프랑스어
																"RU", 		// 러시아어
                                                              "IT",         // 이탈리아어
                                                              "JA",         // 일본어
																"CN", 		// 중국어 간체
																"TW", 		// 중국어 번체
                                                                "IN"};      // 인도네시아어
	// ========================================================================================== //

	// ========================================================================================== //
	// Sound Variables
	// =========================================================
    [Header("Sound Settings")]
    public Transform trfBGMWrapper;
    /// <summary>
    /// Filled once in Awake from the children of trfBGMWrapper, so sources added under the wrapper
    /// later are not affected by these settings.
    /// </summary>
    protected AudioSource[] arAsBGM;
    public UIToggle tglMuteBGM;
    public UISlider sldVolumeBGM;

    public Transform trfEFCWrapper;
    protected AudioSource[] arAsEFC;
    public UIToggle tglMuteEFC;
    public UISlider sldVolumeEFC;

    public Transform trfUIWrapper;
    protected AudioSource[] arAsUI;
    public UIToggle tglMuteUI;
    public UISlider sldVolumeUI;

	protected float fVolumeBGM;			// BGM 사운드 볼륨
	protected bool bMuteBGM;			// BGM 사운드 음소거
	/// <summary>
	/// The Bef fields hold the last loaded or saved values; CancelSettings copies them back and
	/// SaveSettings overwrites them.
	/// </summary>
	protected float fVolumeBGMBef;		// BGM 사운드 볼륨 백업용 변수
	protected bool bMuteBGMBef;			// BGM 사운드 음소거 백업용 변수

	protected float fVolumeEFC;			// EFC 사운드 볼륨
	protected bool bMuteEFC;			// EFC 사운드 음소거
	protected float fVolumeEFCBef;		// EFC 사운드 볼륨 백업용 변수
	protected bool bMuteEFCBef;			// EFC 사운드 음소거 백업용 변수

	protected float fVolumeUI;			// UI 사운드 볼륨
	protected bool bMuteUI;				// UI 사운드 음소거
	protected float fVolumeUIBef;		// UI 사운드 볼륨 백업용 변수
	protected bool bMuteUIBef;			// UI 사운드 음소거 백업용 변수
	// ========================================================================================== //

	// ========================================================================================== //
	//Etc Variables
    [Header("Etc Settings")]
    public UIToggle[] arTglLanguage;			// 게임 언어설정 토글버튼
    public UIToggle tglNotification;			// 푸쉬 알림 설정 토글
    /// <summary>
    /// Language picked in the popup but not yet saved; after Awake, CancelSettingsLang or
    /// SaveSettingsLang it equals Global.iLanguage.
    /// </summary>
    protected int iSelectedLanguage;			// 선택된 언어 백업
	// ========================================================================================== //

	// ========================================================================================== //
	// Manager Component
    [Header("Manager Component")]
    //넘길 컴포넌트 매니져들
    public AttendMgr cmpAttendMgr;
    public CookMgr cmpCookMgr;
    public SkillMgr cmpSkillMgr;
    public MissionMgr cmpMissionMgr;
    public KitchenMgr cmpKitchenMgr;
    public CharMgr cmpCharMgr;
    public ManageMgr cmpManageMgr;
    public CertMgr cmpCertMgr;
    public ResMgr cmpResMgr;
    public PrestigeMgr cmpPrestigeMgr;
    public ShopMgr cmpShopMgr;
    public CustomMgr cmpCustomMgr;
    public CardMgr cmpCardMgr;
    public AchieveMgr cmpAchieveMgr;
    public TutoMgr cmpTutoMgr;
    public UIGame cmpUIGame;
	// ========================================================================================== //
	
    // ========================================================================================== //
    // Language UI Components
    [Header("Language UI")]
    public UILabel lblBGM;
    public UILabel lblEFM;
    public UILabel lblUIM;
    public UILabel lblNoti;
    public UILabel lblOnOff;
    public UILabel[] arLblMute;
    public UILabel[] arLblVolume;
    public UILabel lblBtnRevert;
    public UILabel lblBtnSave;
    // ========================================================================================== //

	void Awake() {
		// ========================================================================================================== //
		// 초기화
		fVolumeBGM = PlayerPrefs.GetFloat("fvolumebgm", 0.7f);
		// Mute flags are stored as ints, and only a stored 1 reads as muted; a missing key gives
		// 0, which means unmuted.
		bMuteBGM = PlayerPrefs.GetInt("imutebgm", 0).Equals(1);
		fVolumeEFC = PlayerPrefs.GetFloat("fvolumeefc", 0.75f);
		bMuteEFC = PlayerPrefs.GetInt("imuteefc", 0).Equals(1);
		fVolumeUI = PlayerPrefs.GetFloat("fvolumeui", 0.75f);
		bMuteUI = PlayerPrefs.GetInt("imuteui", 0).Equals(1);

		// 노티피케이션(푸쉬 알림) 설정 초기화
		Global.bNotification = PlayerPrefs.GetInt("inotification", 1).Equals(1);
		// GetSystemLanguage is used only when no "ilanguage" key has been saved; the resulting
		// value is used as an array index below, so it must lie in 0..11 or the toggle and name
		// lookups throw.
		Global.iLanguage = PlayerPrefs.GetInt("ilanguage", GetSystemLanguage());
		// 초기화

		iSelectedLanguage = 0;
		// ========================================================================================================== //

		// ========================================================================================================== //
		// 백업
		fVolumeBGMBef = fVolumeBGM;
		bMuteBGMBef = bMuteBGM;
		fVolumeEFCBef = fVolumeEFC;
		bMuteEFCBef = bMuteEFC;
		fVolumeUIBef = fVolumeUI;
		bMuteUIBef = bMuteUI;
		// ========================================================================================================== //

		// ========================================================================================================== //
		// 설정
		sldVolumeBGM.value = fVolumeBGM;
		tglMuteBGM.value = bMuteBGM;
		sldVolumeEFC.value = fVolumeEFC;
		tglMuteEFC.value = bMuteEFC;
		sldVolumeUI.value = fVolumeUI;
		tglMuteUI.value = bMuteUI;
		tglNotification.value = Global.bNotification;

		// 언어설정 토글버튼 선택상태로 설정
		// 화면에 선택된 언어를 표현하기 위해 강제로 false로 변경해줌 -> 선택된 언어가 미리보기 형태로 나오게됨
		arTglLanguage[iSelectedLanguage].value = false;
		arTglLanguage[Global.iLanguage].value = true;
		iSelectedLanguage = Global.iLanguage;

		// Passes false for bdetail at startup, while SaveSettingsLang uses the default true.
		ChangeLanguage(Global.iLanguage, false);
		// The source arrays must be collected before the three Change*VolumeMute calls below,
		// which loop over them.
		arAsBGM = trfBGMWrapper.GetComponentsInChildren<AudioSource>();
		arAsEFC = trfEFCWrapper.GetComponentsInChildren<AudioSource>();
		arAsUI = trfUIWrapper.GetComponentsInChildren<AudioSource>();
		ChangeBGMVolumeMute();
		ChangeEFCVolumeMute();
		ChangeUIVolumeMute();
		// ========================================================================================================== //
	}

	// ========================================================================================================== //
	// 언어설정 관련
	// =================================================
	// 언어변경 체크
	public void ChangeLanguage(int ilanguagenum, bool bdetail = true) {
		// 언어설정 변경
		LocalizationText.SetLanguage(arStrLangName[Global.iLanguage]);
		// UI요소들 재로딩
		ReloadLanguage();

		// 다른 매니저들에있는 UI요소들 재로딩
		// true일때만 리로딩해줌 -> 환경설정에서 미리보기 형식으로 나영할때 true로 보내줘서 미리보기 기능 구현함
		cmpAttendMgr.ReloadLanguage(bdetail);
		// The localization language comes from Global.iLanguage, so callers set that field first.
		// bdetail is forwarded to each of these managers, while the tutorial manager and UIGame
		// reload without a flag.
		cmpCookMgr.ReloadLanguage(bdetail);
   		cmpSkillMgr.ReloadLanguage(bdetail);
		cmpMissionMgr.ReloadLanguage(bdetail);
		cmpKitchenMgr.ReloadLanguage(bdetail);
		cmpManageMgr.ReloadLanguage(bdetail);
		cmpCharMgr.ReloadLanguage(bdetail);
		cmpCertMgr.ReloadLanguage(bdetail);
		cmpResMgr.ReloadLanguage(bdetail);
		cmpPrestigeMgr.ReloadLanguage(bdetail);
		cmpShopMgr.ReloadLanguage(bdetail);
		cmpCustomMgr.ReloadLanguage(bdetail);
		cmpCardMgr.ReloadLanguage(bdetail);
		cmpAchieveMgr.ReloadLanguage(bdetail);
        // 튜토리얼, UIGame
        cmpTutoMgr.ReloadLanguage();
        cmpUIGame.ReloadLanguage();
	}

	// 환경설정 하부 UI 텍스트 재로딩
	public void ReloadLanguage() {
		// Reads texts from whatever language LocalizationText.SetLanguage last set, so it must run
		// after that call.
		lblBGM.text = LocalizationText.GetText("all_bgm");
		lblEFM.text = LocalizationText.GetText("all_efm");
		lblUIM.text = LocalizationText.GetText("all_uim");
		lblNoti.text = LocalizationText.GetText("all_notification");
		lblOnOff.text = LocalizationText.GetText("all_onoff");
		// Every mute label and every volume label below shares one key, so all the labels in each
		// group show the same text.
		for (int i = 0; i < arLblMute.Length; i++) {
			arLblMute[i].text = LocalizationText.GetText("all_mute");
		}
		for (int i = 0; i < arLblVolume.Length; i++) {
			arLblVolume[i].text = LocalizationText.GetText("all_volume");
		}
		lblBtnRevert.text = LocalizationText.GetText("all_revert");
		lblBtnSave.text = LocalizationText.GetText("all_save");
	}

	// 시스템 언어 확인
	protected int GetSystemLanguage() {
		// The returned index is a LANG_ constant and picks an entry of arStrLangName.
		int iLang = 0;
		// Any device language without a case falls back to English.
		switch(Application.systemLanguage) {
		case SystemLanguage.Korean :
			iLang = LANG_KO;
			break;
		case SystemLanguage.Spanish :
			iLang = LANG_ES;
			break;
		case SystemLanguage.Portuguese :
			iLang = LANG_PT;
			break;
		case SystemLanguage.German :
			iLang = LANG_DE;
			break;
		case SystemLanguage.French :
			iLang = LANG_FR;
			break;
		case SystemLanguage.Russian :
			iLang = LANG_RU;
			break;
        case SystemLanguage.Italian :
            iLang = LANG_IT;
            break;
        case SystemLanguage.Japanese :
            iLang = LANG_JA;
            break;
		case SystemLanguage.ChineseSimplified :
        // Both the generic Chinese value and ChineseSimplified map to LANG_CN (9, "CN"), while
        // ChineseTraditional maps to LANG_TW.
        case SystemLanguage.Chinese :
			iLang = LANG_CN;
			break;
		case SystemLanguage.ChineseTraditional :
			iLang = LANG_TW;
			break;
        case SystemLanguage.Indonesian :
            iLang = LANG_IN;
            break;
		default:
			iLang = LANG_EN;
			break;
		}
		return iLang;
	}

	// 환경설정 팝업에서 토글 선택 시
	public void TglLanguageSelected(int ilanguagenum, bool btoggle) {
		// Only a toggle turning on records a choice, so the off event from the previously selected
		// toggle cannot overwrite the new pick, whatever order the two events arrive in.
		if (btoggle) {
			iSelectedLanguage = ilanguagenum;
		}
	}

	// 환경설정 저장 취소
	public void CancelSettingsLang() {
		// 언어설정 토글버튼 선택상태로 설정
		arTglLanguage[iSelectedLanguage].value = false;
		// Drops the unsaved pick by moving the toggle selection back to the active language.
		arTglLanguage[Global.iLanguage].value = true;
		iSelectedLanguage = Global.iLanguage;
	}

	// 환경설정 저장
	public void SaveSettingsLang() {
		// 새로 선택된 언어가 게임에 선택된 언어와 다르면 다른 매니저들에게도 업데이트 命
		if (!Global.iLanguage.Equals(iSelectedLanguage)) {
			Global.iLanguage = iSelectedLanguage;
			// 다른 매니저들에게도 변경 命
			ChangeLanguage(Global.iLanguage);
		}
		// The language is written to PlayerPrefs even when it has not changed, and the menu closes
		// in both cases.
		PlayerPrefs.SetInt("ilanguage", Global.iLanguage);
		PlayerPrefs.Save();

		cmpUIGame.BtnMenuClosePressed();
	}
	// =================================================
	// ========================================================================================================== //

	// =============================================================================================== //
	// 사운드설정 관련 메서드
	// ============================================================
	public void ChangeBGMVolumeMute() {
		// Applies the stored fields without reading the widgets; Awake and CancelSettings use it
		// after setting those fields.
		for (int i = 0; i < arAsBGM.Length; i++) {
			arAsBGM[i].volume = fVolumeBGM;
			arAsBGM[i].mute = bMuteBGM;
		}
	}

	public void ChangeBGMVolume() {
		// Live preview: the slider value is applied at once but reaches PlayerPrefs only through
		// SaveSettings, and CancelSettings can revert it.
		fVolumeBGM = sldVolumeBGM.value;
		for (int i = 0; i < arAsBGM.Length; i++) {
			arAsBGM[i].volume = fVolumeBGM;
		}
	}

	public void ChangeBGMMute() {
		// Same pattern as the volume change: applied now, persisted only on SaveSettings.
		bMuteBGM = tglMuteBGM.value;
		for (int i = 0; i < arAsBGM.Length; i++) {
			arAsBGM[i].mute = bMuteBGM;
		}
	}
	// ============================================================

	// ============================================================
	public void ChangeEFCVolumeMute() {
		for (int i = 0; i < arAsEFC.Length; i++) {
			arAsEFC[i].volume = fVolumeEFC;
			arAsEFC[i].mute = bMuteEFC;
		}
	}

	public void ChangeEFCVolume() {
		// The effect group follows the BGM pattern: live change from the widget, revertable until
		// saved.
		fVolumeEFC = sldVolumeEFC.value;
		for (int i = 0; i < arAsEFC.Length; i++) {
			arAsEFC[i].volume = fVolumeEFC;
		}
	}

	public void ChangeEFCMute() {
		bMuteEFC = tglMuteEFC.value;
		for (int i = 0; i < arAsEFC.Length; i++) {
			arAsEFC[i].mute = bMuteEFC;
		}
	}
	// ============================================================

	// ============================================================
	public void ChangeUIVolumeMute() {
		for (int i = 0; i < arAsUI.Length; i++) {
			arAsUI[i].volume = fVolumeUI;
			arAsUI[i].mute = bMuteUI;
		}
	}

	public void ChangeUIVolume() {
		// The UI group works the same way for sources under trfUIWrapper.
		fVolumeUI = sldVolumeUI.value;
		for (int i = 0; i < arAsUI.Length; i++) {
			arAsUI[i].volume = fVolumeUI;
		}
	}

	public void ChangeUIMute() {
		bMuteUI = tglMuteUI.value;
		for (int i = 0; i < arAsUI.Length; i++) {
			arAsUI[i].mute = bMuteUI;
		}
	}
	// ============================================================

	// 사운드 설정 저장 취소
	public void CancelSettings() {
		// Returns every audio field to its last saved value, discarding slider and toggle changes
		// made since.
		fVolumeBGM = fVolumeBGMBef;
		bMuteBGM = bMuteBGMBef;
		fVolumeEFC = fVolumeEFCBef;
		bMuteEFC = bMuteEFCBef;
		fVolumeUI = fVolumeUIBef;
		bMuteUI = bMuteUIBef;

		sldVolumeBGM.value = fVolumeBGM;
		tglMuteBGM.value = bMuteBGM;
		sldVolumeEFC.value = fVolumeEFC;
		tglMuteEFC.value = bMuteEFC;
		sldVolumeUI.value = fVolumeUI;
		tglMuteUI.value = bMuteUI;
		// Notifications have no backup field; the toggle is reset from Global.bNotification, which
		// changes only on SaveSettings.
		tglNotification.value = Global.bNotification;

		// Re-applies the restored values so the sources stop playing the previewed levels.
		ChangeBGMVolumeMute();
		ChangeEFCVolumeMute();
		ChangeUIVolumeMute();
	}

	// 사운드 설정 저장
	public void SaveSettings() {
		// The current values become the new revert point, so a later CancelSettings returns here.
		fVolumeBGMBef = fVolumeBGM;
		bMuteBGMBef = bMuteBGM;
		fVolumeEFCBef = fVolumeEFC;
		bMuteEFCBef = bMuteEFC;
		fVolumeUIBef = fVolumeUI;
		bMuteUIBef = bMuteUI;

		// The notification toggle reaches Global only on save; before this, toggling it has no
		// effect outside the widget.
		Global.bNotification = tglNotification.value;

		// 저장
		PlayerPrefs.SetFloat("fvolumebgm", fVolumeBGM);
		// Booleans are stored as 1 or 0 to match the Equals(1) checks in Awake.
		PlayerPrefs.SetInt("imutebgm", bMuteBGM ? 1 : 0);
		PlayerPrefs.SetFloat("fvolumeefc", fVolumeEFC);
		PlayerPrefs.SetInt("imuteefc", bMuteEFC ? 1 : 0);
		PlayerPrefs.SetFloat("fvolumeui", fVolumeUI);
		PlayerPrefs.SetInt("imuteui", bMuteUI ? 1 : 0);
		PlayerPrefs.SetInt("inotification", Global.bNotification ? 1 : 0);

		PlayerPrefs.Save();

		// Saving closes the settings menu through UIGame.
		cmpUIGame.BtnMenuClosePressed();
	}
	// =============================================================================================== //
}
