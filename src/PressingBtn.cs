/*
 * Gives a pressable object shrink feedback. While it is held, it is scaled to 95% and Update adds
 * each frame's time to fPressTime. On release, the scale and timer reset and eventPressed fires.
 */
using UnityEngine;

public class PressingBtn : MonoBehaviour
{
    #region Protected Declare
    protected static readonly Vector3 V3_Pressed = new Vector3(0.95f, 0.95f, 1f);
    protected bool bPress = false;
    /// <summary>
    /// Seconds the current press has lasted, counted from the pressed message and zeroed on
    /// release.
    /// </summary>
    protected float fPressTime = 0f;
    protected Transform trfSelf;
    #endregion
    #region Public Declare
    public UnityEngine.Events.UnityEvent eventPressed;
    #endregion
    #region System Function
    void Start()
    {
        trfSelf = GetComponent<Transform>();
    }
    
    void Update()
    {
        if(!bPress)
        {
            return;
        }
        
        Press();
    }
    #endregion
    #region Protected Function
    protected void Press()
    {
        fPressTime += Time.deltaTime;
    }
    #endregion
    #region Event Function
    /// <summary>
    /// NGUI press message; the pressed branch returns early, so only a release resets state and
    /// raises the event.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            bPress = true;
            trfSelf.localScale = V3_Pressed;
            return;
        }
        
        fPressTime = 0f;
        bPress = false;
        trfSelf.localScale = Vector3.one;
        eventPressed.Invoke();
    }
    #endregion
}
