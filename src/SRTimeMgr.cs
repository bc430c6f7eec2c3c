/*
 * Keeps four reuse-time factors, one for each skill index 0 to 3. Prestige and general card
 * reductions apply to all four, so changing them recomputes every skill through CalcTotalPercent.
 * A per-skill card reduction recomputes only its own skill. Card lists only grow, and
 * ResetPrestige clears just the prestige share. An index outside 0 to 3 throws from the arrays.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuse-time factor of each of the four skills; prestige, card and per-skill card reductions sum
/// and are subtracted from 1, floored at 0.
/// </summary>
public class SRTimeMgr : Singleton<SRTimeMgr> {
    protected float fAddPrestige;
    protected List<float> fAddCardList;
    protected List<float>[] arFAddCardList;

    protected float[] arFTotalPercent;
    public SkillMgr cmpSkillMgr;

    public SRTimeMgr() {
        fAddCardList = new List<float> ();
        arFTotalPercent = new float[4];
        arFAddCardList = new List<float>[4];
        // Each factor starts at 1.00001, the value CalcTotalItemPercent gives when there are no
        // reductions.
        for(int i = 0; i < 4; ++i) {
            arFTotalPercent [i] = 1f + 0.00001f;
            arFAddCardList [i] = new List<float> ();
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

    public void InsertCardItemAdd(float fpercent, int skillindex) {
        arFAddCardList [skillindex].Add (fpercent);
        CalcTotalItemPercent (skillindex);
    }

    public void CalcTotalPercent() {
        for (int i = 0; i < arFTotalPercent.Length; ++i) {
            CalcTotalItemPercent (i);
        }
    }

    public void CalcTotalItemPercent(int skillindex) {
        float fpercent = fAddPrestige;
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }
        for (int i = 0; i < arFAddCardList [skillindex].Count; ++i) {
            fpercent += arFAddCardList [skillindex] [i];
        }

        // Example for skill 2: prestige 0.1, a general card 0.2 and a skill-2 card 0.15 sum to
        // 0.45, giving 0.55001. Skill 0, with no card of its own, gets 0.70001.
        fpercent = 1f - fpercent;
        if (fpercent < 0f) {
            fpercent = 0f;
        }

        fpercent += 0.00001f;
        arFTotalPercent [skillindex] = fpercent;

        if (cmpSkillMgr != null) {
            cmpSkillMgr.ReInitReuseTime (skillindex);
        }
    }

    public float GetTotalPercent(int index) {
        return arFTotalPercent [index];
    }
}
