/*
 * Holds one shared price factor for skill level-ups. Each setter stores its discount and
 * recomputes at once, so GetTotalPercent returns the factor from the latest inputs. Chef and
 * prestige discounts are replaced on each call. Card discounts only accumulate and are never
 * removed here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Price factor of the skill level-ups; the chef passive, prestige and card discounts sum and are
/// subtracted from 1, floored at 0.
/// </summary>
public class SPriceMgr : Singleton<SPriceMgr> {
    protected float fAddChef;
    protected float fAddPrestige;
    protected List<float> fAddCardList;

    protected float fTotalPercent = 1f + 0.00001f;
    public SkillMgr cmpSkillMgr;

    public SPriceMgr() {
        fAddCardList = new List<float> ();
    }

    public void ResetPrestige() {
        fAddPrestige = 0f;
        CalcTotalPercent ();
    }

    public void AlterAddChef(float fpercent) {
        fAddChef = fpercent;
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

        fpercent += fAddChef;
        fpercent += fAddPrestige;
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }

        // Example: chef 0.1, prestige 0.2 and one card 0.05 sum to 0.35, giving 1 - 0.35 = 0.65,
        // stored as 0.65001. Discounts summing past 1 give 0.00001.
        fpercent = 1f - fpercent;
        if (fpercent < 0f) {
            fpercent = 0f;
        }

        fpercent += 0.00001f;
        fTotalPercent = fpercent;

        // Without a SkillMgr assigned, the factor is only stored and no skill price is recomputed.
        if (cmpSkillMgr != null) {
            cmpSkillMgr.ReInitPrice ();
        }
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
