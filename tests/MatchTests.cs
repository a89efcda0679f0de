/*
 * Match flow tests. A player and three rivals are matched, count down, then play until falls
 * decide the places. The tests follow "State:" log lines and check the result screen, exp per
 * place, the roulette ad, the interstitial on Continue and the rate prompt. Lose is the shared
 * setup: the player knocks rival 0 off, then falls to rival 1, and so ends 3rd.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Rivals are found by their BallHolderController, leaving out the one named Player; the list
    /// is empty once the rivals are removed.
    /// </summary>
    static List<string> Rivals() => Host.Objects.Select(g => g.GetComponent<BallHolderController>()).Where(b => b != null && b.name != "Player").Select(b => b.name).ToList();

    // in Game, player 3rd: rival 0 knocked off by the player, the player by rival 1
    static Session Lose(out List<string> rivals, params string[] args)
    {
        var s = Common.Start(args);
        // After Skip, the 4 s wait takes the match into Game, so the falls count.
        Common.Do(s, "click StartButton", "click SkipButton", "wait 4");
        rivals = Rivals();
        Common.Do(s, $"fall {rivals[0]} by Player", $"fall Player by {rivals[1]}");
        return s;
    }

    [Fact]
    public void MatchGoesThroughStatesAndFallsPlacePlayers()
    {
        var s = Common.Start("--ads", "off");
        // Each state change prints a "State: name" line, which is how these tests follow the flow.
        Common.Has(s.Run("click StartButton"), "State: Matching");
        var rivals = Rivals();
        Assert.Equal(3, rivals.Count);
        // One second of matching, then a 3 s countdown before Game.
        Common.Has(s.Run("wait 1"), "State: CountDown");
        Common.Has(s.Run("wait 3"), "State: Game");
        var placed = new List<string>();
        s.Get<ScoreManager>().OnAddPlayerName += p => placed.Add(p.name);
        // A rival going out while others remain changes no state.
        Common.Lacks(s.Run($"fall {rivals[0]} by Player"), "State:");
        // The player's fall ends the match for them even though two rivals remain.
        Common.Has(s.Run($"fall Player by {rivals[1]}"), "State: Result");
        // Places are reported from the bottom: rival 0 first (4th), then the player (3rd). The
        // other two rivals are added when the match ends, giving 4 names.
        Assert.Equal(new[] { rivals[0], "Player" }, placed.Take(2));
        Assert.Equal(4, placed.Count);
        Assert.Equal(3, s.Get<ScoreManager>().playerOrder);
    }

    [Fact]
    public void ResultScreenShowsPlacesHeaderKillsStarsAndButtons()
    {
        var s = Lose(out var rivals);
        var lines = s.Run("show");
        // Header: 3rd place, +4 exp, one kill, and who knocked the player off.
        Common.Has(lines, $"ResultUI: 第 3 名 | +4 | 击杀 : 1 | 被 {rivals[1]} 击杀");
        Common.Has(lines, $": 3 | {s.Find("Player").GetComponent<BallHolderController>().PlayerName} | +4");
        // Order rows read place | name | exp; rival 0, 4th, gets +1.
        Common.Has(lines, $": 4 | {rivals[0]} | +1");
        // Places in the top 3 get the HeaderImageTop3 header; 4th gets HeaderImageUnder4 (see
        // PlaceDecidesHeaderExpAndKillCam).
        Common.Has(lines, "OrderHeaderBase: image HeaderImageTop3 RGBA(0.800, 0.500, 0.200");
        // The rank bar appears only after a further 3 s.
        Common.Lacks(lines, "rankText");
        lines = Common.Do(s, "wait 3", "show");
        // Level 0 with 4 of 20 exp, all of it from this match.
        Common.Has(lines, "rankText: 等级 0  4/20");
        Common.Has(lines, "buttons: ContinueButton RewardRouletteButton");
        // With channel huawei and ads off, only Continue is offered.
        s = Lose(out rivals, "--channel", "huawei", "--ads", "off");
        lines = Common.Do(s, "wait 3", "show");
        Common.Has(lines, "buttons: ContinueButton");
        Common.Lacks(lines, "RewardRouletteButton");
    }

    [Fact]
    public void RouletteDoublesExpThroughAd()
    {
        var s = Lose(out _);
        // The DevKit stub plays the rewarded ad and always grants it, so the roulette opens and
        // 3rd place's +4 becomes 8.
        var lines = Common.Do(s, "wait 3", "click RewardRouletteButton");
        Common.Has(lines, "激励视频广告播放");
        Common.Has(lines, "State: RouletteUI");
        Assert.Equal("+8经验", s.Find("ExpText").GetComponent<Text>().text);
        Assert.Equal(8, s.Get<ScoreManager>().Exp);
    }

    [Fact] // rivals go when the result ends
    public void ContinueBackToTitleWithInterstitial()
    {
        var s = Lose(out _);
        var lines = Common.Do(s, "wait 3", "click ContinueButton");
        Common.Has(lines, "State: Title");
        // The interstitial line is what the DevKit stub's ShowNormal logs.
        Common.Has(lines, "插屏广告展示");
        Assert.Empty(Rivals());
    }

    [Fact]
    public void RatePromptEveryThirdResult()
    {
        // levelCount is a private static counter on RateUI, so it outlives sessions in one test
        // run; it is set by reflection so the count starts from a known value.
        var count = typeof(RateUI).GetField("levelCount", BindingFlags.NonPublic | BindingFlags.Static);
        count.SetValue(null, 0);
        var s = Common.Start("--channel", "huawei");
        for (int i = 1; i <= 3; i++)
        {
            // The 3.9 s wait stops just before the prompt's delay ends; the next 0.2 s crosses it,
            // and only on the third result does the prompt open.
            Common.Do(s, "click StartButton", "click SkipButton", "wait 4", "fall Player", "wait 3.9");
            Assert.False(Common.On(s, "panelSec"));
            s.Run("wait 0.2");
            Assert.Equal(i == 3, Common.On(s, "panelSec"));
            if (i < 3) s.Run("click ContinueButton");
        }
        // On huawei the prompt is panelSec, showing an info sprite.
        Assert.StartsWith("info", s.Find("infoImage").GetComponent<Image>().sprite.name);
        s.Run("click panelSec/Rate");
        // After Rate, the player's LifeCount reads 3 and the panel is closed.
        Assert.Equal(3, s.Find("Player").GetComponent<BallHolderController>().LifeCount);
        Assert.False(Common.On(s, "panelSec"));
        // With the counter at 2, one result reaches the third; on the default channel the prompt
        // is panel, not panelSec.
        count.SetValue(null, 2);
        s = Common.Start();
        Common.Do(s, "click StartButton", "click SkipButton", "wait 4", "fall Player", "wait 4.1");
        Assert.True(Common.On(s, "panel"));
        s.Run("click panel/Cancel");
        Assert.False(Common.On(s, "panel"));
    }

    [Fact] // last standing: 1st, top UI; falling 4th: kill-cam panel, under-4 header; exp rule, Exp kept across games
    public void PlaceDecidesHeaderExpAndKillCam()
    {
        var s = Common.Start("--ads", "off");
        Common.Do(s, "click StartButton", "wait 4");
        // The player knocks all three rivals off, so the match ends with the player first: +10
        // exp, 3 kills.
        foreach (var n in Rivals()) s.Run($"fall {n} by Player");
        Common.Has(s.Run("show"), "ResultUI: 第 1 名 | +10 | 击杀 : 3");
        Assert.True(Common.On(s, "UIforTop"));
        Assert.False(Common.On(s, "UIforUnder2"));
        // A second match in which the player falls first without a kill: 4th, +1.
        var lines = Common.Do(s, "wait 3", "click ContinueButton", "click StartButton", "wait 4", "fall Player", "show");
        Common.Has(lines, "ResultUI: 第 4 名 | +1 | 击杀 : 0");
        Common.Has(lines, "OrderHeaderBase: image HeaderImageUnder4 RGBA(0.400, 0.600, 1.000");
        Assert.True(Common.On(s, "UIforUnder2"));
        // Exp adds up across both matches in the session: 10 + 1 = 11.
        Assert.Equal(11, s.Get<ScoreManager>().Exp);
    }
}
