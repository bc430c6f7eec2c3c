using UnityEngine;

/// <summary>
/// Payout timer of one staff entry. While the staff is hired it counts down, shows the seconds
/// left on its row and, each time the cycle runs out, pays one bonus through ManageMgr and starts
/// the next cycle.
/// </summary>
public class ManagementItemgr : MonoBehaviour
{
    #region Protected Declare
    protected bool bHave;
    protected float fTime;
    protected float fRemainTime;
    #endregion
    #region Public Declare
    /// <summary>
    /// The staff ID, one-based as ManageMgr.GetTimeBonus expects.
    /// </summary>
    [HideInInspector]
    public int index;
    [HideInInspector]
    public ManageItem msItem;

    [HideInInspector]
    public ManageMgr cmpManageMgr;
    #endregion

    void Update()
    {
        if(!bHave)
        {
            return;
        }

        fRemainTime -= Time.deltaTime;
        if(fRemainTime <= 0f)
        {
            // The overshoot is carried into the next cycle, so payouts keep their rhythm.
            fRemainTime += fTime;
            cmpManageMgr.GetTimeBonus(index);
        }
        msItem.SetTimeLabel((int)(fRemainTime + 0.5f));
    }

    /// <summary>
    /// Starts a full cycle of ftime seconds, or stops the timer when the staff is not hired.
    /// </summary>
    public void SetTime(bool bhave, float ftime)
    {
        bHave = bhave;
        fTime = ftime;
        fRemainTime = ftime;
    }

    /// <summary>
    /// A new cycle length keeps the running countdown, cut to the new length if it is longer.
    /// </summary>
    public void ReInitTime(float ftime)
    {
        fTime = ftime;
        if(fRemainTime > ftime)
        {
            fRemainTime = ftime;
        }
    }

    public float GetRemainTime()
    {
        return fRemainTime;
    }

    public void SetRemainTime(float ftime)
    {
        fRemainTime = ftime;
    }
}
