/*
 * SimpleSQL row keyed by date, so each AttendDate value holds one row of three flags that default
 * to false.
 */
using SimpleSQL;
using System;

public class AttendData
{
	[PrimaryKey]
	public DateTime AttendDate{ get; set; }
	
	[NotNull]
	[Default(0)]
	public bool GetResDia{ get; set; }

	[NotNull]
	[Default(0)]
	public bool GetShort{ get; set; }
	
	[NotNull]
	[Default(0)]
	public bool GetLong{ get; set; }
}
