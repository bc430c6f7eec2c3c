/*
 * Keeps four use-time bonuses in whole points, one for each skill index 0 to 3. Each total is the
 * prestige points plus that skill's card points, with no floor or cap, so negative inputs lower
 * it. Prestige changes recompute all four, while a card add recomputes only its own skill. When a
 * SkillMgr is assigned, it is told which skill changed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Seconds added to each of the four skills' use time: the prestige add counts for every skill,
/// card adds for one skill each.
/// </summary>
public class SUTimeMgr : Singleton<SUTimeMgr> {
    protected int iAddPrestige;
    protected List<int>[] arIAddCardList;

    protected int[] arITotalPoint;
    public SkillMgr cmpSkillMgr;

    public SUTimeMgr() {
        // Totals stay 0 until the first recompute, which matches zero prestige and no cards.
        arITotalPoint = new int[4];
        arIAddCardList = new List<int>[4];
        for(int i = 0; i < 4; ++i) {
            arIAddCardList [i] = new List<int> ();
        }
    }

    public void ResetPrestige() {
        iAddPrestige = 0;
        for(int i = 0; i < 4; ++i) {
            CalcTotalPoint (i);
        }
    }

    public void AlterAddPrestige(int ipoint) {
        iAddPrestige = ipoint;
        for(int i = 0; i < 4; ++i) {
            CalcTotalPoint (i);
        }
    }

    public void InsertCardAdd(int ipoint, int skillindex) {
        arIAddCardList [skillindex].Add (ipoint);
        CalcTotalPoint (skillindex);
    }

    /// <summary>
    /// Example: prestige 5 and cards 10 and 3 on skill 1 give 18 for skill 1 and 5 for each other
    /// skill.
    /// </summary>
    public void CalcTotalPoint(int skillindex) {
        int ipoint = iAddPrestige;
        for (int i = 0; i < arIAddCardList [skillindex].Count; ++i) {
            ipoint += arIAddCardList [skillindex] [i];
        }
        arITotalPoint [skillindex] = ipoint;

        if (cmpSkillMgr != null) {
            cmpSkillMgr.ReInitUseTime (skillindex);
        }
    }

    public int GetTotalPoint(int index) {
        return arITotalPoint [index];
    }
}
