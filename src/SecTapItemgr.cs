using UnityEngine;
using ScottGarland;

/// <summary>
/// Timed tap of a certificate passive: while enabled, every fTime seconds it cooks with fEfc times
/// the current tap strength through CertMgr.ProcessSecTap.
/// </summary>
public class SecTapItemgr : MonoBehaviour
{
    #region Protected Declare
    protected bool bEnable;
    protected float fTime;
    protected float fEfc;
    protected float fTick;
    protected CertMgr cmpCertMgr;
    #endregion

    void Update()
    {
        if(!bEnable)
        {
            return;
        }

        fTick += Time.deltaTime;
        if(fTick >= fTime)
        {
            fTick -= fTime;
            cmpCertMgr.ProcessSecTap(BigInteger.MultiplyFloat(Singleton<CAbilMgr>.Instance.GetAbil(), fEfc));
        }
    }

    public void SetCertMgr(CertMgr cmpcertmgr)
    {
        cmpCertMgr = cmpcertmgr;
    }

    /// <summary>
    /// fefc is the passive's effect in tenths already divided, e.g. 15 gives 1.5 times the tap
    /// strength. An upgrade keeps the running count; switching off restarts it.
    /// </summary>
    public void SetTimeEfc(bool benable, float ftime, float fefc)
    {
        bEnable = benable;
        fTime = ftime;
        fEfc = fefc;
        if(!benable)
        {
            fTick = 0f;
        }
    }
}
