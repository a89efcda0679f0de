using System;
using System.IO;
using HyperCasual.User;
using Xunit;

public class SkinTests
{
    static bool On(Session s, string n) => s.Find(n).activeSelf;

    [Fact] // job 9
    public void BrowseStaysInBoundsAndShowsMarksGaugeAndColours()
    {
        var s = Common.Start();
        var k = s.Get<TitleSkin>();
        Assert.True(On(s, "newSkin"));
        Assert.False(On(s, "LeftButton"));
        s.Take();
        k.LeftBtnClick();
        Common.Lacks(s.Take(), "State:");
        s.Run("click RightButton");
        Assert.False(On(s, "newSkin"));
        Assert.True(On(s, "ColorSelectorBase"));
        Assert.False(On(s, "achievementGauge"));
        s.Run("click RightButton");
        s.Run("click RightButton");
        Assert.False(On(s, "RightButton"));
        Assert.True(On(s, "LeftButton"));
        k.RightBtnClick();
        Common.Lacks(s.Take(), "State:");
        Common.Has(s.Run("show"), "achievementGauge: 累计获得300经验 | 0/300");
        Assert.True(On(s, "notGetSkin"));
        Assert.False(On(s, "ColorSelectorBase"));
    }

    [Fact] // job 10
    public void ColourUnlocksByAdForGoodAndGoesToTheMatch()
    {
        string p = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        var s = new Session("--prefs", p);
        var m = SkinManager.Instance;
        Common.Lacks(s.Run("click ColorSelectorBase/1"), "激励视频");
        Assert.Equal(m.Colors[1], m.GetSelectedColor(default));
        s.Run("click RightButton");
        Assert.True(On(s, "ColorSelectorBase/2/Lock"));
        Common.Has(s.Run("click ColorSelectorBase/2"), "激励视频广告播放");
        Assert.False(On(s, "ColorSelectorBase/2/Lock"));
        s.Run("click StartButton");
        s.Run("click SkipButton");
        Assert.Equal("Matching", StateManager.Instance.Current.Name);
        Assert.Equal("Skin Ring(Clone)", m.CurrentModel.name);
        Assert.Equal(m.Colors[2], m.CurrentModel.Color);
        s = new Session("--prefs", p);
        Assert.False(On(s, "ColorSelectorBase/2/Lock"));
        Assert.True(On(s, "ColorSelectorBase/3/Lock"));
        s.Run("click StartButton");
        s.Run("click SkipButton");
        Assert.Equal(m.Colors[2], m.CurrentModel.Color);
        s = Common.Start("--ads", "off");
        Common.Lacks(s.Run("show"), "Lock");
        Common.Lacks(s.Run("click ColorSelectorBase/3"), "激励视频");
        Assert.Equal(m.Colors[3], m.GetSelectedColor(default));
    }
}
