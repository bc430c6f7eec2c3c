using UnityEngine;

/// <summary>
/// Banner shown when a timed dish fails (its text is CookMgr.lblCookFail). Tweens do not report
/// their end here, so the banner hides itself after the tween's duration.
/// </summary>
public class CookFailEfc : MonoBehaviour
{
    #region Public Declare
    public TweenScale twsSelf;
    #endregion

    private void Awake()
    {
        twsSelf.gameObject.SetActive(false);
    }

    public void PlayEffect()
    {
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
