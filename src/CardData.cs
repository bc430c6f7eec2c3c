/*
 * SimpleSQL row keyed by ID with a non-null IHave count that defaults to 0.
 */
using SimpleSQL;

public class CardData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int IHave{ get; set; }
}
