/*
 * SimpleSQL row keyed by ID; TYPE and SELECTED default to 0, and neither is NotNull.
 */
using SimpleSQL;

public class KitchenSelectData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[Default(0)]
	public int TYPE{ get; set; }
	
	[Default(0)]
	public int SELECTED{ get; set; }
}
