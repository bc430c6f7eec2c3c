/*
 * Keeps one time factor per manage item: 1 minus the sum of prestige, global card and item card
 * reductions, clamped at zero. Global changes rebuild every item and call ManageMgr.ReInitTime().
 * Item card changes rebuild one item and call ReInitTime(itemindex).
 */
using System.Collections.Generic;
using UnityEngine;

public class MTimeMgr : Singleton<MTimeMgr> {
    protected float fAddPrestige;
    protected List<float> fAddCardList;
    protected List<float>[] arFAddCardList;

    /// <summary>
    /// Starts at 1.00001, but once calculated it holds values without that offset.
    /// </summary>
    protected float[] arFTotalPercent;
    public ManageMgr cmpManageMgr;

    public MTimeMgr() {
        fAddCardList = new List<float> ();
        arFTotalPercent = new float[TCDataMgr.Instance.iCntManage];
        arFAddCardList = new List<float>[TCDataMgr.Instance.iCntManage];
        for(int i = 0; i < arFTotalPercent.Length; ++i) {
            arFTotalPercent [i] = 1f + 0.00001f;
            arFAddCardList [i] = new List<float> ();
        }
    }

    public void ResetAll(bool bdestroy=true) {
        fAddPrestige = 0f;
        fAddCardList.Clear ();
        for(int i = 0; i < TCDataMgr.Instance.iCntManage; ++i) {
            arFTotalPercent [i] = 1f + 0.00001f;
            arFAddCardList [i].Clear ();
        }
        CalcTotalPercent ();

        if (bdestroy) {
            return;
        }

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitTime ();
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

    /// <summary>
    /// itemindex must be below iCntManage.
    /// </summary>
    public void InsertCardItemAdd(float fpercent, int itemindex) {
        arFAddCardList [itemindex].Add (fpercent);
        CalcTotalItemPercent (itemindex);
    }

    public void CalcTotalPercent() {
        float fpercent = 0f;

        fpercent += fAddPrestige;
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }
        for (int i = 0; i < arFTotalPercent.Length; ++i) {
            float fpercentitem = fpercent;
            for (int j = 0; j < arFAddCardList [i].Count; ++j) {
                fpercentitem += arFAddCardList [i] [j];
            }
            // No 0.00001 is added here, so a full reduction stores exactly 0. For example,
            // prestige 0.3 and card 0.2 give 0.5, and any sum of 1 or more gives 0.
            fpercentitem = 1f - fpercentitem;
            if (fpercentitem < 0f) {
                fpercentitem = 0f;
            }

            arFTotalPercent [i] = fpercentitem;
        }

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitTime ();
        }
    }

    /// <summary>
    /// Must match the per-item step in CalcTotalPercent; only this item's slot and notification
    /// change.
    /// </summary>
    public void CalcTotalItemPercent(int itemindex) {
        float fpercent = 0f;

        fpercent += fAddPrestige;
        for (int i = 0; i < fAddCardList.Count; ++i) {
            fpercent += fAddCardList [i];
        }
        for (int i = 0; i < arFAddCardList [itemindex].Count; ++i) {
            fpercent += arFAddCardList [itemindex] [i];
        }
        fpercent = 1f - fpercent;
        if (fpercent < 0f) {
            fpercent = 0f;
        }
        arFTotalPercent [itemindex] = fpercent;

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitTime (itemindex);
        }
    }

    public float GetTotalPercent(int index) {
        return arFTotalPercent [index];
    }
}
