/*
 * Turns the current cook reward from TCDataMgr.playData into three BigInteger values: a plain
 * reward, a doubled bonus reward, and a GTap reward that also multiplies in the GTapMgr and
 * TGoldMgr totals. Bonus sources arrive through the Alter, Insert and SetBoost methods. These
 * store the value, rebuild the cached factors and, where the managers are set, ask CookMgr and
 * MissionMgr to re-read the reward. GetTotalPercent combines the factors as (base additive factor
 * + per-food card sum) × boost multiplier, with the base chosen by cook level. GTapMgr calls
 * CalcGTap back whenever its own total changes, so the two singletons share that value.
 */
using System.Collections.Generic;
using UnityEngine;
using ScottGarland;

public class CRewardMgr : Singleton<CRewardMgr> {
    /// <summary>
    /// Prestige share added on top of 1 in both additive factors; AlterAddPrestige replaces it
    /// rather than adding to it.
    /// </summary>
    protected float fAddPrestige;
    protected List<float> fAddKitchenList;
    protected List<float> fAddCustomList;
    protected List<float> fAddCardList;
    /// <summary>
    /// One list per food, sized by TCDataMgr's food count at construction; CalcItemPercent sums
    /// each food's list into arFFoodPercent.
    /// </summary>
    protected List<float>[] arFAddCardFoodList;
    protected bool bBoost;

    /// <summary>
    /// 1 + prestige + every kitchen, custom and card entry; used for cook levels not divisible by
    /// 3.
    /// </summary>
    protected float fAddPercent = 1f;
    /// <summary>
    /// Same sum as fAddPercent plus 0.00001; used when the cook level is a multiple of 3.
    /// </summary>
    protected float fAddUnit3Percent = 1f;
    /// <summary>
    /// 3 while boost is on, otherwise 1.
    /// </summary>
    protected float fMultiplePercent = 1f;
    protected float[] arFFoodPercent;

    protected BigInteger biRew;
    protected BigInteger biRewBonus;
    protected BigInteger biGTap;

    public CookMgr cmpCookMgr;
    public MissionMgr cmpMissionMgr;

    public CRewardMgr() {
        fAddKitchenList = new List<float> ();
        fAddCustomList = new List<float> ();
        fAddCardList = new List<float> ();
        // Both food arrays share one length, so an index valid in one is valid in the other.
        arFFoodPercent = new float[Singleton<TCDataMgr>.Instance.iCntFood];
        arFAddCardFoodList = new List<float>[Singleton<TCDataMgr>.Instance.iCntFood];
        for(int i = 0; i < arFAddCardFoodList.Length; ++i) {
            arFAddCardFoodList [i] = new List<float> ();
        }

        // CalcReward reads playData, so it is only run once save data exists.
        if (TCDataMgr.playData != null) {
            CalcReward ();
        }
    }

    public void ResetAll(bool bdestroy=true) {
        fAddPrestige = 0f;
        fAddKitchenList.Clear ();
        fAddCustomList.Clear ();
        fAddCardList.Clear ();
        for(int i = 0; i < arFAddCardFoodList.Length; ++i) {
            arFAddCardFoodList [i].Clear ();
        }
        for(int i = 0; i < arFFoodPercent.Length; ++i) {
            arFFoodPercent [i] = 0f;
        }
        bBoost = false;
        fAddPercent = 1f;
        fAddUnit3Percent = 1f;
        fMultiplePercent = 1f;

        // Every Calc call below except CalcItemPercent ends in CalcReward, so the last one leaves
        // the rewards built from all fresh factors. With no playData the factors keep their reset
        // values.
        if (TCDataMgr.playData != null) {
            CalcItemPercent ();
            CalcTotalUnitPercent ();
            CalcAddPercent ();
            CalcMultiplePercent ();
        }

        // With the default true, the dependent managers are not told to refresh.
        if (bdestroy) {
            return;
        }

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void ResetPrestige() {
        fAddPrestige = 0;
        CalcAddPercent ();
        CalcTotalUnitPercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }

        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void SetBoost(bool boost) {
        bBoost = boost;
        CalcMultiplePercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public bool GetBoost() {
        return bBoost;
    }

    /// <summary>
    /// Replaces the prestige share; e.g. 0.5 with no other entries gives fAddPercent 1.5 and
    /// fAddUnit3Percent 1.50001.
    /// </summary>
    public void AlterAddPrestige(float fpercent) {
        fAddPrestige = fpercent;
        CalcAddPercent ();
        CalcTotalUnitPercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void InsertKitchenAdd(float fpercent) {
        fAddKitchenList.Add (fpercent);
        CalcAddPercent ();
        CalcTotalUnitPercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void InsertCustomAdd(float fpercent) {
        fAddCustomList.Add (fpercent);
        CalcAddPercent ();
        CalcTotalUnitPercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    public void InsertCardAdd(float fpercent) {
        fAddCardList.Add (fpercent);
        CalcAddPercent ();
        CalcTotalUnitPercent ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
    }

    /// <summary>
    /// index must be a valid food index below TCDataMgr's food count; only the cook manager is told
    /// to refresh here.
    /// </summary>
    public void InsertAddCardFood(int index, float fpercent) {
        arFAddCardFoodList [index].Add (fpercent);
        CalcItemPercent ();
        CalcReward ();

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
    }


    /// <summary>
    /// Recomputes only biGTap, leaving biRew and biRewBonus as they were.
    /// </summary>
    public void CalcGTap() {
        biGTap = BigInteger.MultiplyFloat (BigInteger.MultiplyFloat (TCDataMgr.playData.CurCookRew, GetTotalPercent (TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex (), false)), Singleton<GTapMgr>.Instance.GetTotalPercent () * Singleton<TGoldMgr>.Instance.GetTotalPercent());
    }

    public void CalcReward() {
        // All three results scale the same playData.CurCookRew, using the food index from
        // CookMgr.GetFoodIndex.
        biRew = BigInteger.MultiplyFloat (TCDataMgr.playData.CurCookRew, GetTotalPercent (TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex (), false));
        biRewBonus = BigInteger.MultiplyFloat (TCDataMgr.playData.CurCookRew, GetTotalPercent (TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex (), true));
        biGTap = BigInteger.MultiplyFloat (BigInteger.MultiplyFloat (TCDataMgr.playData.CurCookRew, GetTotalPercent (TCDataMgr.playData.CookLevel, CookMgr.GetFoodIndex (), false)), Singleton<GTapMgr>.Instance.GetTotalPercent () * Singleton<TGoldMgr>.Instance.GetTotalPercent());
    }

    public void CalcTotalUnitPercent() {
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

        fAddUnit3Percent = fpercent;
        // Unlike CalcAddPercent, this adds 0.00001 to the sum before storing it.
        CalcReward ();
    }

    public void CalcAddPercent() {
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

        fAddPercent = fpercent;
        CalcReward ();
    }

    public void CalcMultiplePercent() {
        float fpercent = 1f;

        if (bBoost) {
            fpercent *= 3f;
        }

        fMultiplePercent = fpercent;
        CalcReward ();
    }

    /// <summary>
    /// Rebuilds every food's sum from scratch and does not call CalcReward itself, so callers must
    /// follow it with one.
    /// </summary>
    public void CalcItemPercent() {
        for(int i = 0; i < arFFoodPercent.Length; ++i) {
            arFFoodPercent [i] = 0f;
            for (int j = 0; j < arFAddCardFoodList [i].Count; ++j) {
                arFFoodPercent [i] += arFAddCardFoodList [i] [j];
            }
        }
    }

    public BigInteger GetGTap() {
        return biGTap;
    }

    public BigInteger GetReward(bool bbonus) {
        if (bbonus) {
            return biRewBonus;
        } else {
            return biRew;
        }
    }

    /// <summary>
    /// Example: cook level 6 (6 % 3 == 0) picks fAddUnit3Percent, say 1.70001. A food sum of 0.3
    /// gives 2.00001, boost makes it 6.00003, bonus doubles it to 12.00006, and the final 0.00001
    /// makes 12.00007.
    /// </summary>
    public float GetTotalPercent(int icooklevel, int ifoodindex, bool bbonus) {
        float fpercent = 0f;
        if ((icooklevel % 3).Equals (0)) {
            fpercent += fAddUnit3Percent;
        } else {
            fpercent += fAddPercent;
        }
        fpercent += arFFoodPercent [ifoodindex];
        fpercent *= fMultiplePercent;
        if (bbonus) {
            fpercent *= 2f;
        }

        fpercent += 0.00001f;

        return fpercent;
    }
}
