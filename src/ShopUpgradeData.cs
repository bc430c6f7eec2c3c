using SimpleSQL;

/// <summary>
/// Save-table row for a shop upgrade's level.
/// </summary>
public class ShopUpgradeData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int Level{ get; set; }
}
