/*
 * SimpleSQL row keyed by ID; no column is NotNull, and the defaults are 0, 0 and 1.
 */
using SimpleSQL;

public class KitchenData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[Default(0)]
	public int TYPE{ get; set; }
	
	[Default(0)]
	public int NUM{ get; set; }
	
	[Default(1)]
	public int IHave{ get; set; }
}
