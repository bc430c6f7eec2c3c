using UnityEngine;

/// <summary>
/// A new card flying from the middle of the screen to the card menu button. CardMgr keeps a pool
/// of these and starts an idle one for each card got; each ends by itself after its tween's
/// duration.
/// </summary>
public class GetCardEfc : MonoBehaviour
{
    #region Protected Declare
    protected static readonly Vector3 V3_From = Vector3.zero;
    /// <summary>
    /// Card button of the bottom menu, and of the side menu when that is open.
    /// </summary>
    protected static readonly Vector3 V3_ToMenu = new Vector3(-160f, -600f, 0f);
    protected static readonly Vector3 V3_ToSide = new Vector3(300f, 320f, 0f);

    /// <summary>
    /// Effects playing now, across the pool.
    /// </summary>
    protected static int s_iPlayedCount;
    /// <summary>
    /// Raised by every SetDepth, so the latest card draws over the earlier ones.
    /// </summary>
    protected static int s_iDepth;

    protected bool bPlaying;
    protected bool bSound;
    protected CardMgr cmpCardMgr;
    #endregion

    #region Public Declare
    public UISprite imgCard;
    public TweenPosition twpSelf;
    public TweenScale twsSelf;
    public AudioSource asArrive;
    #endregion

    private void Awake()
    {
        twpSelf.gameObject.SetActive(false);
    }

    /// <summary>
    /// An effect destroyed mid-flight (scene reload) no longer counts as playing.
    /// </summary>
    private void OnDestroy()
    {
        if(bPlaying)
        {
            s_iPlayedCount--;
        }
    }

    public static int GetPlayedCount()
    {
        return s_iPlayedCount;
    }

    public bool GetIsPlaying()
    {
        return bPlaying;
    }

    public void SetCardMgr(CardMgr cmpcardmgr)
    {
        cmpCardMgr = cmpcardmgr;
    }

    public void SetDepth()
    {
        s_iDepth++;
        imgCard.depth = s_iDepth;
    }

    /// <summary>
    /// index is the card's position in its list (cardDataList, or the food list of istep). Behind a
    /// full panel the menu is hidden, so the card grows in place instead of flying; bsound plays
    /// asArrive when it ends.
    /// </summary>
    public void StartEffect(bool bpanelfull, bool bsidemenu, bool bsound, int itype, int index, int istep)
    {
        string strpath = itype == CardMgr.Index_Food
            ? Singleton<TCDataMgr>.Instance.cardFoodDataWList[istep][index].Path
            : Singleton<TCDataMgr>.Instance.cardDataList[index].Path;
        CardItem.SetCardSprite(imgCard, cmpCardMgr, strpath, itype, istep);

        if(!bPlaying)
        {
            s_iPlayedCount++;
        }
        bPlaying = true;
        bSound = bsound;

        twpSelf.from = V3_From;
        twpSelf.to = bpanelfull ? V3_From : (bsidemenu ? V3_ToSide : V3_ToMenu);
        twpSelf.transform.localPosition = V3_From;
        twpSelf.gameObject.SetActive(true);
        twpSelf.ResetToBeginning();
        twsSelf.ResetToBeginning();
        twpSelf.PlayForward();
        twsSelf.PlayForward();
        Invoke("EndEffect", twpSelf.duration);
    }

    public void EndEffect()
    {
        twpSelf.gameObject.SetActive(false);
        bPlaying = false;
        s_iPlayedCount--;
        if(bSound)
        {
            asArrive.Play();
        }
    }
}
