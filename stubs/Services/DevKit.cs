// Stand-in for the DevKit SDK: ads, in-app purchase, analytics, remote config (not the real DevKit).
using System;
using System.Collections.Generic;
using BelviNia.Tools;
using UnityEngine;
using EventType = VELMENEX.DevKit.EventType;

public static class TJAds
{
    public enum Place
    {
        标题
    }

    public class Param
    {
        public bool extraAd;
        public CallbackInfo cbi = new CallbackInfo();
        public Place place;
    }

    public static void ShowReward(Param param)
    {
        Debug.Log("[DevKit] 激励视频广告播放 (测试广告)");
        param.cbi.Run(EventType.发放奖励);
    }

    public static void ShowNormal()
    {
        Debug.Log("[DevKit] 插屏广告展示 (测试广告)");
    }

    public static void ShowBanner(Param param)
    {
        Debug.Log("[DevKit] 横幅广告展示 " + param.place + " (测试广告)");
    }
}

public static class TJIap
{
    public class Param : VELMENEX.IAP.Param
    {
    }

    public static void Purchase(Param param)
    {
        Debug.Log("[DevKit] 支付未完成: " + param.product.name);
        param.cbi.Run(EventType.不发奖励);
    }
}

public static class TJGsa
{
    public class Param
    {
        public string id;
    }

    public static void Event(Param param)
    {
        Debug.Log("[DevKit] 统计 " + param.id);
    }
}

public static class TJApp
{
    public static string channel = "default";
}

public static class TJCfg
{
    public static bool adOpen = true;

    public static void WaitForData(Action action)
    {
        action();
    }
}

namespace VELMENEX.DevKit
{
    public enum EventType
    {
        发放奖励,
        不发奖励,
        结束
    }
}

namespace VELMENEX.APP
{
    public static class Api
    {
        public static string productName = "机器人地洞冒险";
    }
}

namespace VELMENEX.IAP
{
    public class Product
    {
        public string name;
        public string description;
        public int price;
    }

    public class Param
    {
        public Product product = new Product();
        public CallbackInfo cbi = new CallbackInfo();
    }

    public static class Api
    {
        private static List<Param> purchases = new List<Param>();

        public static void RecordPurchaseForTest(Param param)
        {
            purchases.Add(param);
        }

        public static void QueryAll(Param param)
        {
            param.cbi.Run(EventType.结束, new List<Param>(purchases));
        }

        public static void Consume(Param param)
        {
            purchases.Remove(param);
        }
    }
}
