/*
 * Shows one selectable tool icon. Its sprite comes from an atlas chosen by tool type and is scaled
 * down to fit the widget size recorded in Awake. The owner sets cmpKitchenMgr, the type and index
 * through SetItemInfo, and the overlay states. A press reports type and index to
 * KitchenMgr.BtnSelectToolItem.
 */
using UnityEngine;

public class ToolItem : MonoBehaviour
{
    #region Protected Declare
    protected int type;
    protected int index;
    protected int iWidth;
    protected int iHeight;
    #endregion
    #region Public Declare
    public UISprite imgSelf;
    public GameObject goSelect;
    public GameObject goUse;
    public GameObject goCover;
    public GameObject goBadge;
    public PlayAudioSource plasSelf;

    [HideInInspector]
    public KitchenMgr cmpKitchenMgr;
    #endregion

    /// <summary>
    /// Records the widget's designed size as the box that SetIcon fits icons into.
    /// </summary>
    private void Awake()
    {
        iWidth = imgSelf.width;
        iHeight = imgSelf.height;
    }

    public Transform GetSelectTransform()
    {
        return GetComponent<Transform>();
    }

    public void SetItemInfo(int itemtype, int itemindex)
    {
        type = itemtype;
        index = itemindex;
    }

    public void SetSound(AudioSource ascommon)
    {
        plasSelf.audioSource = ascommon;
    }

    /// <summary>
    /// Needs cmpKitchenMgr set, since itype indexes its arAtlasToolIcon and inum becomes the sprite
    /// name. MakePixelPerfect first sets the native size. If that exceeds the box, both sides scale
    /// by the smaller ratio to keep the aspect. Example: a 100x100 box and a 200x150 sprite give
    /// ratios 0.5 and 0.667, so the icon becomes 100x75. Smaller icons keep their native size.
    /// </summary>
    public void SetIcon(int itype, int inum)
    {
        imgSelf.atlas = cmpKitchenMgr.arAtlasToolIcon[itype];
        imgSelf.spriteName = inum.ToString();

        imgSelf.MakePixelPerfect();

        if(imgSelf.width > iWidth || imgSelf.height > iHeight)
        {
            float fdeltawidth = (float)iWidth / imgSelf.width;
            float fdeltaheight = (float)iHeight / imgSelf.height;

            if(fdeltawidth < fdeltaheight)
            {
                imgSelf.width = (int)(imgSelf.width * fdeltawidth);
                imgSelf.height = (int)(imgSelf.height * fdeltawidth);
            }
            else
            {
                imgSelf.width = (int)(imgSelf.width * fdeltaheight);
                imgSelf.height = (int)(imgSelf.height * fdeltaheight);
            }
        }
    }

    public void SetIconColor(Color clr)
    {
        imgSelf.color = clr;
    }

    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    public void SetItemAvailable(bool bavail)
    {
        goCover.SetActive(!bavail);
    }

    /// <summary>
    /// Marking the tool used also hides its badge; clearing the used state leaves the badge hidden
    /// until SetBadge is called.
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
    public void BtnSelectedItem()
    {
        cmpKitchenMgr.BtnSelectToolItem(type, index);
    }
    #endregion
}
