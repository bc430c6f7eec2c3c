/*
 * SimpleSQL row of appearance and room choices keyed by ID, where every column is a non-null
 * integer.
 */
using SimpleSQL;

public class CustomizeData
{
	[PrimaryKey]
	public int ID{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int ModuleC{ get; set; }
	
	/// <summary>
	/// Eyes through Tools default to 1, while ModuleC, SkinColor, the pets and the colours default
	/// to 0.
	/// </summary>
	[NotNull]
	[Default(1)]
	public int Eyes{ get; set; }
	
	[NotNull]
	[Default(1)]
	public int Hair{ get; set; }
	
	[NotNull]
	[Default(1)]
	public int Mouth{ get; set; }
	
	[NotNull]
	[Default(1)]
	public int Acc{ get; set; }
	
	[NotNull]
	[Default(1)]
	public int Body{ get; set; }
	
	[NotNull]
	[Default(1)]
	public int Tools{ get; set; }

	[NotNull]
	[Default(0)]
	public int SkinColor{ get; set; }

	[NotNull]
	[Default(0)]
	public int Pet1{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int Pet2{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int WallColor{ get; set; }
	
	[NotNull]
	[Default(0)]
	public int FloorColor{ get; set; }
	
	/// <summary>
	/// CitySelected is the only column that defaults to -1.
	/// </summary>
	[NotNull]
	[Default(-1)]
	public int CitySelected{ get; set; }
}
