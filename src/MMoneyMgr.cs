/*
 * Keeps one money multiplier per manage item, with the item count taken from
 * TCDataMgr.Instance.iCntManage. Global sources (prestige, kitchen, custom and card adds, card
 * multipliers, boost) rebuild every item through CalcTotalPercent, which calls
 * ManageMgr.ReInitBonus(). Item-only card entries rebuild just that item through
 * CalcTotalItemPercent, which calls ReInitBonus(itemindex). Readers fetch the cached value with
 * GetTotalPercent.
 */
using System.Collections.Generic;
using UnityEngine;

public class MMoneyMgr : Singleton<MMoneyMgr> {
    protected float fAddPrestige;
    protected List<float> fAddKitchenList;
    protected List<float> fAddCustomList;
    protected List<float> fAddCardList;
    /// <summary>
    /// Multipliers applied to every item after its additive sum.
    /// </summary>
    protected List<float> fMulCardList;
    /// <summary>
    /// Per-item additive and multiplicative card lists, one pair per item index.
    /// </summary>
    protected List<float>[] arFAddCardList;
    protected List<float>[] arFMulCardList;
    protected bool bBoost;

    /// <summary>
    /// Cached per-item result; starts at 1.00001 before any calculation.
    /// </summary>
    protected float[] arFTotalPercent;
    public ManageMgr cmpManageMgr;

    public MMoneyMgr() {
        fAddKitchenList = new List<float> ();
        fAddCustomList = new List<float> ();
        fAddCardList = new List<float> ();
        fMulCardList = new List<float> ();
        // Array lengths are fixed here; an item index at or above iCntManage throws when used.
        arFTotalPercent = new float[TCDataMgr.Instance.iCntManage];
        arFAddCardList = new List<float>[TCDataMgr.Instance.iCntManage];
        arFMulCardList = new List<float>[TCDataMgr.Instance.iCntManage];
        for(int i = 0; i < arFTotalPercent.Length; ++i) {
            arFTotalPercent [i] = 1f + 0.00001f;
            arFAddCardList [i] = new List<float> ();
            arFMulCardList [i] = new List<float> ();
        }
    }

    public void ResetAll(bool bdestroy=true) {
        fAddPrestige = 0f;
        fAddKitchenList.Clear ();
        fAddCustomList.Clear ();
        fAddCardList.Clear ();
        fMulCardList.Clear ();
        for(int i = 0; i < TCDataMgr.Instance.iCntManage; ++i) {
            arFTotalPercent [i] = 1f + 0.00001f;
            arFAddCardList [i].Clear ();
            arFMulCardList [i].Clear ();
        }
        bBoost = false;
        CalcTotalPercent ();

        // The default true skips the extra ReInitBonus call below.
        if (bdestroy) {
            return;
        }

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitBonus ();
        }
    }

    public void ResetPrestige() {
        fAddPrestige = 0f;
        CalcTotalPercent ();
    }

    public void SetBoost(bool boost) {
        bBoost = boost;
        CalcTotalPercent ();
    }

    public bool GetBoost() {
        return bBoost;
    }

    public void AlterAddPrestige(float fpercent) {
        fAddPrestige = fpercent;
        CalcTotalPercent ();
    }

    public void InsertKitchenAdd(float fpercent) {
        fAddKitchenList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCustomAdd(float fpercent) {
        fAddCustomList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCardAdd(float fpercent) {
        fAddCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    public void InsertCardMultiple(float fpercent) {
        fMulCardList.Add (fpercent);
        CalcTotalPercent ();
    }

    /// <summary>
    /// Only this item is rebuilt, so other items keep their values from the last full calculation.
    /// </summary>
    public void InsertCardItemAdd(float fpercent, int itemindex) {
        arFAddCardList [itemindex].Add (fpercent);
        CalcTotalItemPercent (itemindex);
    }

    public void InsertCardItemMul(float fpercent, int itemindex) {
        arFMulCardList [itemindex].Add (fpercent);
        CalcTotalItemPercent (itemindex);
    }

    /// <summary>
    /// The shared additive part is summed once and copied into each item. Per item it then adds the
    /// item cards, multiplies by the item and global multipliers, and triples under boost. Example:
    /// prestige 0.5 and an item add of 0.5 give 2, an item multiplier of 2 gives 4, boost gives 12,
    /// stored as 12.00001.
    /// </summary>
    public void CalcTotalPercent() {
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
        for (int i = 0; i < arFTotalPercent.Length; ++i) {
            float fpercentitem = fpercent;
            for (int j = 0; j < arFAddCardList [i].Count; ++j) {
                fpercentitem += arFAddCardList [i] [j];
            }
            for (int j = 0; j < arFMulCardList [i].Count; ++j) {
                fpercentitem *= arFMulCardList [i] [j];
            }
            for (int j = 0; j < fMulCardList.Count; ++j) {
                fpercentitem *= fMulCardList [j];
            }

            if (bBoost) {
                fpercentitem *= 3f;
            }
            fpercentitem += 0.00001f;
            arFTotalPercent [i] = fpercentitem;
        }

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitBonus ();
        }
    }

    /// <summary>
    /// Must give the same result as the item's slot in CalcTotalPercent, so a change to one formula
    /// needs the same change in the other.
    /// </summary>
    public void CalcTotalItemPercent(int itemindex) {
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
        for (int i = 0; i < arFAddCardList [itemindex].Count; ++i) {
            fpercent += arFAddCardList [itemindex] [i];
        }
        for (int i = 0; i < arFMulCardList [itemindex].Count; ++i) {
            fpercent *= arFMulCardList [itemindex] [i];
        }
        for (int i = 0; i < fMulCardList.Count; ++i) {
            fpercent *= fMulCardList [i];
        }

        if (bBoost) {
            fpercent *= 3f;
        }
        fpercent += 0.00001f;
        arFTotalPercent [itemindex] = fpercent;

        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitBonus (itemindex);
        }
    }

    public float GetTotalPercent(int index) {
        return arFTotalPercent [index];
    }
}
