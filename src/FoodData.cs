/*
 * SimpleSQL row keyed by ID with five per-step counters, CntStep0 to CntStep4, each non-null and
 * starting at 0.
 */
using SimpleSQL;

public class FoodData
{
	[PrimaryKey]
	public int ID{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CntStep0{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CntStep1{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CntStep2{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CntStep3{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int CntStep4{ get; set; }
}
