using SimpleSQL;

/// <summary>
/// Save-table row for a skill; the price is stored as text because it is a BigInteger.
/// </summary>
public class SkillData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default("0")]
	public string CurPrice{ get; set; }

	[NotNull]
	[Default(1)]
	public int Level{ get; set; }

	[NotNull]
	[Default(0)]
	public int UseCount{ get; set; }
}
