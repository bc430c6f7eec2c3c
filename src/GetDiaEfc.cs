using UnityEngine;

/// <summary>
/// Diamonds flying from a base position to the diamond counter (the tween's "to", set on the
/// object). Callers pass the returned flight time to UIGame.SetIncDiamond, so the counter rises when
/// they arrive.
/// </summary>
public class GetDiaEfc : MonoBehaviour
{
    #region Public Declare
    public TweenPosition twpDia;
    #endregion

    private void Awake()
    {
        twpDia.gameObject.SetActive(false);
    }

    /// <summary>
    /// Later flights start here, e.g. from the collected day of the attendance calendar.
    /// </summary>
    public void SetBasePosition(Vector3 v3pos)
    {
        twpDia.from = v3pos;
    }

    /// <summary>
    /// Returns the flight time in seconds; the diamonds hide themselves when it is over.
    /// </summary>
    public float PlayDiaEffect()
    {
        twpDia.transform.localPosition = twpDia.from;
        twpDia.gameObject.SetActive(true);
        twpDia.ResetToBeginning();
        twpDia.PlayForward();
        CancelInvoke("DisableSelf");
        Invoke("DisableSelf", twpDia.duration);
        return twpDia.duration;
    }

    public void DisableSelf()
    {
        twpDia.gameObject.SetActive(false);
    }
}
