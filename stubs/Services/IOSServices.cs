// Stand-ins for the iOS SDK components (not the real StoreKit/Heyzap/UMeng/push bridges): ads and shares complete, payments answer unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using BelviNia.Tools;
using UnityEngine;
using EventType = VELMENEX.DevKit.EventType;

namespace BelviNia.TJIOS
{
    public class ApplePay : MonoSingleton<ApplePay>
    {
        public void Init(Action<string, bool> callBack)
        {
            Debug.Log("[ApplePay] Init: nothing pending");
        }

        public void Pay(string goodID, Action<string, bool> callBack)
        {
            Debug.Log("[ApplePay] unpaid: " + goodID);
            callBack(goodID, false);
        }

        public void RestorePay(Action<string, bool> callBack)
        {
            Debug.Log("[ApplePay] restoring");
            StartCoroutine(Restore(callBack));
        }

        private IEnumerator Restore(Action<string, bool> callBack)
        {
            yield return new WaitForSeconds(1f);
            Debug.Log("[ApplePay] nothing restored");
            callBack("", false);
        }
    }

    public class LocalPush : MonoSingleton<LocalPush>
    {
        public readonly List<string> Notifications = new List<string>();

        public void RegisterLocalNotification(int seconds, string message)
        {
            Notifications.Add(message);
            Debug.Log("[LocalPush] in " + seconds + "s: " + message);
        }

        public void CancelLocalNotification()
        {
            Debug.Log("[LocalPush] cancelled " + Notifications.Count);
            Notifications.Clear();
        }
    }

    public class TJWebView : MonoBehaviour
    {
    }

    public class TJHeyzap : MonoSingleton<TJHeyzap>
    {
        public void ShowBanner(CallbackInfo cbi)
        {
            Debug.Log("[TJHeyzap] banner shown");
            cbi?.Run(EventType.结束);
        }

        public void HideBanner()
        {
            Debug.Log("[TJHeyzap] banner hidden");
        }

        public bool IsVideoReady()
        {
            return true;
        }

        public void ShowVideo()
        {
            Debug.Log("[TJHeyzap] video shown");
        }

        public bool IsIncentivizedReady()
        {
            return true;
        }

        public void ShowIncentivized(CallbackInfo cbi)
        {
            Debug.Log("[TJHeyzap] incentivized video shown");
            cbi?.Run(EventType.发放奖励);
        }

        public bool IsInterstitialReady()
        {
            return true;
        }

        public void ShowInterstitial(CallbackInfo cbi)
        {
            Debug.Log("[TJHeyzap] interstitial shown");
            cbi?.Run(EventType.结束);
        }
    }
}

public enum Platform
{
    WEIXIN,
    WEIXIN_CIRCLE,
    QQ,
    QZONE,
    SINA
}

public class TJUmengShare : BelviNia.TJIOS.MonoSingleton<TJUmengShare>
{
    private readonly HashSet<Platform> authorized = new HashSet<Platform>();

    public void ShowSharePanel(string content, string imagePath, string title, string url, Action<bool> callBack, Action closeCallBack)
    {
        Debug.Log(string.Format("[TJUmengShare] Shared (panel): {0} | {1} | {2} | {3}", title, content, imagePath, url));
        callBack?.Invoke(true);
        closeCallBack?.Invoke();
    }

    public void DirectShare(Platform platform, string content, string imagePath, string title, string url, Action<bool> callBack)
    {
        Debug.Log(string.Format("[TJUmengShare] Shared ({0}): {1} | {2} | {3} | {4}", platform, title, content, imagePath, url));
        callBack?.Invoke(true);
    }

    public void AuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callBack)
    {
        authorized.Add(platform);
        Debug.Log("[TJUmengShare] authorized " + platform);
        callBack?.Invoke(platform.ToString(), 200, new Dictionary<string, string> { { "uid", "placeholder-" + platform } });
    }

    public void DeleteAuthorizePlatform(Platform platform, Action<string, int, Dictionary<string, string>> callBack)
    {
        authorized.Remove(platform);
        Debug.Log("[TJUmengShare] authorization removed " + platform);
        callBack?.Invoke(platform.ToString(), 200, new Dictionary<string, string>());
    }

    public bool IsAuthorized(Platform platform)
    {
        return authorized.Contains(platform);
    }
}
