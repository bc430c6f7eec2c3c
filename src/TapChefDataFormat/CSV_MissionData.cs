namespace TapChefDataFormat
{
	// -------------------------------------------------------------------------
	// mission data
	// -------------------------------------------------------------------------
	public class sMissionData
	{
		public int ID;
		public string Desc;

		/// <summary>
		/// Draw weight within its MssType; TCDataMgr sums the weights of each type into iMssRateList.
		/// </summary>
		public int MssRate;
		public int MssType;
		public int SubType;
		public int MssCond;

		public float MssReward;
		public int RewType;
	}

	/// <summary>
	/// The IHave value of an owned row in the save tables.
	/// </summary>
	public enum eItemExits
	{
		HAVE = 2,
	}
}
