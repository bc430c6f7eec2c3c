using SimpleSQL;

/// <summary>
/// Save-table row for a shop item: how many times it was bought.
/// </summary>
public class ShopData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int BuyCount{ get; set; }
}
