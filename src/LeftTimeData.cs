/*
 * SimpleSQL row holding a remaining-time counter; ShopReadMgr lowers LeftTime, clamps it at 0 and
 * saves it back.
 */
using SimpleSQL;

public class LeftTimeData
{
	[PrimaryKey]
	public int ID{ get; set; }

	[NotNull]
	[Default(0)]
	public int TYPE{ get; set; }

	[NotNull]
	[Default(0)]
	public int NUM{ get; set; }

	[NotNull]
	[Default(0)]
	public int LeftTime{ get; set; }
}
