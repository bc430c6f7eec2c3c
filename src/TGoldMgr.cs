using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Total gold factor applied on top of every money reward (cooking, gold taps, skills, shop gold
/// items, missions, staff bonuses): 1 plus the chef passive's add.
/// </summary>
public class TGoldMgr : Singleton<TGoldMgr> {
    protected float fAddChar;

    protected float fTotalPercent = 1f + 0.00001f;

    public CookMgr cmpCookMgr;
    public SkillMgr cmpSkillMgr;
    public ShopMgr cmpShopMgr;
    public MissionMgr cmpMissionMgr;
    public ManageMgr cmpManageMgr;

    public void AlterAddChar(float fpercent) {
        fAddChar = fpercent;
        CalcTotalPercent ();
    }

    /// <summary>
    /// Every screen that shows a gold amount is refreshed, since they all multiply by this factor.
    /// </summary>
    public void CalcTotalPercent() {
        fTotalPercent = 1f + fAddChar + 0.00001f;

        if (cmpCookMgr != null) {
            cmpCookMgr.ReInitCookReward ();
        }
        if (cmpSkillMgr != null) {
            cmpSkillMgr.ReInitItems ();
        }
        if (cmpShopMgr != null) {
            cmpShopMgr.ReInitGoldItem ();
        }
        if (cmpMissionMgr != null) {
            cmpMissionMgr.SetReward ();
        }
        if (cmpManageMgr != null) {
            cmpManageMgr.ReInitBonus ();
        }
    }

    public float GetTotalPercent() {
        return fTotalPercent;
    }
}
