/*
 * Raises a one-shot cook bonus after a timed wait. A coroutine counts down the wait, and
 * GetIsBonus consumes the bonus.
 */
using UnityEngine;
using System.Collections;

public class BonusCookMgr : MonoBehaviour 
{
    /// <summary>
    /// Random.Range with ints excludes the maximum, so the wait is always exactly 1200 seconds, i.e.
    /// twenty minutes.
    /// </summary>
    public const int TIME_MIN = 1200;
    public const int TIME_MAX = 1201;

    protected int iLeftTime;
    protected bool bBonus;
    protected bool bCurBonus;

    void Awake()
    {
        iLeftTime = Random.Range(TIME_MIN, TIME_MAX);
        bBonus = false;
        bCurBonus = TCDataMgr.playData.BonusCook;
    }

    void Start()
    {
        StartCoroutine(AutoProcessTime());
    }

    protected IEnumerator AutoProcessTime()
    {
        while (true)
        {
            // bCurBonus changes only when GetIsBonus reloads it from play data, so this loop polls
            // every 10 seconds and restarts the countdown once it turns false.
            if (bCurBonus)
            {
                // 중복 대기
                while (true)
                {
                    yield return new WaitForSeconds(10);
                    if (!bCurBonus) break;
                }
            }
            else
            {
                yield return new WaitForSeconds(iLeftTime);
                bBonus = true;
                bCurBonus = true;
            }
        }
    }

    /// <summary>
    /// Returns true once per raised bonus and draws a new wait. Otherwise it reloads bCurBonus,
    /// which lets the polling loop end.
    /// </summary>
    public bool GetIsBonus()
    {
        if (bBonus)
        {
            iLeftTime = Random.Range(TIME_MIN, TIME_MAX);
            bBonus = false;
            return true;
        }

        bCurBonus = TCDataMgr.playData.BonusCook;

        return false;
    }
}
