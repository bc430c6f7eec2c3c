using UnityEngine;

/// <summary>
/// Button sound. NGUI sends OnClick to every component of the pressed object, even a disabled one,
/// so the sound plays only while this component is enabled.
/// </summary>
public class PlayAudioSource : MonoBehaviour
{
    #region Public Declare
    public AudioSource audioSource;
    #endregion

    #region Event Function
    void OnClick()
    {
        if(enabled)
        {
            audioSource.Play();
        }
    }
    #endregion
}
