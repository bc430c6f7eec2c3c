/*
 * Holds the critical-hit damage factor, a base of 1.5 scaled by a total percentage, and pushes
 * every recalculation into CAbilMgr's critical values.
 */
using UnityEngine;

public class CCMultipleMgr : Singleton<CCMultipleMgr>
{
    protected float fTotalPercent;
    protected float fTotalCrtPower;

    protected float fCrtBase = 1.5f;

    public CCMultipleMgr() : base ()
	{
        fTotalCrtPower = fCrtBase;
	}
	
    public void ResetAll(bool bdestroy = true)
    {
        fTotalPercent = 0.0f;

        fTotalCrtPower = fCrtBase;

        CalcTotalPercent();

        if (bdestroy)
            return;
    }

    public void CalcTotalPercent()
    {
        float fcalc = 1.0f;

        fcalc += 0.00001f;

        fTotalPercent = fcalc;

        // Subtracting the 0.00001 offset recovers the plain percentage, so 1.00001 gives 1.5 × 1 =
        // 1.5.
        fTotalCrtPower = fCrtBase * (fTotalPercent - 0.00001f);

        // Calls into CAbilMgr, which reads play data, so that data must exist before ResetAll or
        // this runs.
        Singleton<CAbilMgr>.Instance.CalcAbilCrt();
    }

    public float GetTotalPercent()
    {
        return fTotalPercent;
    }

    public float GetTotalCrtPower()
    {
        return fTotalCrtPower;
    }
}
