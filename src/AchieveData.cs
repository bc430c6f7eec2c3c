/*
 * SimpleSQL row keyed by ID; Level and IHave both default to 1.
 */
using SimpleSQL;

public class AchieveData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(1)]
	public int Level{ get; set; }

	[Default(1)]
	public int IHave{ get; set; }
}
