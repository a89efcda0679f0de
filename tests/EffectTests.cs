/*
 * Effect and layout checks. Each test starts its own Session, drives it with text commands (click,
 * wait, fall, send, menu) and then reads component fields directly. Values set by the game show up
 * only after a frame runs, so most asserts follow a short wait.
 */
using HyperCasual.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// Restore is offered only on iPhone. The button turns off on click and comes back after the
    /// ApplePay stub's one-second restore; the 1.1 s wait covers that second. A start without
    /// --platform lists no RestoreButton at all.
    /// </summary>
    [Fact]
    public void RestoreButtonIsOffWhileRestoringOnIosOnly()
    {
        var s = Common.Start("--platform", "IPhonePlayer");
        var button = s.Find("RestoreButton").GetComponent<Button>();
        s.Run("click RestoreButton");
        Assert.False(button.interactable);
        s.Run("wait 1.1");
        Assert.True(button.interactable);
        Common.Lacks(Common.Start().Run("show"), "RestoreButton");
    }

    [Fact]
    public void OrderListCellsFitTheGrid()
    {
        var s = Common.Start("--ads", "off");
        s.Run("click StartButton");
        s.Run("wait 5");
        // The player's fall ends the match, so the result screen with its order list is built.
        s.Run("fall Player");
        s.Run("wait 0.03");
        // Four cells, one per player in the match, each 600 by 60.
        Common.Has(s.Run("show"), "OrderList: 4 cells (600.00, 60.00)");
        var grid = s.Get<ResizedGridLayoutGroup>();
        // Two fixed rows with a 20-unit vertical gap must resize the cells on the next layout
        // pass, which 0.03 s (about one frame at 1/30 s) lets run: 190 is the expected row height.
        grid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
        grid.constraintCount = 2;
        grid.spacing = new Vector2(0, 20);
        s.Run("wait 0.03");
        Assert.Equal(new Vector2(1900, 190), grid.cellSize);
    }

    [Fact]
    public void WedgeIsLaidOutFromItsReward()
    {
        var s = Common.Start();
        // Both probabilities are 0.25. The asserted angles match -360 × 0.25 = -90 for the base,
        // and half a wedge back, -360 × 0.125 = -45, for the centred text.
        s.Get<RoulettePart>().Set(new RouletteUI.RewardData { accumulationProb = 0.25f, probability = 0.25f, baseColor = Color.red, textColor = Color.blue, text = "x2" });
        var wedgeBase = s.Find("Wedge/Base").GetComponent<Image>();
        var message = s.Find("Wedge/message").GetComponent<Text>();
        Assert.Equal((0.25f, -90f, Color.red), (wedgeBase.fillAmount, wedgeBase.transform.localRotation.eulerAngles.z, wedgeBase.color));
        Assert.Equal(("x2", -45f, Color.blue), (message.text, message.transform.localRotation.eulerAngles.z, message.color));
    }

    [Fact]
    public void RescueArmDropsAndLeaves()
    {
        var s = Common.Start();
        Transform arm = s.Find("RescueArm").transform, arm1 = s.Find("RescueArm/arm1").transform;
        Assert.False(arm.gameObject.activeSelf);
        // 'menu' calls a method by name; Bye carries a ContextMenu attribute, as SdkTests checks.
        s.Run("menu RescueArm rescueAnimation");
        s.Run("wait 0.1");
        // After 0.1 s the arm is shown at y 2 with arm1 turned to 20 degrees.
        Assert.Equal((true, 2f, 20f), (arm.gameObject.activeSelf, arm.localPosition.y, arm1.localRotation.eulerAngles.z));
        s.Run("menu RescueArm Bye");
        // Bye turns arm1 to 40 at once, before any wait.
        Assert.Equal(40f, arm1.localRotation.eulerAngles.z);
        s.Run("wait 1");
        // One second later the arm is off again, parked at y 15.
        Assert.Equal((false, 15f), (arm.gameObject.activeSelf, arm.localPosition.y));
    }

    [Fact]
    public void TrailFollowsThenGoesBackToThePool()
    {
        var s = Common.Start("--ads", "off");
        var trail = s.Get<TrailForPool>();
        Transform player = s.Find("Player").transform;
        // The later asserts on trail rely on pool.Get() handing this same trail back.
        var pool = new ComponentPool<TrailForPool>(trail, null);
        trail.Init(5f, player, pool);
        player.position = new Vector3(3, 1, 0);
        s.Run("wait 0.03");
        // After one frame the trail sits on its target.
        Assert.Equal(new Vector3(3, 1, 0), trail.transform.position);
        s.Run("send Trail CastOffTrail 1");
        // CastOffTrail with 1 s; after 1.1 s the trail has gone back into the pool, switched off.
        s.Run("wait 1.1");
        Assert.False(trail.gameObject.activeSelf);
        trail.time = 1; // in the pool: a match leaves it alone
        s.Run("click StartButton");
        s.Run("wait 5");
        Assert.Equal(1f, trail.time);
        s.Run("fall Player");
        s.Run("wait 3");
        s.Run("click ContinueButton");
        // Taken out of the pool, the trail is now changed by the match: its time reads 5, not the
        // 1 given to Init. After Continue it is cleared to 0 and switched off.
        pool.Get().Init(1f, player, pool);
        s.Run("click StartButton");
        s.Run("wait 5");
        Assert.Equal(5f, trail.time);
        s.Run("fall Player");
        s.Run("wait 3");
        s.Run("click ContinueButton");
        Assert.Equal((0f, false), (trail.time, trail.gameObject.activeSelf));
    }

    [Fact]
    public void FingerDrawsAFigureEight()
    {
        var s = Common.Start();
        s.Run("wait 1");
        // The expected finger spot is worked out from the frame count. With 30 frames, t = 0.3, x
        // ≈ 0.2955 · 0.2955 · 180 ≈ 15.7 and y = sin 0.6 · 80 ≈ 45.2. x follows sin t while y
        // follows sin 2t, which draws a figure eight.
        float t = Time.frameCount * 0.01f, x = Mathf.Sin(t);
        Vector3 finger = s.Find("Tutorial/Finger").transform.localPosition;
        Assert.Equal(x * Mathf.Abs(x) * 180, finger.x, 0.01f);
        Assert.Equal(Mathf.Sin(2 * t) * 80, finger.y, 0.01f);
    }
}
