using SimpleSQL;

/// <summary>
/// Save-table row for a prestige item; prices are stored as text because they are BigIntegers.
/// </summary>
public class PrestigeData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default("0")]
	public string BasePrice{ get; set; }

	[NotNull]
	[Default("0")]
	public string CurPrice{ get; set; }

	[NotNull]
	[Default(0)]
	public int Level{ get; set; }
}
