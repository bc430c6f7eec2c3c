/*
 * Sums prestige, kitchen, custom and card bonuses onto a base of 1, adds 0.00001, and caches the
 * result for GetTotalPercent. Nothing is notified when the value changes, so readers must call
 * GetTotalPercent again to see it. Example: prestige 0.5 and one card of 0.25 give 1.75001.
 */
using System.Collections.Generic;
using UnityEngine;

public class PGetMgr : Singleton<PGetMgr> {
    /// <summary>
    /// AlterAddPrestige replaces this value, while the lists only grow until ResetAll clears them.
    /// </summary>
    protected float fAddPrestige;
    protected List<float> fAddKitchenList;
    protected List<float> fAddCustomList;
    protected List<float> fAddCardList;

    protected float fTotalPercent = 1f + 0.00001f;

    public PGetMgr() {
        fAddKitchenList = new List<float> ();
        fAddCustomList = new List<float> ();
        fAddCardList = new List<float> ();
    }

    public void ResetAll(bool bdestroy=true) {
        fAddPrestige = 0f;
        fAddKitchenList.Clear ();
        fAddCustomList.Clear ();
        fAddCardList.Clear ();
        CalcTotalPercent ();

        // No manager is notified in this class, so the flag changes nothing.
        if (bdestroy) {
            return;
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

    public void InsertKitchenAdd(float fpercent) {
        fAddKitchenList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCustomAdd(float fpercent) {
        fAddCustomList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCardAdd(float fpercent) {
        fAddCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void CalcTotalPercent() {
        float fpercent = 1f;

        fpercent += fAddPrestige;
        for (int i = 0; i < fAddKitchenList.Count; ++i) {
            fpercent += fAddKitchenList [i];
        }
        for (int i = 0; i < fAddCustomList.Count; ++i) {
            fpercent += fAddCustomList [i];
        }
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }

        fpercent += 0.00001f;

        fTotalPercent = fpercent;
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
