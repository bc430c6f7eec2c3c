/*
 * Places a tutorial pointer. SetPoint moves it to a local position, turns it to one of five fixed
 * angles chosen by PointAngle, and shows its group. Awake hides that group at start and
 * DisablePoint hides it again.
 */
using UnityEngine;

public class TutoPoint : MonoBehaviour
{
    #region Public Enum
    public enum PointAngle
    {
        Normal,
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    };
    #endregion

    #region Protected Declare
    /// <summary>
    /// Indexed by the PointAngle value, so the order must match the enum: Normal, BottomLeft,
    /// BottomRight, TopLeft, TopRight.
    /// </summary>
    protected static readonly Quaternion[] arQtRotate = new Quaternion[] {Quaternion.identity, Quaternion.Euler(0f, 0f, 130f), Quaternion.Euler(0f, 0f, 210f), Quaternion.Euler(0f, 0f, 30f), Quaternion.Euler(0f, 0f, -40f)};
    #endregion
    #region Public Declare
    public Transform trfSelf;
    public GameObject goGroup;
    #endregion
	
    private void Awake()
	{
        goGroup.SetActive(false);
	}

    /// <summary>
    /// SetParent without a second argument keeps the world position, so the local position only
    /// becomes meaningful once SetPoint sets it.
    /// </summary>
    public void SetParent(Transform trfparent)
    {
        trfSelf.SetParent(trfparent);
    }

    public void SetPoint(Vector3 v3position, PointAngle angle)
    {
        trfSelf.localPosition = v3position;
        trfSelf.localRotation = arQtRotate[(int)angle];
        goGroup.SetActive(true);
    }

    public void DisablePoint()
    {
        goGroup.SetActive(false);
    }

    public void DestroyPoint()
    {
        Destroy(gameObject);
    }
}
