using UnityEngine;
using ScottGarland;

/// <summary>
/// Touches on the cooking area. Each touch, from the screen or automatic, hits the dish with the
/// chef's strength (CAbilMgr: the unit-10 strength on every tenth touch, the critical one when
/// CCRateMgr's roll hits), plays the chef's touch animation and sound, counts TapCount and pays the
/// gold per tap. Screen touches also move the tutorial's tap steps; none reach the dish while a full
/// panel covers it.
/// </summary>
public class GetTouch : MonoBehaviour
{
	/// <summary>
	/// Touches of this run, screen and auto; every tenth uses the unit-10 strength.
	/// </summary>
	protected int iTouchCount;

	[Header("Manager Component")]
	public CookMgr cmpCookMgr;
	public CharacterFSM cmpCharacterFSM;
	public TutoMgr cmpTutoMgr;
	public UIGame cmpUIGame;
	public ATapMgr cmpATapMgr;

	void Update()
	{
		if (cmpUIGame.GetIsPanelFull())
			return;

		for (int i = 0; i < Input.touchCount; ++i)
		{
			if (Input.GetTouch(i).phase != TouchPhase.Began)
				continue;

			ProcessTouch();

			// Only the tutorial's current step takes the tap. Going from the highest tap step down,
			// a step finished by this tap does not count it again in the step it moves to.
			for (int istep = TutoMgr.TUTO_Manage; istep >= TutoMgr.TUTO_Start; --istep)
				cmpTutoMgr.SetTutoSubStep(istep, true);
		}
	}

	/// <summary>
	/// ATapMgr's auto tap sends the whole taps of its step at once.
	/// </summary>
	public void StartTouchEventCount(int icount)
	{
		for (int i = 0; i < icount; ++i)
			ProcessTouch();
	}

	/// <summary>
	/// The auto-tap check ConnectDBMgr runs every second: the running auto taps (ATapMgr) lose
	/// that many seconds.
	/// </summary>
	public void ProcessAutoTap(int isec)
	{
		cmpATapMgr.ProcessTime(isec);
	}

	protected void ProcessTouch()
	{
		++iTouchCount;
		++TCDataMgr.playData.TapCount;
		Singleton<TCDataMgr>.Instance.CheckCard(1);

		BigInteger biabil;
		if (Singleton<CCRateMgr>.Instance.GetIsCritical())
		{
			biabil = Singleton<CAbilMgr>.Instance.GetAbilUnit10Crt(iTouchCount);
			cmpCharacterFSM.ShowEfcCritical();
		}
		else
		{
			biabil = Singleton<CAbilMgr>.Instance.GetAbilUnit10(iTouchCount);
		}

		cmpCharacterFSM.AccelAnimation();
		cmpCookMgr.ProcessCook(biabil);

		// Near zero until a gold-per-tap boost runs (GTapMgr).
		Singleton<GameMoneyMgr>.Instance.AddMoney(Singleton<CRewardMgr>.Instance.GetGTap());
		cmpUIGame.SetGameMoney();
	}
}
