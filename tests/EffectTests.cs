using HyperCasual.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
    [Fact] // 16
    public void RestoreButtonIsOffWhileRestoringOnIosOnly()
    {
        var s = Common.Start("--platform", "IPhonePlayer");
        var b = s.Find("RestoreButton").GetComponent<Button>();
        s.Run("click RestoreButton");
        Assert.False(b.interactable);
        s.Run("wait 1.1");
        Assert.True(b.interactable);
        Common.Lacks(Common.Start().Run("show"), "RestoreButton");
    }

    [Fact] // 17
    public void OrderListCellsFitTheGrid()
    {
        var s = Common.Start("--ads", "off");
        s.Run("click StartButton");
        s.Run("wait 5");
        s.Run("fall Player");
        s.Run("wait 0.03");
        Common.Has(s.Run("show"), "OrderList: 4 cells (600.00, 60.00)");
        var g = s.Get<ResizedGridLayoutGroup>();
        g.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        g.constraintCount = 2;
        g.spacing = new Vector2(0, 20);
        s.Run("wait 0.03");
        Assert.Equal(new Vector2(1900, 190), g.cellSize);
    }

    [Fact] // 18
    public void WedgeIsLaidOutFromItsReward()
    {
        var s = Common.Start();
        s.Get<RoulettePart>().Set(new RouletteUI.RewardData { accumulationProb = 0.25f, probability = 0.25f, baseColor = Color.red, textColor = Color.blue, text = "x2" });
        var b = s.Find("Wedge/Base").GetComponent<Image>();
        var m = s.Find("Wedge/message").GetComponent<Text>();
        Assert.Equal((0.25f, -90f, Color.red), (b.fillAmount, b.transform.localRotation.eulerAngles.z, b.color));
        Assert.Equal(("x2", -45f, Color.blue), (m.text, m.transform.localRotation.eulerAngles.z, m.color));
    }

    [Fact] // 19
    public void RescueArmDropsAndLeaves()
    {
        var s = Common.Start();
        Transform arm = s.Find("RescueArm").transform, arm1 = s.Find("RescueArm/arm1").transform;
        Assert.False(arm.gameObject.activeSelf);
        s.Run("menu RescueArm rescueAnimation");
        s.Run("wait 0.1");
        Assert.Equal((true, 2f, 20f), (arm.gameObject.activeSelf, arm.localPosition.y, arm1.localRotation.eulerAngles.z));
        s.Run("menu RescueArm Bye");
        Assert.Equal(40f, arm1.localRotation.eulerAngles.z);
        s.Run("wait 1");
        Assert.Equal((false, 15f), (arm.gameObject.activeSelf, arm.localPosition.y));
    }

    [Fact] // 20
    public void TrailFollowsThenGoesBackToThePool()
    {
        var s = Common.Start("--ads", "off");
        var t = s.Get<TrailForPool>();
        Transform player = s.Find("Player").transform;
        var pool = new ComponentPool<TrailForPool>(t, null);
        t.Init(5f, player, pool);
        player.position = new Vector3(3, 1, 0);
        s.Run("wait 0.03");
        Assert.Equal(new Vector3(3, 1, 0), t.transform.position);
        s.Run("send Trail CastOffTrail 1");
        s.Run("wait 1.1");
        Assert.False(t.gameObject.activeSelf);
        t.time = 1; // in the pool: a match leaves it alone
        s.Run("click StartButton");
        s.Run("wait 5");
        Assert.Equal(1f, t.time);
        s.Run("fall Player");
        s.Run("wait 3");
        s.Run("click ContinueButton");
        pool.Get().Init(1f, player, pool);
        s.Run("click StartButton");
        s.Run("wait 5");
        Assert.Equal(5f, t.time);
        s.Run("fall Player");
        s.Run("wait 3");
        s.Run("click ContinueButton");
        Assert.Equal((0f, false), (t.time, t.gameObject.activeSelf));
    }

    [Fact] // 21
    public void FingerDrawsAFigureEight()
    {
        var s = Common.Start();
        s.Run("wait 1");
        float t = Time.frameCount * 0.01f, x = Mathf.Sin(t);
        Vector3 p = s.Find("Tutorial/Finger").transform.localPosition;
        Assert.Equal(x * Mathf.Abs(x) * 180, p.x, 0.01f);
        Assert.Equal(Mathf.Sin(2 * t) * 80, p.y, 0.01f);
    }
}
