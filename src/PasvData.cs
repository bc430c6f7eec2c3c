/*
 * SimpleSQL row keyed by ID with a Level integer starting at 0.
 */
using SimpleSQL;

public class PasvData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int Level{ get; set; }
}
