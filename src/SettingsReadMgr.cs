/*
 * Loads sound, notification and language preferences from PlayerPrefs in Awake, each with a
 * fallback default, and pushes them onto the AudioSources found under three wrapper transforms.
 * Volume and mute are kept per channel (BGM, effects, UI) and applied by three matching
 * Change*VolumeMute methods. Those methods loop over arrays that Awake fills, so they work only
 * after Awake. The language goes into Global.iLanguage and defaults to the device language;
 * ChangeLanguage is virtual, so a subclass can add its own reload step.
 */
using UnityEngine;

public class SettingsReadMgr : MonoBehaviour
{
	[Header("Sound Settings")]
	public Transform trfBGMWrapper;					// wrapper for background musics' sources
	/// <summary>
	/// Filled in Awake with every AudioSource under trfBGMWrapper, including inactive children.
	/// </summary>
	protected AudioSource[] arAsBGM;
	public Transform trfEFCWrapper;					// wrapper for special effect sounds' sources
	protected AudioSource[] arAsEFC;
	public Transform trfUIWrapper;					// wrapper for interaction sounds' sources
	protected AudioSource[] arAsUI;

	protected float fVolumeBGM;						// volume of bgm. 0.0f ~ 1.0f
	protected bool bMuteBGM;						// mute mode of bgm. true means NO
	protected float fVolumeEFC;						// volume of efc. 0.0f ~ 1.0f
	protected bool bMuteEFC;						// mute mode of efc. true means NO
	protected float fVolumeUI;						// volume of ui. 0.0f ~ 1.0f
	protected bool bMuteUI;							// mute mode of ui. true means NO

	/// <summary>
	/// Preferences are read before the sources are collected, and the sources are collected before
	/// the three apply calls, because those calls index the arrays and need them set.
	/// </summary>
	void Awake()
	{
		fVolumeBGM = PlayerPrefs.GetFloat("fvolumebgm", 0.7f);
		// Mute is saved as an int: 1 reads as true, and any other value, including the default 0,
		// reads as false.
		bMuteBGM = (PlayerPrefs.GetInt("imutebgm", 0).Equals(1));
		fVolumeEFC = PlayerPrefs.GetFloat("fvolumeefc", 0.75f);
		bMuteEFC = (PlayerPrefs.GetInt("imuteefc", 0).Equals(1));
		fVolumeUI = PlayerPrefs.GetFloat("fvolumeui", 0.75f);
		bMuteUI = (PlayerPrefs.GetInt("imuteui", 0).Equals(1));
		// Notifications are on unless the saved int is something other than 1.
		Global.bNotification = (PlayerPrefs.GetInt("inotification", 1).Equals(1));
		// GetSystemLanguage is evaluated on every Awake as the fallback argument, but its value is
		// used only when no "ilanguage" key is saved.
		Global.iLanguage = PlayerPrefs.GetInt("ilanguage", GetSystemLanguage());
		// Because this call is virtual, an override such as the tutorial one also runs during
		// Awake, with bdetail false.
		ChangeLanguage(Global.iLanguage, false);
		
		arAsBGM = trfBGMWrapper.GetComponentsInChildren<AudioSource>();
		arAsEFC = trfEFCWrapper.GetComponentsInChildren<AudioSource>();
		arAsUI = trfUIWrapper.GetComponentsInChildren<AudioSource>();

		ChangeBGMVolumeMute();
		ChangeEFCVolumeMute();
		ChangeUIVolumeMute();
	}

	public virtual void ChangeLanguage(int ilanguagenum, bool bdetail = true)
	{
		// The name is looked up by Global.iLanguage, so a caller must set that global to the
		// wanted index before calling.
		LocalizationText.SetLanguage(SettingsMgr.arStrLangName[Global.iLanguage]);
	}

	/// <summary>
	/// Maps Application.systemLanguage to a SettingsMgr language index. Chinese and
	/// ChineseSimplified both give LANG_CN, and every unlisted language, for example
	/// SystemLanguage.Japanese, falls to LANG_EN.
	/// </summary>
	protected int GetSystemLanguage()
	{
		int ilang = 0;

		switch(Application.systemLanguage)
		{
			case SystemLanguage.Korean:
				ilang = SettingsMgr.LANG_KO;
				break;
			case SystemLanguage.Spanish:
				ilang = SettingsMgr.LANG_ES;
				break;
			case SystemLanguage.Portuguese:
				ilang = SettingsMgr.LANG_PT;
				break;
			case SystemLanguage.German:
				ilang = SettingsMgr.LANG_DE;
				break;
			case SystemLanguage.French:
				ilang = SettingsMgr.LANG_FR;
				break;
			case SystemLanguage.Russian:
				ilang = SettingsMgr.LANG_RU;
				break;
			case SystemLanguage.Italian:
				ilang = SettingsMgr.LANG_IT;
				break;
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.Chinese:
				ilang = SettingsMgr.LANG_CN;
				break;
			case SystemLanguage.ChineseTraditional:
				ilang = SettingsMgr.LANG_TW;
				break;
			case SystemLanguage.Indonesian:
				ilang = SettingsMgr.LANG_IN;
				break;
			default:
				ilang = SettingsMgr.LANG_EN;
				break;
		}

		return ilang;
	}
	
	/// <summary>
	/// Writes the current fVolumeBGM and bMuteBGM to every collected BGM source; a caller changes
	/// the fields first and then calls this to apply them.
	/// </summary>
	public void ChangeBGMVolumeMute()
	{
		for(int i = 0; i < arAsBGM.Length; i++)
		{
			arAsBGM[i].volume = fVolumeBGM;
			arAsBGM[i].mute = bMuteBGM;
		}
	}
	
	public void ChangeEFCVolumeMute()
	{
		for(int i = 0; i < arAsEFC.Length; i++)
		{
			arAsEFC[i].volume = fVolumeEFC;
			arAsEFC[i].mute = bMuteEFC;
		}
	}
	
	public void ChangeUIVolumeMute()
	{
		for(int i = 0; i < arAsUI.Length; i++)
		{
			arAsUI[i].volume = fVolumeUI;
			arAsUI[i].mute = bMuteUI;
		}
	}
}
