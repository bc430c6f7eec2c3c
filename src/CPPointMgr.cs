/*
 * Keeps a point total that, as computed, equals the prestige addition, and recalculates it on
 * every change.
 */
using UnityEngine;

public class CPPointMgr : Singleton<CPPointMgr>
{
    protected int iAddPrestige;
    protected int iTotalPoint;

    public CPPointMgr() : base ()
	{
	}
	
    public void ResetAll(bool bdestroy = true)
    {
        iAddPrestige = 0;
        iTotalPoint = 0;

        CalcTotalPoint();

        if (bdestroy)
            return;
    }

    public void ResetPrestige()
    {
        iAddPrestige = 0;
        CalcTotalPoint();
    }

    public void AlterAddPrestige(int ipoint)
    {
        iAddPrestige = ipoint;
        CalcTotalPoint();
    }

    public void CalcTotalPoint()
    {
        // Starts at 0 and adds the prestige points, so AlterAddPrestige(7) makes GetTotalPoint
        // return 7.
        int icalc = 0;

        icalc += iAddPrestige;

        iTotalPoint = icalc;
    }

    public int GetTotalPoint()
    {
        return iTotalPoint;
    }
}
