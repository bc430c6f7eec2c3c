/*
 * Keeps four power bonuses, one per skill index 0 to 3. Each is the sum of its card entries plus
 * 0.00001, with no base of 1. Every insert recalculates only its own slot and calls
 * SkillMgr.ReInitPower for that index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SPowerMgr : Singleton<SPowerMgr> {
    protected List<float>[] arFAddCardList;

    protected float[] arFTotalPercent;
    public SkillMgr cmpSkillMgr;

    public SPowerMgr() {
        // The slot count is fixed at 4 here and in ResetAll; a skillindex outside 0 to 3 throws.
        arFTotalPercent = new float[4];
        arFAddCardList = new List<float>[4];
        for(int i = 0; i < 4; ++i) {
            arFTotalPercent [i] = 0f;
            arFAddCardList [i] = new List<float> ();
        }
    }

    public void ResetAll(bool bdestroy=true) {
        for(int i = 0; i < 4; ++i) {
            arFTotalPercent [i] = 0f;
            arFAddCardList [i].Clear ();
            // With empty lists each slot becomes 0.00001, and SkillMgr is notified per slot here
            // if it is set.
            CalcTotalPercent (i);
        }

        if (bdestroy) {
            return;
        }
        for(int i = 0; i < 4; ++i) {
            if (cmpSkillMgr != null) {
                cmpSkillMgr.ReInitPower (i);
            }
        }
    }

    public void InsertCardAdd(float fpercent, int skillindex) {
        arFAddCardList [skillindex].Add (fpercent);
        CalcTotalPercent (skillindex);
    }

    public void CalcTotalPercent(int skillindex) {
        float fpercent = 0f;

        for (int i = 0; i < arFAddCardList [skillindex].Count; ++i) {
            fpercent += arFAddCardList [skillindex] [i];
        }

        fpercent += 0.00001f;
        arFTotalPercent [skillindex] = fpercent;

        if (cmpSkillMgr != null) {
            cmpSkillMgr.ReInitPower (skillindex);
        }
    }

    public float GetTotalPercent(int index) {
        return arFTotalPercent [index];
    }
}
