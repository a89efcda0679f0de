/*
 * Title-screen skin picker tests: browsing with the left and right buttons, the marks and gauge
 * shown for each skin, and colours locked behind a rewarded ad. The chosen skin and colour must
 * reach the match and, through the shared prefs file, a later session.
 */
using HyperCasual.User;
using Xunit;

public class SkinTests
{
    [Fact]
    public void BrowseStaysInBoundsAndShowsMarksGaugeAndColours()
    {
        var s = Common.Start();
        var titleSkin = s.Get<TitleSkin>();
        // At the first skin the new mark shows and there is no left button.
        Assert.True(Common.On(s, "newSkin"));
        Assert.False(Common.On(s, "LeftButton"));
        // Output so far is taken first, so the next Take holds only what the direct call printed.
        s.Take();
        // Stepping left past the first skin prints no state change.
        titleSkin.LeftBtnClick();
        Common.Lacks(s.Take(), "State:");
        s.Run("click RightButton");
        Assert.False(Common.On(s, "newSkin"));
        // The second skin shows a colour selector and no gauge.
        Assert.True(Common.On(s, "ColorSelectorBase"));
        Assert.False(Common.On(s, "achievementGauge"));
        s.Run("click RightButton");
        s.Run("click RightButton");
        // After three steps right the right button is gone, so the fourth skin is the last.
        Assert.False(Common.On(s, "RightButton"));
        Assert.True(Common.On(s, "LeftButton"));
        titleSkin.RightBtnClick();
        Common.Lacks(s.Take(), "State:");
        // The last skin needs 300 total exp; with 0 so far it shows as not owned and has no colour
        // selector.
        Common.Has(s.Run("show"), "achievementGauge: 累计获得300经验 | 0/300");
        Assert.True(Common.On(s, "notGetSkin"));
        Assert.False(Common.On(s, "ColorSelectorBase"));
    }

    [Fact]
    public void ColourUnlocksByAdForGoodAndGoesToTheMatch()
    {
        // One prefs file for both sessions, so the colour unlocked here is kept.
        string prefs = Common.NewPrefs();
        var s = new Session("--prefs", prefs);
        var skins = SkinManager.Instance;
        // Colour 1 is chosen without an ad.
        Common.Lacks(s.Run("click ColorSelectorBase/1"), "激励视频");
        Assert.Equal(skins.Colors[1], skins.GetSelectedColor(default));
        s.Run("click RightButton");
        Assert.True(Common.On(s, "ColorSelectorBase/2/Lock"));
        // On the second skin colour 2 is locked; clicking it plays the rewarded ad, which the
        // DevKit stub always grants, so the lock goes.
        Common.Has(s.Run("click ColorSelectorBase/2"), "激励视频广告播放");
        Assert.False(Common.On(s, "ColorSelectorBase/2/Lock"));
        s.Run("click StartButton");
        s.Run("click SkipButton");
        Assert.Equal("Matching", StateManager.Instance.Current.Name);
        // Skip goes straight to Matching with the Ring skin model in colour 2.
        Assert.Equal("Skin Ring(Clone)", skins.CurrentModel.name);
        Assert.Equal(skins.Colors[2], skins.CurrentModel.Color);
        // A new session on the same prefs keeps colour 2 open and selected, while colour 3 stays
        // locked.
        s = new Session("--prefs", prefs);
        Assert.False(Common.On(s, "ColorSelectorBase/2/Lock"));
        Assert.True(Common.On(s, "ColorSelectorBase/3/Lock"));
        s.Run("click StartButton");
        s.Run("click SkipButton");
        Assert.Equal(skins.Colors[2], skins.CurrentModel.Color);
        // With ads off no colour shows a lock, and colour 3 is picked with a plain click.
        s = Common.Start("--ads", "off");
        Common.Lacks(s.Run("show"), "Lock");
        Common.Lacks(s.Run("click ColorSelectorBase/3"), "激励视频");
        Assert.Equal(skins.Colors[3], skins.GetSelectedColor(default));
    }
}
