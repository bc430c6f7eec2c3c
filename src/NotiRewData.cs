/*
 * SimpleSQL row keyed by ID with an ICount integer starting at 0.
 */
using SimpleSQL;

public class NotiRewData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int ICount{ get; set; }
}
