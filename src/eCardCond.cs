/// <summary>
/// Index of the card granted for attendance (its condition is the connect count).
/// </summary>
public static class eCardCond
{
	public const int ATTENTION = 0;
}
