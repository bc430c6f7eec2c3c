/// <summary>
/// Costume module types: each indexes the per-type arrays of CustomMgr, and type + 1 is the
/// module group (MGroup) of the data. COMP is the complete-costume list.
/// </summary>
public static class CT
{
	public const int HAIR = 0;
	public const int EYES = 1;
	public const int MOUTH = 2;
	public const int BODY = 3;
	public const int ACC = 4;
	public const int TOOLS = 5;
	public const int COMP = 6;
}
