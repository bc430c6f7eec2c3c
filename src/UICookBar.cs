/*
 * Sets the cook HP label to strhp and the progress bar fill to fvalue.
 */
using UnityEngine;

public class UICookBar : MonoBehaviour
{
    #region Public Declare
    public UILabel lblCookHP;
    public UIProgressBar prgCookHP;
    #endregion

    public void SetCookHP(string strhp, float fvalue)
    {
        lblCookHP.text = strhp;
        prgCookHP.value = fvalue;
    }
}
