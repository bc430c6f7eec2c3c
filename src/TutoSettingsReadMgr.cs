/*
 * Extends the settings loader so that each language change runs the base switch first, then
 * reloads the tutorial's text.
 */
using UnityEngine;

public class TutoSettingsReadMgr : SettingsReadMgr
{
	public TutoMgr cmpTutorialMgr;

	public override void ChangeLanguage(int ilanguagenum, bool bdetail = true)
	{
		base.ChangeLanguage(ilanguagenum, bdetail);
		cmpTutorialMgr.ReloadLanguage();
	}
}
