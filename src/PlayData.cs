/*
 * Each property is one column of the play-state table as SimpleSQL maps it: ID is the primary key
 * and every other column is NotNull. Every column except the two connect times has a Default,
 * which is used when a row is inserted without that value.
 */
using System;
using SimpleSQL;

/// <summary>
/// The single play-state row (ID 1). Big numbers and counters are stored as decimal text and
/// parsed into BigInteger or UInt64 on load; defaults follow ConnectDBMgr.NewPlayData.
/// </summary>
public class PlayData
{
	[PrimaryKey]
	public int ID{ get; set; }

	/// <summary>
	/// Has no Default, so it must be given a value before the row is inserted.
	/// </summary>
	[NotNull]
	public DateTime LatestConnect{ get; set; }

	[NotNull]
	public DateTime LatestConnectN{ get; set; }

	[NotNull]
	[Default(1)]
	public int CharLevel{ get; set; }

	[NotNull]
	[Default(1)]
	public int CharLevelMax{ get; set; }

	[NotNull]
	[Default(1)]
	public int CookLevel{ get; set; }

	[NotNull]
	[Default(1)]
	public int CookLevelMax{ get; set; }

	[NotNull]
	[Default("1000")]
	public string CookLeftHP{ get; set; }

	/// <summary>
	/// Default(0) stores the flag as false.
	/// </summary>
	[NotNull]
	[Default(0)]
	public bool BonusCook{ get; set; }

	[NotNull]
	[Default(1)]
	public int FoodID{ get; set; }

	/// <summary>
	/// Bef and Cur columns come in pairs with the same default, so both start equal in a new row.
	/// </summary>
	[NotNull]
	[Default("100")]
	public string BefCAbil{ get; set; }

	[NotNull]
	[Default("100")]
	public string CurCAbil{ get; set; }

	[NotNull]
	[Default("1500")]
	public string BefCPrice{ get; set; }

	[NotNull]
	[Default("1500")]
	public string CurCPrice{ get; set; }

	[NotNull]
	[Default("1000")]
	public string BefCookHP{ get; set; }

	[NotNull]
	[Default("1000")]
	public string CurCookHP{ get; set; }

	[NotNull]
	[Default("1500")]
	public string BefCookRew{ get; set; }

	[NotNull]
	[Default("1500")]
	public string CurCookRew{ get; set; }

	[NotNull]
	[Default("0")]
	public string GameMoney{ get; set; }

	[NotNull]
	[Default("0")]
	public string UseMoney{ get; set; }

	[NotNull]
	[Default("0")]
	public string GameDiamond{ get; set; }

	[NotNull]
	[Default("0")]
	public string UseDiamond{ get; set; }

	[NotNull]
	[Default("0")]
	public string GamePrestige{ get; set; }

	[NotNull]
	[Default("0")]
	public string UsePrestige{ get; set; }

	/// <summary>
	/// Unlike most counters this one is an int column, while MissionCountMax beside it is stored as
	/// text.
	/// </summary>
	[NotNull]
	[Default(0)]
	public int MissionCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string MissionCountMax{ get; set; }

	[NotNull]
	[Default("0")]
	public string PlayTime{ get; set; }

	[NotNull]
	[Default("0")]
	public string TapCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string CookingCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string NewResCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string BonusCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string DrinkCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string AdsCount{ get; set; }

	[NotNull]
	[Default("0")]
	public string CurManage{ get; set; }

	[NotNull]
	[Default("0")]
	public string ConnectCount{ get; set; }

	/// <summary>
	/// AttendGrade and AttendGet start at 1, while the two attendance counts start at 0.
	/// </summary>
	[NotNull]
	[Default(1)]
	public int AttendGrade{ get; set; }

	[NotNull]
	[Default(0)]
	public int AttendCount{ get; set; }

	[NotNull]
	[Default(0)]
	public int AttendContCount{ get; set; }

	[NotNull]
	[Default(1)]
	public int AttendGet{ get; set; }
}
