/*
 * Holds one prestige discount, replaced on each set, and a list of card discounts that only grows;
 * every setter recomputes the factor at once and, when CharMgr is set, has it reprice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price factor of the chef level-up; discounts sum and are subtracted from 1, floored at 0.
/// </summary>
public class TPriceMgr : Singleton<TPriceMgr> {
    protected float fAddPrestige;
    protected List<float> fAddCardList;

    protected float fTotalPercent = 1f + 0.00001f;
    public CharMgr cmpCharMgr;

    public TPriceMgr() {
        fAddCardList = new List<float> ();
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
        // Card discounts accumulate: the same value added twice counts twice, and nothing here
        // removes one.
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
        // Example: prestige 0.3 plus cards 0.5 and 0.4 sum to 1.2, so 1 - 1.2 = -0.2 is raised to
        // 0, a free price.
        if (fpercent < 0f) {
            fpercent = 0f;
        }

        fpercent += 0.00001f;
        fTotalPercent = fpercent;

        if (cmpCharMgr != null) {
            cmpCharMgr.ReInitPrice ();
        }
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
