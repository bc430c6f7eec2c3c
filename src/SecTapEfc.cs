/*
 * Plays a floating text pop-up that alternates sides on each call. PlayEffect flips a static side
 * flag and places the object and its position tween for that side. It then activates the object
 * and restarts the scale and position tweens from their beginning. DisableSelf hides it again and
 * clears the flag that IsPlaying reports.
 */
using UnityEngine;

public class SecTapEfc : MonoBehaviour
{
    #region Protected Declare
    protected static readonly Quaternion QTN_Left = Quaternion.Euler(0f, 0f, 30f);
    protected static readonly Quaternion QTN_Right = Quaternion.Euler(0f, 0f, -30f);
    protected static readonly Quaternion QTN_Reverse = Quaternion.Euler(0f, 180f, 0f);

    protected static readonly Vector3 V3_LeftFrom = new Vector3(-18f, 128f, 0f);
    protected static readonly Vector3 V3_LeftTo = new Vector3(-64f, 206f, 0f);
    protected static readonly Vector3 V3_RightFrom = new Vector3(128f, 128f, 0f);
    protected static readonly Vector3 V3_RightTo = new Vector3(174f, 206f, 0f);

    /// <summary>
    /// Static, so the alternation is shared by every SecTapEfc instance; starting from true, the
    /// first PlayEffect flips it to false and plays on the left.
    /// </summary>
    protected static bool b_Right = true;

    protected bool bPlaying;
    #endregion

    #region Public Declare
    public Transform trfSelf;
    public Transform trfSub;
    public TweenPosition twpSelf;
    public TweenScale twsSelf;
    public UILabel lblText;
    #endregion

    public void PlayEffect(string strtext)
    {
        bPlaying = true;
        b_Right = !b_Right;
        lblText.text = strtext;

        if(b_Right)
        {
            trfSelf.localPosition = V3_RightFrom;
            twpSelf.from = V3_RightFrom;
            twpSelf.to = V3_RightTo;
            trfSelf.localRotation = QTN_Right;
            // On the right the child turns 180 degrees about Y to mirror it; the left branch
            // restores identity so a reused effect does not stay mirrored.
            trfSub.localRotation = QTN_Reverse;
        }
        else
        {
            trfSelf.localPosition = V3_LeftFrom;
            twpSelf.from = V3_LeftFrom;
            twpSelf.to = V3_LeftTo;
            trfSelf.localRotation = QTN_Left;
            trfSub.localRotation = Quaternion.identity;
        }

        // Activated before the tweens restart, since tweens on an inactive object do not advance.
        gameObject.SetActive(true);

        // Resetting both tweens before PlayForward restarts them from the start even if a previous
        // play stopped mid-way.
        twsSelf.ResetToBeginning();
        twpSelf.ResetToBeginning();
        twsSelf.PlayForward();
        twpSelf.PlayForward();
    }

    public void DisableSelf()
    {
        gameObject.SetActive(false);
        bPlaying = false;
    }

    public bool IsPlaying()
    {
        return bPlaying;
    }
}
