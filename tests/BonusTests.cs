/*
 * Checks that PGetMgr adds the prestige, kitchen and card percents into one multiplier, and that a
 * prestige reset removes only the prestige share.
 */
using ScottGarland;
using Xunit;

public class BonusTests
{
	[Fact]
	public void PrestigeGainAddsEverySourceWithoutLosingAUnit()
	{
		var mgr = new PGetMgr();
		mgr.AlterAddPrestige(0.1f);
		mgr.InsertKitchenAdd(0.2f);
		mgr.InsertCardAdd(0.3f);
		// 1 + 0.1 + 0.2 + 0.3 gives 1.6, so 1000 becomes exactly 1600.
		Assert.Equal(new BigInteger(1600), BigInteger.MultiplyFloat(new BigInteger(1000), mgr.GetTotalPercent()));

		mgr.ResetPrestige();
		Assert.Equal(new BigInteger(1500), BigInteger.MultiplyFloat(new BigInteger(1000), mgr.GetTotalPercent()));
	}
}
