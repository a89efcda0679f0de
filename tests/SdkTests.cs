using System.IO;
using BelviNia.TJAndroid.Tools;
using BelviNia.TJIOS;
using BelviNia.Tools;
using HyperCasual;
using HyperCasual.Store.Purchase;
using UnityEngine;
using Xunit;

public class SdkTests
{
    [Fact] // 22
    public void ConfigIsWrittenAndReadBack()
    {
        Host.Reset();
        string p = Path.GetTempFileName();
        ConfigUtil.WriteConfig(p, "{\"a\":1}");
        Assert.Equal("{\"a\":1}", ConfigUtil.ReadConfig(p));
        File.Delete(p);
        Assert.Null(ConfigUtil.ReadConfig(p));
        Common.Has(Host.Log, "Config is not find!");
    }

    [Fact] // 23
    public void ToolsReachTheDeviceOnAndroid()
    {
        var s = Common.Start();
        var t = TJTools.Instance;
        Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, t.GetLanguage());
        t.ShowToast("hi");
        t.CopyString("c");
        t.OpenUrl("u");
        t.QuitGame();
        var l = s.Take();
        foreach (string x in new[] { "[Toast] hi", "copyString c", "openUrl u", "quitGame" })
            Common.Has(l, x);
        Assert.True(Host.Quitting);
    }

    [Fact] // 24
    public void SdkStartsPerPlatform()
    {
        var l = Common.Start().Take();
        Common.Has(l, "### 友盟AppKey: PLACEHOLDER");
        Common.Has(l, "[TJSDK] 初始化分享完成");
        var s = Common.Start("--platform", "IPhonePlayer");
        Assert.All(new[] { typeof(TJHeyzap), typeof(TJUmengShare), typeof(ApplePay), typeof(LocalPush), typeof(TJWebView) }, t => Assert.NotNull(s.Find("TJSDK").GetComponent(t)));
        Application.streamingAssetsPath = "/nonexistent";
        l = s.Run("send TJSDK ReadConfig");
        Common.Has(l, "Config is not find!");
        Common.Has(l, "confing read error!");
    }

    static void Sends(Session s, params string[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            Common.Has(s.Run("send TJSDK " + pairs[i]), pairs[i + 1]);
    }

    [Fact] // 25
    public void SdkCallsOnAndroid() => Sends(Common.Start(), "Pay 1 n d", "支付未初始化",
        "Share a b c d", "Shared (panel): a | b | c | d", "Share a b c d true", "(panel isSame=True)",
        "Share QQ a b c d", "(QQ)", "SetShare QQ a b c d", "SetShare QQ", "RestartGame", "[Android] restartApp", "ShowToast hi", "[Toast] hi");

    [Fact] // 25: iOS (off Android: toast in the log), editor
    public void SdkCallsOnIosAndEditor()
    {
        var s = Common.Start("--platform", "IPhonePlayer");
        Sends(s, "PayIOS g", "callback(g, False)", "Share QQ a b c d", "[TJUmengShare] Shared (QQ)", "ShowToast hi", "Toast: hi",
            "AddLocalNotification 5 hi", "in 5s: hi", "RemoveLocalNotification", "cancelled 1");
        Sends(Common.Start("--platform", "WindowsEditor"), "Share a b c d", "TJSDK Share title : a , content : b");
    }

    [Fact] // 26
    public void SwipeDownOpensTheConsoleForLaterStarts()
    {
        string p = Common.NewPrefs();
        var s = new Session("--prefs", p);
        Common.Has(s.Run("swipe"), "调试台已打开");
        Common.Has(new Session("--prefs", p).Take(), "初始化调试台完成");
        Assert.True(TJConsole.CheckOpen());
    }

    [Fact] // 27
    public void CallbacksAllRunWhenOneThrows()
    {
        Host.Reset();
        var c = new CallbackInfo();
        int n = 0;
        string got = null;
        c.Add("k", () => n++);
        c.Add("k", () => throw new System.Exception("boom"));
        c.Add("k", () => n++);
        c.Add<string>("k", x => got = x);
        c.Add(null, () => n++);
        c.Add<string>(null, x => got += x);
        c.Run("k");
        c.Run("k", "x");
        c.Run("none");
        c.Run(null);
        c.Run<string>(null, "y");
        Assert.Equal((3, "xy"), (n, got));
        Common.Has(Host.Log, "boom");
    }

    [Fact] // 28
    public void SingletonsKeepOneInstance()
    {
        Host.Reset();
        Assert.Same(PurchaseManager.Instance, PurchaseManager.GetInstance());
        var a = new GameObject("a").AddComponent<TJConsole>();
        var b = new GameObject("b").AddComponent<TJConsole>();
        Host.Frame();
        Assert.True(a == null);
        Assert.Same(b, TJConsole.Instance);
        TJConsole.DestroyInstance();
        Host.Frame();
        Assert.True(b == null);
        Assert.False(TJConsole.IsValidate);
    }

    [Fact] // 29
    public void HasCustomAttributeFindsOnlyPresentOnes()
    {
        var m = typeof(RescueArm).GetMethod("Bye");
        Assert.True(m.HasCustomAttribute<ContextMenu>(false));
        Assert.False(m.HasCustomAttribute<SerializeField>(false));
    }
}
