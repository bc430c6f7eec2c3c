/*
 * Shows one tool category row. SetItemInfo stores the type and uses its number as the sprite name.
 * The setters fill the name, owned count, badge, icon color and color-button visibility. Both
 * buttons forward the stored type to cmpKitchenMgr, which decides what a color change or tool
 * change does.
 */
using UnityEngine;

public class ToolMenuItem : MonoBehaviour
{
    #region Protected Declare
    protected int type;
    #endregion
    #region Public Declare
    public UISprite imgSelf;
    public UILabel lblName;
    public UILabel lblCurHave;
    public UILabel lblBtnChange;
    public GameObject goBtnColor;
    public GameObject goBadge;
    public PlayAudioSource plasColor;
    public PlayAudioSource plasChange;

    [HideInInspector]
    public KitchenMgr cmpKitchenMgr;
    #endregion

    public void ChangeLanguage()
    {
        lblBtnChange.text = LocalizationText.GetText("all_change");
    }

    /// <summary>
    /// Returns the transform of the object carrying plasChange, the change button.
    /// </summary>
    public Transform GetChangeTransform()
    {
        return plasChange.GetComponent<Transform>();
    }

    public void SetName(string strname)
    {
        lblName.text = strname;
    }

    /// <summary>
    /// Example: 3 owned of 1200 displays '3 / 1,200' under an English culture.
    /// </summary>
    public void SetCurHave(int ihave, int iall)
    {
        lblCurHave.text = string.Format("{0:#,0} / {1:#,0}", ihave, iall);
    }

    public void SetItemInfo(int itemtype)
    {
        type = itemtype;
        imgSelf.spriteName = itemtype.ToString();
    }

    public void SetSound(AudioSource ascommon)
    {
        plasColor.audioSource = ascommon;
        plasChange.audioSource = ascommon;
    }

    /// <summary>
    /// The color button is shown only when bavail is true.
    /// </summary>
    public void SetColorAvail(bool bavail)
    {
        goBtnColor.SetActive(bavail);
    }

    public void SetIconColor(Color clr)
    {
        imgSelf.color = clr;
    }

    public void SetBadge(bool bbadge)
    {
        goBadge.SetActive(bbadge);
    }

    #region Event Function
    public void BtnColorPressed()
    {
        cmpKitchenMgr.BtnChangeColorPressed(type);
    }

    public void BtnChangePressed()
    {
        cmpKitchenMgr.BtnToolMenuPressed(type);
    }
    #endregion
}
