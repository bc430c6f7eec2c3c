/*
 * SimpleSQL row keyed by ID holding a DBVer integer that defaults to 0.
 */
using SimpleSQL;

public class DatabaseInfo
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int DBVer{ get; set; }
}
