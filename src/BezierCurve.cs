using UnityEngine;

/// <summary>
/// Cubic Bezier course in world space, from trfStart to trfEnd, bent by the two control points.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    #region Public Declare
    public Transform trfStart;
    public Transform trfControl1;
    public Transform trfControl2;
    public Transform trfEnd;
    #endregion

    /// <summary>
    /// t 0 gives trfStart and t 1 gives trfEnd; values between follow the curve.
    /// </summary>
    public Vector3 GetPointAt(float t)
    {
        float u = 1f - t;
        return (u * u * u) * trfStart.position + (3f * u * u * t) * trfControl1.position
            + (3f * u * t * t) * trfControl2.position + (t * t * t) * trfEnd.position;
    }
}
