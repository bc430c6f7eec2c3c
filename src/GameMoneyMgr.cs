using UnityEngine;
using ScottGarland;

/// <summary>
/// Adds and spends the play data's money, diamonds and prestige. Spending also counts into the
/// matching Use… total. Callers refresh the screen (UIGame.SetGame…) and save.
/// </summary>
public class GameMoneyMgr : Singleton<GameMoneyMgr> {

    public void AddMoney(BigInteger bimoney) {
        TCDataMgr.playData.GameMoney += bimoney;
    }

    public void SubMoney(BigInteger bimoney) {
        TCDataMgr.playData.GameMoney -= bimoney;
        TCDataMgr.playData.UseMoney += bimoney;
    }

    /// <summary>
    /// Money paid by the staff (managers); it is also counted in CurManage.
    /// </summary>
    public void AddTimeBonus(BigInteger bimoney) {
        TCDataMgr.playData.GameMoney += bimoney;
        TCDataMgr.playData.CurManage += bimoney;
    }

    public void AddDiamond(ulong uldia) {
        TCDataMgr.playData.GameDiamond += uldia;
    }

    public void SubDiamond(ulong uldia) {
        TCDataMgr.playData.GameDiamond -= uldia;
        TCDataMgr.playData.UseDiamond += uldia;
    }

    public void AddPrestige(BigInteger biprestige) {
        TCDataMgr.playData.GamePrestige += biprestige;
    }

    public void SubPrestige(BigInteger biprestige) {
        TCDataMgr.playData.GamePrestige -= biprestige;
        TCDataMgr.playData.UsePrestige += biprestige;
    }
}
