using UnityEngine;

/// <summary>
/// One card of the card book. itype, index (one-based, as CardMgr.BtnCardPressed reads it) and
/// istep are set by CardMgr and handed back on a press.
/// </summary>
public class CardItem : MonoBehaviour
{
    /// <summary>
    /// IHave value CardMgr passes for a card got in this session; owned cards are 2, unowned 0.
    /// </summary>
    public const int Index_New = 1;

    #region Public Declare
    [HideInInspector]
    public int index;
    [HideInInspector]
    public int itype;
    [HideInInspector]
    public int istep;
    public UISprite imgSelf;
    public GameObject goCover;
    public GameObject goBadge;
    public PlayAudioSource plasSelf;

    [HideInInspector]
    public CardMgr cmpCardMgr;
    #endregion

    public void SetSound(AudioSource asCommon)
    {
        plasSelf.audioSource = asCommon;
    }

    public void SetImg(string strpath, int itype, int istep)
    {
        SetCardSprite(imgSelf, cmpCardMgr, strpath, itype, istep);
    }

    /// <summary>
    /// Food cards come from the atlas of their step, every other card from CardMgr.atlasCard;
    /// strpath is the sprite name. GetCardEfc shows its card the same way.
    /// </summary>
    public static void SetCardSprite(UISprite img, CardMgr cmpcardmgr, string strpath, int itype, int istep)
    {
        img.atlas = itype == CardMgr.Index_Food ? cmpcardmgr.arAtlasCardFood[istep] : cmpcardmgr.atlasCard;
        img.spriteName = strpath;
    }

    /// <summary>
    /// Only a card not owned (0) stays covered; owned and new cards show their picture.
    /// </summary>
    public void SetItemHave(int ihave)
    {
        goCover.SetActive(ihave == 0);
    }

    public void SetBadge(bool bactive)
    {
        goBadge.SetActive(bactive);
    }

    #region Event Function
    public void BtnCardPressed()
    {
        cmpCardMgr.BtnCardPressed(itype, index, istep);
    }
    #endregion
}
