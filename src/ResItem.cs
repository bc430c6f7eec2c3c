/*
 * Drives one selectable resource slot. The owner sets index and cmpResMgr, then toggles the cover,
 * badge, used and selected overlays. A press reports the slot's index back through
 * ResMgr.BtnSelectItem.
 */
using UnityEngine;

public class ResItem : MonoBehaviour
{
    #region Public Declare
    [HideInInspector]
    public int index;
    public UISprite imgSelf;
    public GameObject goSelect;
    public GameObject goUse;
    public GameObject goCover;
    public GameObject goBadge;
    public PlayAudioSource plasBtnSelectSelf;

    [HideInInspector]
    public ResMgr cmpResMgr;
    #endregion

    public void SetSound(AudioSource asCommon)
    {
        plasBtnSelectSelf.audioSource = asCommon;
    }

    public void SetImg(string strpath)
    {
        imgSelf.spriteName = strpath;
    }

    /// <summary>
    /// The cover is the inverse of availability: an unavailable item shows goCover.
    /// </summary>
    public void SetItemAvailable(bool bavail)
    {
        goCover.SetActive(!bavail);
    }

    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    /// <summary>
    /// Marking an item used also hides its badge, but clearing the used state does not restore it;
    /// SetBadge must do that.
    /// </summary>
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
    public void BtnResPressed()
    {
        cmpResMgr.BtnSelectItem(index);
    }
    #endregion
}
