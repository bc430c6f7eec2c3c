/*
 * Tells cmpShopMgr to select tab inum when its toggle turns on; turning off is ignored.
 */
using UnityEngine;

public class ShopTabItem : MonoBehaviour
{
    #region Public Declare
    public int inum;
    public ShopMgr cmpShopMgr;
    #endregion

    #region Event Function
    public void ChangeToggleItem(bool bItem)
    {
        if(bItem)
        {
            cmpShopMgr.BtnSelectTabItem(inum);
        }
    }
    #endregion
}
