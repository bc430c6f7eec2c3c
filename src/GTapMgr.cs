/*
 * Keeps a queue of timed percent bonuses in which only the head entry counts toward the total, and
 * runs the queue down with elapsed time. Adding the first entry or emptying the queue flips
 * bIncNow and tells CharacterFSM to update its booster. Every change to the head pushes the new
 * total into CRewardMgr.CalcGTap.
 */
using System.Collections.Generic;
using UnityEngine;

public class GTapMgr : Singleton<GTapMgr> {
    protected List<sPercentTime> sPTAddList;
    protected bool bIncNow;

    /// <summary>
    /// Stays 0 until CalcTotalPercent first runs, since the constructor does not call it.
    /// </summary>
    protected float fTotalPercent;

    public CharacterFSM cmpCharacterFSM;

    public GTapMgr() {
        sPTAddList = new List<sPercentTime> ();
    }

    public void ResetAll(bool bdestroy=true) {
        sPTAddList.Clear ();
        bIncNow = false;
        fTotalPercent = 0f;
        CalcTotalPercent ();

        if (bdestroy) {
            return;
        }
    }

    /// <summary>
    /// Entries queue behind earlier ones rather than stacking; CharacterFSM is only notified when
    /// the queue goes from idle to active.
    /// </summary>
    public void StartPercentAdd(int itime, float faddpercent) {
        sPercentTime stemp = new sPercentTime ();
        stemp.fPercent = faddpercent;
        stemp.fTime = itime;
        sPTAddList.Add (stemp);
        CalcTotalPercent ();

        if (bIncNow) {
            return;
        }
        bIncNow = true;

        if (cmpCharacterFSM != null) {
            cmpCharacterFSM.SetBooster ();
        }
    }

    /// <summary>
    /// Spends ftime on the head entry first; e.g. entries of 5 and 10 with ftime 7 remove the
    /// first, recompute the total, and leave 8 on the second.
    /// </summary>
    public void ProcessTime(float ftime) {
        if (!bIncNow) {
            return;
        }

        while ((ftime > 0f) && (sPTAddList.Count > 0)) {
            if (ftime <= sPTAddList [0].fTime) {
                sPTAddList [0].fTime -= ftime;
                ftime = 0f;
            } else {
                ftime -= sPTAddList [0].fTime;
                sPTAddList.RemoveAt (0);
                CalcTotalPercent ();
            }
        }

        if (sPTAddList.Count < 1) {
            bIncNow = false;

            if (cmpCharacterFSM != null) {
                cmpCharacterFSM.SetBooster ();
            }
        }
    }

    /// <summary>
    /// Same consumption as ProcessTime but in whole units, truncating each removed entry's
    /// remaining time to int.
    /// </summary>
    public void DecreaseTime(int itime) {
        if (!bIncNow) {
            return;
        }

        while ((itime > 0) && (sPTAddList.Count > 0)) {
            if (itime <= sPTAddList [0].fTime) {
                sPTAddList [0].fTime -= itime;
                itime = 0;
            } else {
                itime -= (int)sPTAddList [0].fTime;
                sPTAddList.RemoveAt (0);
                CalcTotalPercent ();
            }
        }

        if (sPTAddList.Count < 1) {
            bIncNow = false;

            if (cmpCharacterFSM != null) {
                cmpCharacterFSM.SetBooster ();
            }
        }
    }

    public void CalcTotalPercent() {
        float fpercent = 0f;

        // Entries behind the head have no effect until it expires; an empty queue gives 0.00001.
        if (sPTAddList.Count > 0) {
            fpercent += sPTAddList [0].fPercent;
        }

        fpercent += 0.00001f;

        fTotalPercent = fpercent;
        CRewardMgr.Instance.CalcGTap ();
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }

    public bool GetIncNow() {
        return bIncNow;
    }

    public class sPercentTime {
        public float fPercent;
        public float fTime;
    }
}
