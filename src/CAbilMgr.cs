/*
 * Computes the character's ability values by scaling TCDataMgr.playData.CurCAbil by a layered
 * percentage. Additive bonuses (prestige, kitchen, custom, card, a timed skill buff and a
 * per-100-level passive) are summed onto 1, then multiplied by card multipliers, a timed
 * multiplier and a 3x boost. Every setter stores its input and calls the matching Calc method,
 * which cascades to CalcAbil so the cached BigInteger results stay current. Critical variants also
 * multiply by CCMultipleMgr's critical power, and Unit10 variants add an extra bonus on every
 * tenth touch. Timed buffs sit in queues where only the front entry counts, drained by ProcessTime
 * or DecreaseTime.
 */
using UnityEngine;
using System.Collections.Generic;
using ScottGarland;

public class CAbilMgr : Singleton<CAbilMgr>
{
    /// <summary>
    /// Timed additive and multiplicative buffs wait in order, and only element 0 of each list
    /// contributes to the percentage.
    /// </summary>
    protected List<sPercentTime> sPTAddList;
    protected List<sPercentTime> sPTMulList;

    protected float fAddPrestige;
    protected float fAddPrestige2;
    protected List<float> fAddKitchenList;
    protected List<float> fAddCustomList;
    protected List<float> fAddCardList;
    protected List<float> fMulCardList;
    protected float fAddPasvLv100;
    /// <summary>
    /// When set, CalcMultiplePercent triples the multiplier.
    /// </summary>
    protected bool bBoost;
    /// <summary>
    /// True while either timed queue has entries; ProcessTime and DecreaseTime return at once when
    /// it is false.
    /// </summary>
    protected bool bIncNow;
    /// <summary>
    /// bSkill follows whether the additive queue is non-empty, and bBoostAnim whether the multiply
    /// queue is.
    /// </summary>
    protected bool bSkill;
    protected bool bBoostAnim;

    /// <summary>
    /// Number of whole hundreds of levels, set by SetPasvLv100Unit.
    /// </summary>
    protected int iPasvLv100Unit;
    protected float fAddPercent;
    /// <summary>
    /// Starts at 1 so the multiplier is neutral before CalcMultiplePercent first runs.
    /// </summary>
    protected float fMultiplePercent = 1.0f;
    protected float fAddPasvLv100Per;
    protected float fAddPasvUnit10;

    /// <summary>
    /// Cached products returned by the getters; they change only when a Calc method runs, so a new
    /// CurCAbil needs a Calc call to show up.
    /// </summary>
    protected BigInteger biAbil;
    protected BigInteger biAbilCrt;
    protected BigInteger biAbilUnit10;
    protected BigInteger biAbilUnit10Crt;
    
    public CharMgr cmpCharMgr;
    public CharacterFSM cmpCharacterFSM;

    public class sPercentTime
    {
        public float fPercent;
        public float fTime;
    }

    public CAbilMgr() : base ()
	{
        sPTAddList = new List<sPercentTime>();
        sPTMulList = new List<sPercentTime>();

        fAddKitchenList = new List<float>();
        fAddCustomList = new List<float>();
        fAddCardList = new List<float>();
        fMulCardList = new List<float>();

        // CalcAbil reads playData.CurCAbil, so the ability is computed here only when play data
        // already exists.
        if (TCDataMgr.playData != null)
            CalcAbil();
	}
	
    public void ResetAll(bool bdestroy = true)
    {
        sPTAddList.Clear();
        sPTMulList.Clear();

        fAddPrestige = 0.0f;
        fAddPrestige2 = 0.0f;
        fAddKitchenList.Clear();
        fAddCustomList.Clear();
        fAddCardList.Clear();
        fMulCardList.Clear();
        fAddPasvLv100 = 0.0f;
        bBoost = false;

        bIncNow = false;
        bSkill = false;
        bBoostAnim = false;

        iPasvLv100Unit = 0;
        fAddPercent = 0.0f;
        fMultiplePercent = 1.0f;
        fAddPasvLv100Per = 0.0f;
        fAddPasvUnit10 = 0.0f;

        if (TCDataMgr.playData != null)
        {
            CalcAddPercent();
            CalcMultiplePercent();
            CalcPasvLv100Per();
        }

        if (bdestroy)
            return;
    }

    /// <summary>
    /// Unlike ResetAll, this runs the Calc methods without checking TCDataMgr.playData, so play
    /// data must exist when it is called.
    /// </summary>
    public void ResetPrestige()
    {
        fAddPrestige = 0.0f;
        fAddPrestige2 = 0.0f;

        CalcAddPercent();
        CalcMultiplePercent();
    }

    public void SetPasvLv100Unit(int ilevel)
    {
        // Integer division: level 250 gives 2 and level 99 gives 0, which turns the passive bonus
        // off.
        iPasvLv100Unit = ilevel / 100;

        CalcPasvLv100Per();
    }

    public void SetBoost(bool boost)
    {
        bBoost = boost;
        CalcMultiplePercent();
    }

    public bool GetBoost()
    {
        return bBoost;
    }

    public void AlterAddPrestige(float fpercent)
    {
        fAddPrestige = fpercent;
        CalcAddPercent();
    }

    public void AlterAddPrestige2(float fpercent)
    {
        fAddPrestige2 = fpercent;
        CalcAddPercent();
    }

    public void InsertKitchenAdd(float fpercent)
    {
        fAddKitchenList.Add(fpercent);
        CalcAddPercent();
    }

    public void InsertCustomAdd(float fpercent)
    {
        fAddCustomList.Add(fpercent);
        CalcAddPercent();
    }

    public void InsertCardAdd(float fpercent)
    {
        fAddCardList.Add(fpercent);
        CalcAddPercent();
    }

    public void InsertCardMul(float fpercent)
    {
        fMulCardList.Add(fpercent);
        CalcMultiplePercent();
    }

    public void AlterPasvLv100Add(float fpercent)
    {
        fAddPasvLv100 = fpercent;
        CalcPasvLv100Per();
    }

    public void AlterPasvUnit10(float fpercent)
    {
        fAddPasvUnit10 = fpercent;

        CalcAbilUnit10();
    }

    /// <summary>
    /// A new buff queues behind existing ones rather than stacking, because CalcAddPercent reads
    /// only element 0.
    /// </summary>
    public void StartPercentAdd(int itime, float fpercent)
    {
        sPercentTime cspt = new sPercentTime();
        cspt.fPercent = fpercent;
        cspt.fTime = itime;

        sPTAddList.Add(cspt);

        bSkill = true;

        CalcAddPercent();

        if (bIncNow)
            return;

        bIncNow = true;
        if (cmpCharacterFSM != null)
            cmpCharacterFSM.SetBooster();
    }

    public void StartPercentMultiple(int itime, float fpercent)
    {
        sPercentTime cspt = new sPercentTime();
        cspt.fPercent = fpercent;
        cspt.fTime = itime;

        sPTMulList.Add(cspt);

        bBoostAnim = true;

        CalcMultiplePercent();

        if (bIncNow)
            return;

        bIncNow = true;
        if (cmpCharacterFSM != null)
            cmpCharacterFSM.SetBooster();
    }

    public void ProcessTime(float ftime)
    {
        if (!bIncNow)
            return;

        // Both queues are drained by the same elapsed time independently, so famount restores the
        // amount for the second loop.
        float famount = ftime;
        while (ftime > 0.0f && sPTAddList.Count > 0)
        {
            if (ftime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= ftime;
                ftime = 0.0f;
            }
            else
            {
                ftime -= sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);

                CalcAddPercent();
            }
        }

        ftime = famount;
        while (ftime > 0.0f && sPTMulList.Count > 0)
        {
            if (ftime <= sPTMulList[0].fTime)
            {
                sPTMulList[0].fTime -= ftime;
                ftime = 0.0f;
            }
            else
            {
                ftime -= sPTMulList[0].fTime;
                sPTMulList.RemoveAt(0);

                CalcMultiplePercent();
            }
        }

        if (sPTAddList.Count < 1)
            bSkill = false;

        // SetBooster is called on every pass where the multiply queue is empty, and bIncNow clears
        // only when both queues are empty.
        if (sPTMulList.Count < 1)
        {
            bBoostAnim = false;
            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();

            if (sPTAddList.Count < 1)
                bIncNow = false;
        }
    }

    public void DecreaseTime(int itime)
    {
        if (!bIncNow)
            return;

        int amount = itime;
        while (itime > 0 && sPTAddList.Count > 0)
        {
            if (itime <= sPTAddList[0].fTime)
            {
                sPTAddList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                // Leftover time uses the truncated duration, so a 2.5-second buff hit by 4 leaves
                // 2 for the next entry.
                itime -= (int)sPTAddList[0].fTime;
                sPTAddList.RemoveAt(0);

                CalcAddPercent();
            }
        }

        itime = amount;
        while (itime > 0 && sPTMulList.Count > 0)
        {
            if (itime <= sPTMulList[0].fTime)
            {
                sPTMulList[0].fTime -= itime;
                itime = 0;
            }
            else
            {
                itime -= (int)sPTMulList[0].fTime;
                sPTMulList.RemoveAt(0);

                CalcMultiplePercent();
            }
        }

        if (sPTAddList.Count < 1)
            bSkill = false;

        if (sPTMulList.Count < 1)
        {
            bBoostAnim = false;
            if (cmpCharacterFSM != null)
                cmpCharacterFSM.SetBooster();

            if (sPTAddList.Count < 1)
                bIncNow = false;
        }
    }

    /// <summary>
    /// Refreshes only the every-tenth-touch pair and, unlike CalcAbil, does not notify CharMgr.
    /// </summary>
    public void CalcAbilUnit10()
    {
        biAbilUnit10 = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercent());
        biAbilUnit10Crt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical());
    }

    /// <summary>
    /// Refreshes the critical pair; CCMultipleMgr calls this after it changes the critical power.
    /// </summary>
    public void CalcAbilCrt()
    {
        biAbilCrt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercentCritical());
        biAbilUnit10Crt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical());
    }

    public void CalcAbil()
    {
        biAbil = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercent());
        biAbilCrt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalPercentCritical());
        biAbilUnit10 = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercent());
        biAbilUnit10Crt = BigInteger.MultiplyFloat(TCDataMgr.playData.CurCAbil, GetTotalUnitPercentCritical());

        // When the reference is wired, CharMgr refreshes from the new results.
        if (cmpCharMgr != null)
            cmpCharMgr.SetCurCAbilLite();
    }

    public void CalcAddPercent()
    {
        float fcalc = 0.0f;

        // Only the front timed buff adds; queued +0.5 and +0.3 contribute 0.5 until the first one
        // expires.
        if (sPTAddList.Count > 0)
            fcalc += sPTAddList[0].fPercent;

        fcalc += fAddPrestige;
        fcalc += fAddPrestige2;

        for (int i = 0; i < fAddKitchenList.Count; ++i)
        {
            fcalc += fAddKitchenList[i];
        }

        for (int i = 0; i < fAddCustomList.Count; ++i)
        {
            fcalc += fAddCustomList[i];
        }

        for (int i = 0; i < fAddCardList.Count; ++i)
        {
            fcalc += fAddCardList[i];
        }

        fAddPercent = fcalc;

        CalcAbil();
    }

    public void CalcMultiplePercent()
    {
        float fcalc = 1.0f;

        // Starts from 1 and multiplies: a front timed 2 and a card 1.5 give 3, and the boost makes
        // it 9; empty lists leave 1.
        if (sPTMulList.Count > 0)
            fcalc *= sPTMulList[0].fPercent;

        for (int i = 0; i < fMulCardList.Count; ++i)
        {
            fcalc *= fMulCardList[i];
        }

        if (bBoost)
            fcalc *= 3.0f;

        fMultiplePercent = fcalc;

        CalcAbil();
    }

    public void CalcPasvLv100Per()
    {
        float fcalc = 0.0f;

        // Per-unit bonus times units, e.g. 0.1 × 2 = 0.2; it stays 0 below level 100.
        if (iPasvLv100Unit > 0)
        {
            fcalc += fAddPasvLv100;
            fcalc *= iPasvLv100Unit;
        }

        fAddPasvLv100Per = fcalc;

        CalcAbil();
    }

    public BigInteger GetAbil()
    {
        return biAbil;
    }

    public BigInteger GetAbilCrt()
    {
        return biAbilCrt;
    }

    /// <summary>
    /// Multiples of 10, including 0, get the Unit10 result: touch 20 gets it, touch 21 gets biAbil.
    /// </summary>
    public BigInteger GetAbilUnit10(int itouch)
    {
        if ((itouch % 10).Equals(0))
            return biAbilUnit10;

        return biAbil;
    }

    public BigInteger GetAbilUnit10Crt(int itouch)
    {
        if ((itouch % 10).Equals(0))
            return biAbilUnit10Crt;

        return biAbilCrt;
    }

    /// <summary>
    /// Same as the parameterless overload, except the unit-10 bonus applies only when itouch is a
    /// multiple of 10.
    /// </summary>
    public float GetTotalUnitPercent(int itouch)
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;

        if ((itouch % 10).Equals(0))
            fcalc += fAddPasvUnit10;
        
        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    public float GetTotalUnitPercent()
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;
        fcalc += fAddPasvUnit10;

        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    public float GetTotalUnitPercentCritical(int itouch)
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;

        if ((itouch % 10).Equals(0))
            fcalc += fAddPasvUnit10;

        fcalc *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();
        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    public float GetTotalUnitPercentCritical()
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;
        fcalc += fAddPasvUnit10;

        fcalc *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();
        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    /// <summary>
    /// (1 + additive + level-100 passive) × multiplier, plus 0.00001; e.g. 0.5 and 0.2 with
    /// multiplier 2 give 3.40001, and neutral inputs give 1.00001.
    /// </summary>
    public float GetTotalPercent()
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;

        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    /// <summary>
    /// Same as GetTotalPercent with critical power as an extra factor: a power of 1.5 turns 3.4
    /// into 5.1 before the offset.
    /// </summary>
    public float GetTotalPercentCritical()
    {
        float fcalc = 1.0f;

        fcalc += fAddPercent;
        fcalc += fAddPasvLv100Per;

        fcalc *= Singleton<CCMultipleMgr>.Instance.GetTotalCrtPower();
        fcalc *= fMultiplePercent;

        fcalc += 0.00001f;

        return fcalc;
    }

    public bool GetIncNow()
    {
        return bIncNow;
    }

    public bool GetBoostAnim()
    {
        return bBoostAnim;
    }

    public bool GetSkill()
    {
        return bSkill;
    }
}
