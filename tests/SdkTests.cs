/*
 * SDK bridge tests: the config file round trip, device tools, which components TJSDK carries and
 * what it logs on each platform, its send commands, the console opened by a swipe and kept in
 * PlayerPrefs, CallbackInfo dispatch, singletons and an attribute helper. Tests that read Host.Log
 * or make objects without a Session call Host.Reset first, so the log and object list start empty.
 */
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
    [Fact]
    public void ConfigIsWrittenAndReadBack()
    {
        Host.Reset();
        string path = Path.GetTempFileName();
        ConfigUtil.WriteConfig(path, "{\"a\":1}");
        Assert.Equal("{\"a\":1}", ConfigUtil.ReadConfig(path));
        File.Delete(path);
        // Reading a deleted file gives null and logs that the config is missing.
        Assert.Null(ConfigUtil.ReadConfig(path));
        Common.Has(Host.Log, "Config is not find!");
    }

    [Fact]
    public void ToolsReachTheDeviceOnAndroid()
    {
        var s = Common.Start();
        var tools = TJTools.Instance;
        // The language reported is the test machine's two-letter culture code.
        Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName, tools.GetLanguage());
        tools.ShowToast("hi");
        tools.CopyString("c");
        tools.OpenUrl("u");
        // QuitGame sets Host.Quitting, which also stops Host.Run's frame loop.
        tools.QuitGame();
        var lines = s.Take();
        foreach (string text in new[] { "[Toast] hi", "copyString c", "openUrl u", "quitGame" })
            Common.Has(lines, text);
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void SdkStartsPerPlatform()
    {
        var lines = Common.Start().Take();
        Common.Has(lines, "### 友盟AppKey: PLACEHOLDER");
        Common.Has(lines, "[TJSDK] 初始化分享完成");
        var s = Common.Start("--platform", "IPhonePlayer");
        // On iPhone the TJSDK object carries all five iOS stub components.
        Assert.All(new[] { typeof(TJHeyzap), typeof(TJUmengShare), typeof(ApplePay), typeof(LocalPush), typeof(TJWebView) }, t => Assert.NotNull(s.Find("TJSDK").GetComponent(t)));
        // A missing streamingAssets folder makes ReadConfig log both the missing-file line and the
        // read-error line.
        Application.streamingAssetsPath = "/nonexistent";
        lines = s.Run("send TJSDK ReadConfig");
        Common.Has(lines, "Config is not find!");
        Common.Has(lines, "confing read error!");
    }

    /// <summary>
    /// Arguments come in pairs, a TJSDK command then text its output must contain, so the count
    /// must be even.
    /// </summary>
    static void Sends(Session s, params string[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            Common.Has(s.Run("send TJSDK " + pairs[i]), pairs[i + 1]);
    }

    /// <summary>
    /// Pay answers that payment is not set up; Share with a trailing true reports isSame=True; a
    /// leading platform name shares straight to it.
    /// </summary>
    [Fact]
    public void SdkCallsOnAndroid() => Sends(Common.Start(), "Pay 1 n d", "支付未初始化",
        "Share a b c d", "Shared (panel): a | b | c | d", "Share a b c d true", "(panel isSame=True)",
        "Share QQ a b c d", "(QQ)", "SetShare QQ a b c d", "SetShare QQ", "RestartGame", "[Android] restartApp", "ShowToast hi", "[Toast] hi");

    [Fact] // off Android the toast goes to the log
    public void SdkCallsOnIosAndEditor()
    {
        var s = Common.Start("--platform", "IPhonePlayer");
        // PayIOS goes through the ApplePay stub, which always answers unpaid; the cancelled count
        // of 1 is the notification registered just before.
        Sends(s, "PayIOS g", "callback(g, False)", "Share QQ a b c d", "[TJUmengShare] Shared (QQ)", "ShowToast hi", "Toast: hi",
            "AddLocalNotification 5 hi", "in 5s: hi", "RemoveLocalNotification", "cancelled 1");
        // In the editor Share only logs the title and content.
        Sends(Common.Start("--platform", "WindowsEditor"), "Share a b c d", "TJSDK Share title : a , content : b");
    }

    [Fact]
    public void SwipeDownOpensTheConsoleForLaterStarts()
    {
        // Both sessions use one prefs file, so the console opened by the swipe is kept and the
        // second session starts it.
        string prefs = Common.NewPrefs();
        var s = new Session("--prefs", prefs);
        Common.Has(s.Run("swipe"), "调试台已打开");
        Common.Has(new Session("--prefs", prefs).Take(), "初始化调试台完成");
        Assert.True(TJConsole.CheckOpen());
    }

    [Fact]
    public void CallbacksAllRunWhenOneThrows()
    {
        Host.Reset();
        var callbacks = new CallbackInfo();
        int count = 0;
        string got = null;
        callbacks.Add("k", () => count++);
        callbacks.Add("k", () => throw new System.Exception("boom"));
        callbacks.Add("k", () => count++);
        callbacks.Add<string>("k", x => got = x);
        // Null keys are allowed, both when adding and when running.
        callbacks.Add(null, () => count++);
        callbacks.Add<string>(null, x => got += x);
        callbacks.Run("k");
        callbacks.Run("k", "x");
        callbacks.Run("none");
        callbacks.Run(null);
        callbacks.Run<string>(null, "y");
        // Trace: Run("k") calls the three untyped "k" callbacks; the throwing one is logged and
        // the other two still run (count 2). Run("k", "x") calls only the typed one (got "x"), and
        // Run("none") finds nothing. Run(null) adds the null-key untyped one (count 3), and
        // Run<string>(null, "y") appends "y".
        Assert.Equal((3, "xy"), (count, got));
        Common.Has(Host.Log, "boom");
    }

    [Fact]
    public void SingletonsKeepOneInstance()
    {
        Host.Reset();
        // Instance and GetInstance give the same object.
        Assert.Same(PurchaseManager.Instance, PurchaseManager.GetInstance());
        var first = new GameObject("a").AddComponent<TJConsole>();
        var second = new GameObject("b").AddComponent<TJConsole>();
        // After a frame the first console has been destroyed and the second is the instance.
        Host.Frame();
        // Compared with == null because a destroyed Unity object equals null.
        Assert.True(first == null);
        Assert.Same(second, TJConsole.Instance);
        // DestroyInstance takes effect at frame end; then IsValidate is false.
        TJConsole.DestroyInstance();
        Host.Frame();
        Assert.True(second == null);
        Assert.False(TJConsole.IsValidate);
    }

    [Fact]
    public void HasCustomAttributeFindsOnlyPresentOnes()
    {
        var bye = typeof(RescueArm).GetMethod("Bye");
        Assert.True(bye.HasCustomAttribute<ContextMenu>(false));
        // Checked without inherited attributes; an attribute the method lacks gives false.
        Assert.False(bye.HasCustomAttribute<SerializeField>(false));
    }
}
