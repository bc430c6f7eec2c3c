using UnityEngine;

/// <summary>
/// Banner shown when the next dish starts: cook level, dish and its step (one mark per step reached,
/// step 0 shows one). Tweens do not report their end here, so the banner hides itself after the
/// tween's duration.
/// </summary>
public class CookCompEfc : MonoBehaviour
{
    #region Public Declare
    public TweenScale twsSelf;
    public UILabel lblLevel;
    public UILabel lblName;
    public UISprite imgFood;
    /// <summary>
    /// One mark per food step (five: FoodData.arCntStep).
    /// </summary>
    public GameObject[] arGoStep;
    #endregion

    private void Awake()
    {
        twsSelf.gameObject.SetActive(false);
    }

    /// <summary>
    /// strpath is the dish's sprite name and strname its localisation key.
    /// </summary>
    public void PlayEffect(int icooklv, int istep, string strpath, string strname)
    {
        lblLevel.text = string.Format("Lv.{0:#,0}", icooklv);
        lblName.text = LocalizationText.GetText(strname);
        imgFood.spriteName = strpath;
        for(int i = 0; i < arGoStep.Length; i++)
        {
            arGoStep[i].SetActive(i <= istep);
        }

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
