/*
 * Queues timed auto-tap grants and, while any grant is active, turns elapsed physics time into
 * batches of simulated touches sent to GetTouch. StartAutoTap appends a grant whose
 * taps-per-second rate comes from SkillMgr. Only the front grant sets the rate, and ProcessTime or
 * DecreaseTime drain durations from the front of the queue. CharacterFSM.SetBooster is called when
 * auto-tap switches on and again when the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class ATapMgr : MonoBehaviour
{
    /// <summary>
    /// True exactly while sAutoTapQList holds at least one entry, which FixedUpdate relies on when
    /// it reads element 0.
    /// </summary>
    protected bool bAutoTap;
    /// <summary>
    /// Fractional tap accumulator, carried between physics steps so partial taps add up instead of
    /// being dropped.
    /// </summary>
    protected float fAutoTapTick;

    protected List<sAutoTapQ> sAutoTapQList;

    public SkillMgr cmpSkillMgr;
    public CharacterFSM cmpCharacterFSM;
    public GetTouch cmpGetTouch;

    public class sAutoTapQ
    {
        public int iAutoTapCount;
        public float fAutoTapTime;
    }

    // Use this for initialization
    void Awake()
    {
        sAutoTapQList = new List<sAutoTapQ>();
    }
	

    void FixedUpdate()
    {
        if (!bAutoTap)
            return;

        // The rate comes from the front grant only; e.g. 5 taps per second with a 0.02 step adds
        // 0.1 per call.
        fAutoTapTick += (Time.deltaTime * sAutoTapQList[0].iAutoTapCount);

        // Once strictly above 1, the whole part is sent as one batch and the fraction is kept: 1.3
        // sends one touch and leaves 0.3.
        if (fAutoTapTick > 1)
        {
            int ireAuto = (int)fAutoTapTick;

            fAutoTapTick -= ireAuto;

            cmpGetTouch.StartTouchEventCount(ireAuto);
        }
    }

    public void ResetAll(bool bdestroy = true)
    {
        sAutoTapQList.Clear();
        bAutoTap = false;
        fAutoTapTick = 0.0f;

        if (bdestroy)
            return;
    }

    public void StartAutoTap(int itime)
    {
        sAutoTapQ csauto = new sAutoTapQ();
        csauto.iAutoTapCount = cmpSkillMgr.GetSkillAutoTap();
        csauto.fAutoTapTime = itime;
        sAutoTapQList.Add(csauto);

        // A second grant only queues; SetBooster fires on the first activation alone.
        if (bAutoTap)
            return;
        bAutoTap = true;
        cmpCharacterFSM.SetBooster();
    }

    public void ProcessTime(float ftime)
    {
        if (!bAutoTap)
            return;

        // Consumes ftime from the front grant, and an expired grant passes its leftover time to
        // the next; e.g. grants of 2 and 5 seconds with ftime 3 leave only the second, with 4.
        while (ftime > 0.0f && sAutoTapQList.Count > 0)
        {
            if (ftime <= sAutoTapQList[0].fAutoTapTime)
            {
                sAutoTapQList[0].fAutoTapTime -= ftime;
                ftime = 0.0f;
            }
            else
            {
                ftime -= sAutoTapQList[0].fAutoTapTime;
                sAutoTapQList.RemoveAt(0);

                if (sAutoTapQList.Count > 0)
                {
                    // Presets the accumulator to one tap interval of the new front grant, e.g.
                    // 0.25 for a rate of 4.
                    fAutoTapTick = 1.0f / (float)(sAutoTapQList[0].iAutoTapCount);
                }
                else
                {
                    fAutoTapTick = 1.0f;
                }
            }
        }

        if (sAutoTapQList.Count < 1)
        {
            bAutoTap = false;
            cmpCharacterFSM.SetBooster();
        }
    }

    public void DecreaseTime(int itime)
    {
        if (!bAutoTap)
            return;

        while (itime > 0 && sAutoTapQList.Count > 0)
        {
            if (itime <= sAutoTapQList[0].fAutoTapTime)
            {
                sAutoTapQList[0].fAutoTapTime -= itime;
                itime = 0;
            }
            else
            {
                // Leftover time uses the truncated duration, so a 2.5-second grant hit by 4 leaves
                // 2 for the next grant.
                itime -= (int)sAutoTapQList[0].fAutoTapTime;
                sAutoTapQList.RemoveAt(0);

                if (sAutoTapQList.Count > 0)
                {
                    fAutoTapTick = 1.0f / (float)(sAutoTapQList[0].iAutoTapCount);
                }
                else
                {
                    fAutoTapTick = 1.0f;
                }
            }
        }

        if (sAutoTapQList.Count < 1)
        {
            bAutoTap = false;
            cmpCharacterFSM.SetBooster();
        }
    }

    public bool GetAutoTapEnable()
    {
        return bAutoTap;
    }
}
