// The game's SDK object (TJSDKBase.Instance): toasts on the device, else in the log.
using UnityEngine;

public class TJSDK : TJSDKBase
{
    public void ShowToast(string msg)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            BelviNia.TJAndroid.Tools.TJTools.Instance.ShowToast(msg);
        }
        else
        {
            TJLog("Toast: " + msg);
        }
    }
}
