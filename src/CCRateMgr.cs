/*
 * Tracks critical-hit chance as points out of 100: a base of 10, plus every card bonus, plus the
 * front entry of a queue of timed bonuses. StartPointAdd queues a bonus, and ProcessTime or
 * DecreaseTime drain durations from the front and recalculate the total. GetIsCritical rolls
 * against that total. CharacterFSM.SetBooster is called when the first timed bonus starts and when
 * the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCRateMgr : Singleton<CCRateMgr>
{
    protected List<sPointTime> sPTAddList;
    protected List<int> iAddCardList;

    protected bool bIncNow;

    protected int iRateBase = 10;
    protected int iRateTotal = 100;
    protected int iTotalPoint;

    public CharacterFSM cmpCharacterFSM;

    public class sPointTime
    {
        public int iPoint;
        public float fTime;
    }

    public CCRateMgr() : base ()
	{
        // Seeds the total with the base so GetIsCritical works before any recalculation.
        iTotalPoint = iRateBase;
        sPTAddList = new List<sPointTime>();
        iAddCardList = new List<int>();
	}
	
    public void ResetAll(bool bdestroy = true)
    {
        sPTAddList.Clear();
        iAddCardList.Clear();

        bIncNow = false;
        iTotalPoint = iRateBase;

        CalcTotalPoint();

        if (bdestroy)
            return;
    }

    public void InsertCardAdd(int ipoint)
    {
        iAddCardList.Add(ipoint);
        CalcTotalPoint();
    }

    public void StartPointAdd(int itime, int ipoint)
    {
        sPointTime cspt = new sPointTime();
        cspt.iPoint = ipoint;
        cspt.fTime = itime;

        sPTAddList.Add(cspt);

        CalcTotalPoint();

        if (bIncNow)
            return;

        bIncNow = true;

        if (cmpCharacterFSM != null)
            cmpCharacterFSM.SetBooster();
    }

    public void ProcessTime(float ftime)
    {
        if (!bIncNow)
            return;

        // Consumes elapsed time from the front bonus; each expiry drops it and recalculates, so
        // the next queued bonus takes effect.
        while (ftime > 0.0f && sPTAddList.Count > 0)
        {
            if (ftime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= ftime;
                ftime = 0.0f;
            }
            else
            {
                ftime -= sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);

                CalcTotalPoint();
            }
        }

        if (sPTAddList.Count < 1)
        {
            bIncNow = false;
            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();
        }
    }

    public void DecreaseTime(int itime)
    {
        if (!bIncNow)
            return;

        while (itime > 0 && sPTAddList.Count > 0)
        {
            if (itime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                // Leftover time uses the truncated duration, so a 2.5-second bonus hit by 4 leaves
                // 2 for the next one.
                itime -= (int)sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);

                CalcTotalPoint();
            }
        }

        if (sPTAddList.Count < 1)
        {
            bIncNow = false;
            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();
        }
    }

    public void CalcTotalPoint()
    {
        int icalc = iRateBase;

        // Only the front timed bonus counts: base 10, front 15 and cards 5 and 5 give 35.
        if (sPTAddList.Count > 0)
            icalc += sPTAddList[0].iPoint;

        for (int i = 0; i < iAddCardList.Count; ++i)
        {
            icalc += iAddCardList[i];
        }

        iTotalPoint = icalc;
    }

    public int GetTotalPoint()
    {
        return iTotalPoint;
    }

    public bool GetIsCritical()
    {
        // Integer Random.Range excludes the maximum and gives 0 to 99, so a total of 35 wins 35 of
        // 100 rolls, 100 or more always wins and 0 or less never does.
        return (Random.Range(0, iRateTotal) < GetTotalPoint());
    }

    public bool GetIncNow()
    {
        return bIncNow;
    }
}
