/*
 * SimpleSQL row keyed by ID; MGroup and MNum must be supplied because they have no default.
 */
using SimpleSQL;

public class CustomPData
{
	[PrimaryKey]
	public int ID{ get; set; }
	
	[NotNull]
	public int MGroup{ get; set; }
	
	[NotNull]
	public int MNum{ get; set; }

	[NotNull]
	[Default(0)]
	public int IHave{ get; set; }
}
