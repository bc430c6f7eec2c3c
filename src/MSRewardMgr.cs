/*
 * Keeps one mission reward factor, (1 + card adds) × card multipliers + 0.00001, and tells
 * MissionMgr to SetReward after every recalculation. For example, an add of 0.5 and a multiplier
 * of 2 give 3.00001.
 */
using System.Collections.Generic;
using UnityEngine;

public class MSRewardMgr : Singleton<MSRewardMgr> {
    protected List<float> fAddCardList;
    protected List<float> fMulCardList;
    /// <summary>
    /// Starts at 1; after any recalculation, even with empty lists, it is 1.00001.
    /// </summary>
    protected float fTotalPercent = 1f;
    public MissionMgr cmpMissionMgr;

    public MSRewardMgr() {
        fAddCardList = new List<float> ();
        fMulCardList = new List<float> ();
    }

    public void ResetAll(bool bdestroy=true) {
        fAddCardList.Clear ();
        fMulCardList.Clear ();
        fTotalPercent = 1f;
        CalcTotalPercent ();

        // CalcTotalPercent has already called SetReward if MissionMgr is set; the default true
        // skips a second call.
        if (bdestroy) {
            return;
        }

        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void InsertCardAdd(float fpercent) {
        fAddCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCardMul(float fpercent) {
        fMulCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void CalcTotalPercent() {
        float fpercent = 1f;

        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }
        for (int i = 0; i < fMulCardList.Count; ++i) {
            fpercent *= fMulCardList [i];
        }

        fpercent += 0.00001f;
        fTotalPercent = fpercent;

        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
