using UnityEngine;

/// <summary>
/// One costume part (or complete costume, type CT.COMP) of the costume lists. A tap passes its type
/// and index to CustomMgr, which previews it.
/// </summary>
public class ModuleSelectItem : MonoBehaviour
{
    #region Protected Declare
    protected int type;
    protected int index;
    #endregion
    #region Public Declare
    public UISprite imgSelf;
    public GameObject goSelect;
    public GameObject goUse;
    public GameObject goCover;
    public GameObject goBadge;
    public PlayAudioSource plasSelf;

    [HideInInspector]
    public CustomMgr cmpCustomMgr;
    #endregion

    /// <summary>
    /// The icon comes from the atlas of its part type, or the complete-costume atlas for CT.COMP;
    /// strpath is the sprite name.
    /// </summary>
    public void SetItemInfo(int itype, int iindex, string strpath, bool bused, bool bselected)
    {
        type = itype;
        index = iindex;
        imgSelf.atlas = itype == CT.COMP ? cmpCustomMgr.atlasIconC : cmpCustomMgr.arAtlasIcon[itype];
        imgSelf.spriteName = strpath;
        SetItemUsed(bused);
        SetItemSelected(bselected);
    }

    public void SetSound(AudioSource asCommon)
    {
        plasSelf.audioSource = asCommon;
    }

    public void SetItemAvailable(bool bavail)
    {
        goCover.SetActive(!bavail);
    }

    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    public void SetItemUsed(bool bused)
    {
        goUse.SetActive(bused);
        if(bused)
        {
            goBadge.SetActive(false);
        }
    }

    public void SetItemSelected(bool bselected)
    {
        goSelect.SetActive(bselected);
    }

    #region Event Function
    public void BtnSelectItemPressed()
    {
        cmpCustomMgr.BtnSelectItem(type, index);
    }
    #endregion
}
