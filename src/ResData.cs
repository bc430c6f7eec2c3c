using SimpleSQL;

/// <summary>
/// Save-table row for a restaurant; IHave 2 means owned, as in the other rows.
/// </summary>
public class ResData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int IHave{ get; set; }
}
