/*
 * Computes, for each food index, the fraction of HP that food keeps after reductions from
 * prestige, general cards and cards for that food. Each change recalculates all totals and asks
 * CookMgr to reinitialise cooking HP. GetTotalPercent turns the summed reduction into a clamped
 * fraction.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHpMgr : Singleton<CHpMgr>
{
    protected float fAddPrestige;
    protected List<float> fAddCardList;
    protected List<float>[] arFAddCardFoodList;

    protected float fTotalPercent;
    protected float[] arFFoodPercent;

    public CookMgr cmpCookMgr;

    public CHpMgr() : base ()
	{
        fAddCardList = new List<float>();

        // The arrays are sized once from iCntFood, so any food index passed later must be in 0 to
        // iCntFood − 1.
        arFFoodPercent = new float[Singleton<TCDataMgr>.Instance.iCntFood];
        arFAddCardFoodList = new List<float>[Singleton<TCDataMgr>.Instance.iCntFood];
        for (int i = 0; i < arFAddCardFoodList.Length; ++i)
        {
            arFAddCardFoodList[i] = new List<float>();
        }

        CalcTotalPercent();
	}
	
    public void ResetAll(bool bdestroy = true)
    {
        fAddPrestige = 0.0f;
        fTotalPercent = 0.0f;

        fAddCardList.Clear();

        for (int i = 0; i < arFAddCardFoodList.Length; ++i)
        {
            arFAddCardFoodList[i].Clear();
        }

        for (int i = 0; i < arFFoodPercent.Length; ++i)
        {
            arFFoodPercent[i] = 0.0f;
        }

        CalcTotalPercent();

        if (bdestroy)
            return;

        if (cmpCookMgr != null)
            cmpCookMgr.ReInitCookHP();
    }

    public void ResetPrestige()
    {
        fAddPrestige = 0.0f;
        CalcTotalPercent();
    }

    public void AlterAddPrestige(float fpercent)
    {
        fAddPrestige = fpercent;
        CalcTotalPercent();
    }

    public void InsertCardAdd(float fpercent)
    {
        fAddCardList.Add(fpercent);
        CalcTotalPercent();
    }

    public void InsertAddCardFood(int index, float fpercent)
    {
        arFAddCardFoodList[index].Add(fpercent);
        CalcTotalPercent();
    }

    public void CalcTotalPercent()
    {
        float fcalc = 0.0f;

        fcalc += fAddPrestige;

        for (int i = 0; i < fAddCardList.Count; ++i)
        {
            fcalc += fAddCardList[i];
        }

        fTotalPercent = fcalc;

        // Food totals are rebuilt from their lists on each call rather than updated one by one.
        for (int i = 0; i < arFFoodPercent.Length; ++i)
        {
            arFFoodPercent[i] = 0.0f;

            for (int j = 0; j < arFAddCardFoodList[i].Count; ++j)
            {
                arFFoodPercent[i] += arFAddCardFoodList[i][j];
            }
        }

        // CookMgr is told after every recalculation so cooking HP reflects the new fractions.
        if (cmpCookMgr != null)
            cmpCookMgr.ReInitCookHP();
    }

    public float GetTotalPercent(int ifoodindex)
    {
        float fcalc = fTotalPercent;

        fcalc += arFFoodPercent[ifoodindex];

        // Reductions subtract from 1 and clamp at 0: 0.1 + 0.2 + 0.3 gives 0.40001, and a sum of
        // 1.2 gives 0.00001.
        fcalc = 1.0f - fcalc;

        if (fcalc < 0.0f)
            fcalc = 0.0f;

        fcalc += 0.00001f;

        return fcalc;
    }
}
