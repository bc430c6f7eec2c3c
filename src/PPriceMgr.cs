/*
 * Keeps one price factor: 1 minus prestige and card reductions, clamped at zero, plus 0.00001. It
 * asks PrestigeMgr to ReInitPrice after each recalculation. For example, reductions of 0.1 and
 * 0.15 give 0.75001, and any sum of 1 or more gives 0.00001.
 */
using System.Collections.Generic;
using UnityEngine;

public class PPriceMgr : Singleton<PPriceMgr> {
    protected float fAddPrestige;
    protected List<float> fAddCardList;

    protected float fTotalPercent = 1f + 0.00001f;

    public PrestigeMgr cmpPrestigeMgr;

    public PPriceMgr() {
        fAddCardList = new List<float> ();
    }

    public void ResetAll(bool bdestroy=true) {
        fAddPrestige = 0f;
        fAddCardList.Clear ();
        CalcTotalPercent ();

        // CalcTotalPercent has already notified PrestigeMgr if it is set; the default true skips
        // another call.
        if (bdestroy) {
            return;
        }

        if (cmpPrestigeMgr != null) {
            cmpPrestigeMgr.ReInitPrice ();
        }
    }

    public void ResetPrestige() {
        fAddPrestige = 0f;
        CalcTotalPercent ();
    }

    public void AlterAddPrestige(float fpercent) {
        fAddPrestige = fpercent;
        CalcTotalPercent ();
    }

    public void InsertCardAdd(float fpercent) {
        fAddCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void CalcTotalPercent() {
        float fpercent = 0f;

        fpercent += fAddPrestige;
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }

        fpercent = 1f - fpercent;
        if (fpercent < 0f) {
            fpercent = 0f;
        }

        fpercent += 0.00001f;

        fTotalPercent = fpercent;
        if (cmpPrestigeMgr != null) {
            cmpPrestigeMgr.ReInitPrice ();
        }
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
