using UnityEngine;

/// <summary>
/// Caption shown over the get-card effect. Each new text restarts it, and it hides ftime seconds
/// after the last one.
/// </summary>
public class GetCardTextEfc : MonoBehaviour
{
    #region Public Declare
    public TweenAlpha twaSelf;
    public UILabel lblText;
    #endregion

    private void Awake()
    {
        twaSelf.gameObject.SetActive(false);
    }

    public void SetNewText(string strtext, float ftime)
    {
        lblText.text = strtext;
        twaSelf.gameObject.SetActive(true);
        twaSelf.ResetToBeginning();
        twaSelf.PlayForward();
        CancelInvoke("DisableSelf");
        Invoke("DisableSelf", ftime);
    }

    public void DisableSelf()
    {
        twaSelf.gameObject.SetActive(false);
    }
}
