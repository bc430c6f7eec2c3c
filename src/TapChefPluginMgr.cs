/*
 * Bridges Unity to an Android Java class for local notifications, badge clearing,
 * installed-package lookup and image sharing. Start attaches the thread to the Java VM and runs
 * _Init, which caches the Java class and the current Unity activity in two fields and asks the
 * Java side to start its notify service. Every public method checks those cached fields first and
 * does nothing, or returns false or -1, when they are null, so calls made before Start or after a
 * failed _Init have no effect. OnDestroy disposes both cached Java references.
 */
using UnityEngine;
using System;

public class TapChefPluginMgr : MonoBehaviour
{
    /// <summary>
    /// Current Unity activity, fetched in _Init and passed as the context argument to Java calls;
    /// null until Start runs.
    /// </summary>
    private AndroidJavaObject _AndroidpluginObj = null;
    private AndroidJavaClass _AndroidpluginClass = null;

    /// <summary>
    /// Java class whose static methods carry the notification calls; loaded once in _Init.
    /// </summary>
    private const string fullClassName = "com.talbero.tapdish.NotifyActivity";
    /// <summary>
    /// Activity class name forwarded with every SendNotification call.
    /// </summary>
    private const string mainActivityClassName = "com.unity3d.player.UnityPlayerActivity";

    private void Start()
    {
        // The thread must be attached to the Java VM before _Init makes its JNI calls.
        AndroidJNI.AttachCurrentThread();
        _Init();
    }

    private void OnDestroy()
    {
        if (_AndroidpluginClass != null)
        {
            _AndroidpluginClass.Dispose();
        }

        if (_AndroidpluginObj != null)
        {
            _AndroidpluginObj.Dispose();
        }
    }

    /// <summary>
    /// Returns 0 once the activity is found and the service start is requested, and -1 if the
    /// activity is null; Start ignores the result.
    /// </summary>
    private int _Init()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        if (unityPlayerClass != null)
        {
            _AndroidpluginClass = new AndroidJavaClass(fullClassName);
            _AndroidpluginObj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

            // Only the activity reference is kept, so the UnityPlayer class handle is released at
            // once.
            unityPlayerClass.Dispose();

            if (_AndroidpluginObj == null)
                return -1;

            if (_AndroidpluginObj != null && _AndroidpluginClass != null)
                _AndroidpluginClass.CallStatic("StartNotifyService", _AndroidpluginObj);

            return 0;
        }

        return -1; //0 success
    }

    // NOTIFICATION
    public int SendNotification(long ltick, string ticker, string title, string msg, bool sound =true, bool vibrate= true, bool lights= true, string largeIcon= "", string smallIcon="")
    {
        if (_AndroidpluginClass != null)
        {            
            // Booleans cross JNI as 1 or 0 ints; for example sound true, vibrate false, lights
            // true sends 1, 0, 1. Returns the Java method's int result, or -1 when the class is
            // missing.
            return _AndroidpluginClass.CallStatic<int>("SendNotification", ltick, ticker, title, msg, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, largeIcon, smallIcon, mainActivityClassName);
        }

        return -1;
    }
    
    public void CancelNotification(int[] arNotifyId)
    {
        // Null or empty id arrays skip the JNI call.
        if (_AndroidpluginClass != null && arNotifyId != null && arNotifyId.Length > 0)
        {
            _AndroidpluginClass.CallStatic("CancelNotification", arNotifyId);
        }
    }

    public void CancelNotificationAll()
    {
        if (_AndroidpluginObj != null && _AndroidpluginClass != null)
        {            
            _AndroidpluginClass.CallStatic("CancelNotificationAll");
            // Clearing the badge needs the activity, which is why both fields are checked.
            _AndroidpluginClass.CallStatic("ClearBadge", _AndroidpluginObj);
        }
    }

    // Check whether an application with the given bundle ID is installed
    public bool IsAppInstalled(string bundleID)
    {
        if (_AndroidpluginObj == null)
            return false;

        // Installed packages come from the activity's PackageManager, queried with flags 0.
        AndroidJavaObject pm = _AndroidpluginObj.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageObj = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int arrSize = packageObj.Call<int>("size");

        bool bRet = false;

        // Linear scan that disposes each element wrapper right after reading its name and stops at
        // the first name that compares equal to bundleID.
        for (int i= 0; i<arrSize; i++)
        {
            AndroidJavaObject arrObj2 = packageObj.Call<AndroidJavaObject>("get", i);
            string packageName = arrObj2.Get<String>("packageName");
            arrObj2.Dispose();

            if (packageName.CompareTo(bundleID).Equals(0) == true)
            {
                bRet = true;
                break;
            }
        }

        // Release the manager and list wrappers whether or not a match was found.
        pm.Dispose();
        packageObj.Dispose();

        return bRet;
    }

    // Social
    public bool GetShareAvailable(int iShareType)
    {
        if (_AndroidpluginObj != null)
        {
            return _AndroidpluginObj.CallStatic<bool>("isServiceAvailable", _AndroidpluginObj, iShareType);
        }
        return false;
    }

    public void ShareImageToFacebook(Texture2D tex)
    {
        byte[] arTex = null;
        if (tex != null)
            arTex = tex.EncodeToPNG(); 

        // A null texture sends length 0 and a null array.
        int nLength = arTex==null ? 0 : arTex.Length;

        if (_AndroidpluginObj != null)
            _AndroidpluginObj.Call("sendImageToFacebook", nLength, arTex);
    }
}
