using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Running time of the boosts. The shop boosts (x3 strength, x3 cook reward, x3 staff income) are
/// boostLeftTimeList (LeftTimeData TYPE 4, NUM 0-2): saved, so they go on after a restart, and
/// their manager's boost stays on while time is left. Skill and drink boosts are counted by kind
/// (DrinkMgr.I_CABIL … I_GOLD) while their effect runs; the effects' own queues (CAbilMgr, GTapMgr,
/// CCRateMgr) are advanced here every frame, ATapMgr's by GetTouch.ProcessAutoTap.
/// </summary>
public class UseTimeMgr : MonoBehaviour
{
	public const int BOOST_CABIL = 0;
	public const int BOOST_CREWARD = 1;
	public const int BOOST_MMONEY = 2;

	/// <summary>
	/// Boost kind of each skill: 0 is a single cooking hit, 1 strength, 2 auto tap, 3 gold per tap.
	/// </summary>
	protected readonly int[] arISkillKind = new int[] {
		-1, DrinkMgr.I_CABIL, DrinkMgr.I_AUTOTAP, DrinkMgr.I_GOLD
	};

	public List<LeftTimeData> boostLeftTimeList;

	/// <summary>
	/// Seconds left of the skill and drink boosts, by kind.
	/// </summary>
	protected int[] arIUseTime = new int[DrinkMgr.I_MAX];

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;
	public SkillMgr cmpSkillMgr;

	void Awake()
	{
		boostLeftTimeList = cmpConnectDBMgr.GetLeftTimeData(4);
	}

	// The saved shop boosts start again for the time they have left.
	void Start()
	{
		for(int i = 0; i < boostLeftTimeList.Count; i++)
		{
			if(boostLeftTimeList[i].LeftTime > 0)
			{
				SetBoost(i, true);
			}
		}

		StartCoroutine(CountUseTime());
	}

	void Update()
	{
		Singleton<CAbilMgr>.Instance.ProcessTime(Time.deltaTime);
		Singleton<GTapMgr>.Instance.ProcessTime(Time.deltaTime);
		Singleton<CCRateMgr>.Instance.ProcessTime(Time.deltaTime);
	}

	/// <summary>
	/// Takes time off every running boost; a shop boost that runs out is switched off, and a skill
	/// whose boost kind runs out can be used again (SkillMgr checks its cooldown).
	/// </summary>
	public void DecreaseTime(int totalsec)
	{
		for(int i = 0; i < boostLeftTimeList.Count; i++)
		{
			if(boostLeftTimeList[i].LeftTime > 0)
			{
				boostLeftTimeList[i].LeftTime = Mathf.Max(0, boostLeftTimeList[i].LeftTime - totalsec);
				if(boostLeftTimeList[i].LeftTime < 1)
				{
					SetBoost(i, false);
				}
			}
		}

		for(int i = 0; i < arIUseTime.Length; i++)
		{
			if(arIUseTime[i] > 0)
			{
				arIUseTime[i] = Mathf.Max(0, arIUseTime[i] - totalsec);
				int iskill = System.Array.IndexOf(arISkillKind, i);
				if(arIUseTime[i] < 1 && iskill > 0)
				{
					cmpSkillMgr.SetUsableSkill(iskill);
				}
			}
		}
	}

	/// <summary>
	/// True while a boost of that skill's kind runs, from the skill or a drink.
	/// </summary>
	public bool GetSkillUsing(int index)
	{
		return arISkillKind[index] >= 0 && arIUseTime[arISkillKind[index]] > 0;
	}

	/// <summary>
	/// Boosts of one kind queue in their manager, so their times add up.
	/// </summary>
	public void SetSkillTime(int index, int itime)
	{
		if(arISkillKind[index] >= 0)
		{
			arIUseTime[arISkillKind[index]] += itime;
		}
	}

	public void SetDrinkTime(int itype, int itime)
	{
		arIUseTime[itype] += itime;
	}

	/// <summary>
	/// Adds time to a shop boost (BOOST_…), switches it on and saves it.
	/// </summary>
	public void SetBoostTime(int inum, int itime)
	{
		boostLeftTimeList[inum].LeftTime += itime;
		SetBoost(inum, true);
		cmpConnectDBMgr.UpdateLeftTimeData(boostLeftTimeList[inum]);
	}

	protected void SetBoost(int inum, bool bboost)
	{
		switch(inum)
		{
			case BOOST_CABIL:
				Singleton<CAbilMgr>.Instance.SetBoost(bboost);
				break;
			case BOOST_CREWARD:
				Singleton<CRewardMgr>.Instance.SetBoost(bboost);
				break;
			case BOOST_MMONEY:
				Singleton<MMoneyMgr>.Instance.SetBoost(bboost);
				break;
		}
	}

	protected IEnumerator CountUseTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			DecreaseTime(1);
		}
	}
}
