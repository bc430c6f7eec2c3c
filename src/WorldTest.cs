/*
 * Reads character and cooking levels typed into two labels and writes them to the play data,
 * raising each recorded maximum when exceeded. It then reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Test map changer settings.
/// </summary>
public class WorldTest : MonoBehaviour {
	public UILabel lblCharLv;
	public UILabel lblCookLv;

	public void BtnChangePressed()
	{
		if(lblCharLv.text.Length < 1)
		{
			return;
		}
		if(lblCookLv.text.Length < 1)
		{
			return;
		}
		// int.Parse throws on non-numeric text; only empty labels are screened above.
		int iCharLv = int.Parse(lblCharLv.text);
		int iCookLv = int.Parse(lblCookLv.text);

		TCDataMgr.playData.CharLevel = iCharLv;
		if(TCDataMgr.playData.CharLevelMax < iCharLv)
		{
			TCDataMgr.playData.CharLevelMax = iCharLv;
		}
		TCDataMgr.playData.CookLevel = iCookLv;
		if(TCDataMgr.playData.CookLevelMax < iCookLv)
		{
			TCDataMgr.playData.CookLevelMax = iCookLv;
		}
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
