// Stand-ins for the Android share and pay modules (not the real UMeng/pay SDKs): shares complete, payments answer unpaid.
using System;
using UnityEngine;

namespace BelviNia.TJAndroid.UmShare
{
    public class UMShareAndroid
    {
        public void Init(string[] keys)
        {
            Debug.Log("[UMShareAndroid] Init " + string.Join(", ", keys));
        }

        public void Share(string title, string content, string imagePath, string url, Action<bool> act)
        {
            Shared("panel", title, content, imagePath, url, act);
        }

        public void Share(string title, string content, string imagePath, string url, bool isSame, Action<bool> act)
        {
            Shared("panel isSame=" + isSame, title, content, imagePath, url, act);
        }

        public void Share(Platform platform, string title, string content, string imagePath, string url, Action<bool> act)
        {
            Shared(platform.ToString(), title, content, imagePath, url, act);
        }

        public void SetShare(Platform platform, string title, string content, string imagePath, string url)
        {
            Debug.Log(string.Format("[UMShareAndroid] SetShare {0}: {1} | {2} | {3} | {4}", platform, title, content, imagePath, url));
        }

        private void Shared(string to, string title, string content, string imagePath, string url, Action<bool> act)
        {
            Debug.Log(string.Format("[UMShareAndroid] Shared ({0}): {1} | {2} | {3} | {4}", to, title, content, imagePath, url));
            act?.Invoke(true);
        }
    }
}

namespace BelviNia.TJAndroid.Pay
{
    public class PayBase
    {
        public void Pay(string moneyAmount, string productName, string productDesc, Action<bool> payCallBack)
        {
            Debug.Log("[PayBase] unpaid: " + productName + " " + moneyAmount);
            payCallBack?.Invoke(false);
        }

        public void OnExitGame()
        {
            Debug.Log("[PayBase] OnExitGame");
            Application.Quit();
        }
    }
}
