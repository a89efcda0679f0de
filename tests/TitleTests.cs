/*
 * Xunit tests drive the title screen through a text-command Session: each test starts a session,
 * sends commands such as show, click, type and wait, and checks the returned output lines and live
 * game state. Name reads the player name from the session's BallHolderController, and State reads
 * the current state name from the StateManager singleton, so assertions can mix printed output
 * with object state. Banner, Ad and Back hold output texts and a command string reused across
 * tests.
 */
using Xunit;
using static Common;

public class TitleTests
{
    static string Name(Session s) => s.Get<BallHolderController>().PlayerName;
    static string State => StateManager.Instance.Current.Name;
    const string Banner = "横幅广告展示 标题", Ad = "激励视频广告播放", Back = "send StateManager ShiftTo Back";

    [Fact]
    public void TitleOpens()
    {
        var s = Start();
        var lines = s.Run("show");
        // The default name must be the prefix followed by four or five digits, so a blank or
        // differently built name fails here.
        Assert.Matches(@"^玩家 \d{4,5}$", Name(s));
        Has(lines, "(" + Name(s) + ")"); Has(lines, "lifeCountText: x0"); Has(lines, "SoundButton[soundOn]");
        Has(lines, "TitleImage: image " + VELMENEX.APP.Api.productName);
        Lacks(lines, "ExtendLifeViewer"); Lacks(lines, "BuyLifeButton");
        // The two waits add up to 1.1 s: no banner by 0.9 s, then the banner within the next 0.2
        // s, so it appears between 0.9 s and 1.1 s after start.
        Lacks(s.Run("wait 0.9"), Banner);
        Has(s.Run("wait 0.2"), Banner);
    }

    [Fact]
    public void ChangeName()
    {
        var s = Start();
        Has(s.Run("type PlayerNameField Bob"), Ad);
        // The new name is read from the controller, not from the printed field.
        Assert.Equal("Bob", Name(s));
    }

    [Fact]
    public void RandomName()
    {
        var s = Start();
        string old = Name(s);
        Has(s.Run("click RandomNameButton"), Ad);
        // Comparing with the saved name shows a new one was picked; the show check then ties the
        // field's text to the controller's value.
        Assert.NotEqual(old, Name(s));
        Has(s.Run("show"), "PlayerNameField: \"" + Name(s) + "\"");
    }

    [Fact]
    public void SoundSwitch()
    {
        var s = Start();
        Has(Do(s, "click SoundButton", "show"), "SoundButton[soundOff]");
        // Muting is checked on the SoundManger singleton's volume as well as on the button label.
        Assert.Equal(0, SoundManger.Instance.volume);
        Has(Do(s, "click SoundButton", "show"), "SoundButton[soundOn]");
    }

    [Fact] // no lives, ads open: panel, ad gives a life, match after 2 s
    public void StartWithAd()
    {
        var s = Start();
        Has(Do(s, "click StartButton", "show"), "AddLifePanel");
        Assert.Equal("Title", State);
        var lines = Do(s, "click WatchAdButton", "show");
        Has(lines, Ad); Has(lines, "x1"); Lacks(lines, "AddLifePanel");
        // Still Title at 1.9 s and Matching by 2.1 s, which brackets the 2 s delay.
        s.Run("wait 1.9");
        Assert.Equal("Title", State);
        s.Run("wait 0.2");
        Assert.Equal("Matching", State);
    }

    [Fact] // unpaid gives nothing; a recorded purchase gives +5 on huawei's query, once
    public void BuyLife()
    {
        var purchase = new VELMENEX.IAP.Param();
        purchase.product.name = "购买救生圈";
        // The purchase is recorded before Start so the session sees it at launch; the finally
        // block consumes it so the record does not carry into other tests.
        VELMENEX.IAP.Api.RecordPurchaseForTest(purchase);
        try
        {
            var s = Start("--channel", "huawei");
            Has(s.Run("show"), "x5");
            var lines = Do(s, "click BuyLifeButton", "show");
            Has(lines, "支付未完成"); Has(lines, "x5");
            // The count stays x5 after the Back step, so the +5 is not granted a second time.
            Has(Do(s, Back, "show"), "x5");
        }
        finally { VELMENEX.IAP.Api.Consume(purchase); }
    }

    [Fact]
    public void PreviousReward()
    {
        var s = Start();
        var lines = Do(s, "click PreviousRewardButton", "show");
        Has(lines, Ad); Has(lines, "x1"); Has(lines, "ExtendLifeViewer"); Lacks(lines, "PreviousRewardButton");
    }

    [Fact]
    public void SettingsAndSkin()
    {
        var s = Start();
        s.Run("click OpenSettingButton");
        Assert.Equal("SettingUI", State);
        Do(s, Back, "click SkinButton");
        Assert.Equal("SkinUI", State);
    }

    [Fact] // name, lives and sound kept across a restart on the same prefs; with lives: no panel
    public void KeptAcrossRestart()
    {
        string prefs = NewPrefs();
        // The first session writes to the new prefs path and the second reads the same path, so
        // what it shows came from storage.
        Do(new Session("--prefs", prefs), "type PlayerNameField Bob", "click PreviousRewardButton", "click SoundButton");
        var s = new Session("--prefs", prefs);
        var lines = s.Run("show");
        Has(lines, "(Bob)"); Has(lines, "x1"); Has(lines, "SoundButton[soundOff]"); Has(lines, "ExtendLifeViewer");
        Has(s.Run("click StartButton"), "State: Matching");
    }

    [Fact] // skip starts; --ads off: no ads for name, random name or start
    public void SkipAndAdsOff()
    {
        Has(Do(Start(), "click StartButton", "click SkipButton"), "State: Matching");
        var s = Start("--ads", "off");
        Lacks(s.Run("type PlayerNameField Ann"), Ad);
        Assert.Equal("Ann", Name(s));
        Lacks(s.Run("click RandomNameButton"), Ad);
        Assert.NotEqual("Ann", Name(s));
        Has(Do(s, "click StartButton"), "State: Matching");
    }

    [Fact] // banner per channel and its 60 s cool-down; buy button on samsung
    public void BannerChannels()
    {
        var s = Start();
        Has(s.Run("wait 1.1"), Banner);
        // After Back, another 1.1 s passes without the banner, which is the cool-down case.
        Lacks(Do(s, Back, "wait 1.1"), Banner);
        var lines = Do(Start("--channel", "samsung"), "show", "wait 1.1");
        Has(lines, "BuyLifeButton"); Lacks(lines, Banner);
        // The same channel with ads left on shows the banner, so the flag alone decides it there.
        Lacks(Start("--channel", "huawei", "--ads", "off").Run("wait 1.1"), Banner);
        Has(Start("--channel", "huawei").Run("wait 1.1"), Banner);
    }
}
