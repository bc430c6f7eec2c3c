/*
 * SimpleSQL row for one mission keyed by ID, with non-null columns: a Desc string that defaults to
 * empty, a float MssReward, and integer type, condition and progress fields.
 */
using SimpleSQL;

public class CurMissionData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default("")]
	public string Desc{ get; set; }

	[NotNull]
	[Default(0)]
	public int MssType{ get; set; }

	[NotNull]
	[Default(0)]
	public int SubType{ get; set; }

	[NotNull]
	[Default(0)]
	public int MssCond{ get; set; }

	[NotNull]
	[Default(0)]
	public float MssReward{ get; set; }

	[NotNull]
	[Default(0)]
	public int RewType{ get; set; }
	
	/// <summary>
	/// BefType1 and BefType2 default to -1, unlike the other integers, which default to 0.
	/// </summary>
	[NotNull]
	[Default(-1)]
	public int BefType1{ get; set; }
	
	[NotNull]
	[Default(-1)]
	public int BefType2{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CurCond{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int GetRew{ get; set; }
}
