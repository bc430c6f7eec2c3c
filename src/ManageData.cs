/*
 * SimpleSQL row keyed by ID; the bonus and price columns are text defaulting to "100", while Level
 * is an integer defaulting to 0.
 */
using SimpleSQL;

public class ManageData
{
	[PrimaryKey]
	public int ID{ get; set; }
	
	[NotNull]
	[Default("100")]
	public string BaseBonus{ get; set; }

	[NotNull]
	[Default("100")]
	public string CurBonus{ get; set; }

	[NotNull]
	[Default("100")]
	public string BasePrice{ get; set; }
	
	[NotNull]
	[Default("100")]
	public string CurPrice{ get; set; }

	[NotNull]
	[Default(0)]
	public int Level{ get; set; }
}
