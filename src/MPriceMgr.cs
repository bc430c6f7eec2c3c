/*
 * Keeps one price factor per manage item: 1 minus the sum of prestige, global card and item card
 * reductions, clamped at zero and raised by 0.00001. A global change rebuilds every item and an
 * item card rebuilds one; either way ManageMgr is told to ReInitPrice.
 */
using System.Collections.Generic;
using UnityEngine;

public class MPriceMgr : Singleton<MPriceMgr> {
    protected float fAddPrestige;
    protected List<float> fAddCardList;
    protected List<float>[] arFAddCardList;

    /// <summary>
    /// Starts at 1.00001, meaning no reduction.
    /// </summary>
    protected float[] arFTotalPercent;
    public ManageMgr cmpManageMgr;

    public MPriceMgr() {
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
            cmpManageMgr.ReInitPrice ();
        }
    }

    public void ResetPrestige() {
        fAddPrestige = 0;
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

    public void InsertCardItemAdd(float fpercent, int itemindex) {
        arFAddCardList [itemindex].Add (fpercent);
        CalcTotalItemPercent (itemindex);
    }

    public void CalcTotalPercent() {
        // Starts from 0 because the entries are reductions, subtracted from 1 below rather than
        // added to a base.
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

            // Example: prestige 0.2, card 0.1 and item card 0.3 sum to 0.6, so the factor is
            // 0.40001; a sum of 1.2 clamps to 0 and stores 0.00001.
            fpercentitem = 1f - fpercentitem;
            if (fpercentitem < 0f) {
                fpercentitem = 0f;
            }

            fpercentitem += 0.00001f;
            arFTotalPercent [i] = fpercentitem;
        }

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitPrice ();
        }
    }

    /// <summary>
    /// Same formula for one item; it still calls ReInitPrice without an index.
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

        fpercent += 0.00001f;
        arFTotalPercent [itemindex] = fpercent;

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitPrice ();
        }
    }

    public float GetTotalPercent(int index) {
        return arFTotalPercent [index];
    }
}
