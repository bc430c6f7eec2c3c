/*
 * SimpleSQL row keyed by ID whose only other column, IHave, starts at 0.
 */
using SimpleSQL;

public class CustomCData
{
	[PrimaryKey]
	public int ID{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int IHave{ get; set; }
}
