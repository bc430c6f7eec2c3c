using UnityEngine;

/// <summary>
/// Banner shown when a boss dish starts: the cook level and the restaurant it unlocks. Tweens do
/// not report their end here, so the banner hides itself after the tween's duration.
/// </summary>
public class BossStartEfc : MonoBehaviour
{
    #region Public Declare
    public TweenScale twsSelf;
    public UILabel lblLevel;
    public UILabel lblName;
    public UISprite imgRes;
    #endregion

    private void Awake()
    {
        twsSelf.gameObject.SetActive(false);
    }

    /// <summary>
    /// strpath is the restaurant's sprite name and strname its localisation key.
    /// </summary>
    public void PlayEffect(int icooklv, string strpath, string strname)
    {
        lblLevel.text = string.Format("Lv.{0:#,0}", icooklv);
        lblName.text = LocalizationText.GetText(strname);
        imgRes.spriteName = strpath;

        twsSelf.gameObject.SetActive(true);
        twsSelf.ResetToBeginning();
        twsSelf.PlayForward();
        CancelInvoke("DisableSelf");
        Invoke("DisableSelf", twsSelf.duration);
    }

    public void DisableSelf()
    {
        twsSelf.gameObject.SetActive(false);
    }
}
