using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 게임 내 상점관련 기능을 관리하는 클래스
// 유료화 요소인 상점 아이템 시간 갱신을 종료 시점에 갱신
// 오프라인에서도 갱신할 수 있도록 한다.
public class ShopReadMgr : MonoBehaviour
{
	public List<LeftTimeData> leftTimeList;					// list for left time datas
	protected int iTime;									// time elapsed

	[Header("Manager Component")]
	public ConnectDBMgr cmpConnectDBMgr;					// connect db manager

	void Awake()
	{
		leftTimeList = cmpConnectDBMgr.GetLeftTimeData(3);
	}

	void Start()
	{
		StartCoroutine(AutoAddTime());
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			ProcessAtQuit();
		}
		else
		{
		}
	}

	void OnDisable()
	{
		ProcessAtQuit();
	}

	/// <summary>
	/// Applies time spent away to every running offer. Totals at or above int.MaxValue are clamped
	/// to int.MaxValue, so the int cast cannot wrap negative.
	/// </summary>
	public void DecreaseTime(long totalsec)
	{
		int iDelta = int.MaxValue;

		if(totalsec < int.MaxValue)
		{
			iDelta = (int)totalsec;
		}

		for(int i = 0; i < leftTimeList.Count; i++)
		{
			// Offers already at 0 are skipped, and results are floored at 0 so they never go
			// negative.
			if(leftTimeList[i].LeftTime > 0)
			{
				leftTimeList[i].LeftTime -= iDelta;

				if(leftTimeList[i].LeftTime < 0)
				{
					leftTimeList[i].LeftTime = 0;
				}
			}
		}
	}

	/// <summary>
	/// Runs on pause and on disable. It subtracts the seconds counted since the last save, writes
	/// the list to the DB, then resets the counter so the same seconds are not subtracted twice.
	/// </summary>
	public void ProcessAtQuit()
	{
		for(int i = 0; i < leftTimeList.Count; i++)
		{
			if(leftTimeList[i].LeftTime > 0)
			{
				leftTimeList[i].LeftTime -= iTime;

				if(leftTimeList[i].LeftTime < 0)
				{
					leftTimeList[i].LeftTime = 0;
				}
			}
		}

		cmpConnectDBMgr.UpdateLeftTimeData(leftTimeList);

		// reset
		iTime = 0;
	}

	/// <summary>
	/// Counts whole seconds while the object is active. WaitForSeconds uses scaled time, so a
	/// timeScale of 0 stops the count.
	/// </summary>
	protected IEnumerator AutoAddTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			iTime++;
		}
	}
}
