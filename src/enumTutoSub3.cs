/// <summary>
/// Tutorial steps that KitchenMgr re-evaluates.
/// </summary>
public enum enumTutoSub3
{
	ENABLEKITCHEN = TutoMgr.TUTO_Kitchen,
}
