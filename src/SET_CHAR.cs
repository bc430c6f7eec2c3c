/// <summary>
/// CustomizeData.ModuleC value (and complete-costume ID) meaning the player's own combination of
/// modules rather than a complete costume.
/// </summary>
public static class SET_CHAR
{
	public const int CUSTOMIZE = 1;
}
