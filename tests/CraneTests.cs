using System.Linq;
using ControlFreak2;
using UnityEngine;
using Xunit;

public class CraneTests : World
{
    [Fact]
    public void HookPicksPausesTheCranesSetsDownCountsAndShowsTheSecondSetAtSeven()
    {
        Manager();
        var hook = Wire<Hook>();
        hook.towerCrane = Go().AddComponent<CranController>();
        hook.mobileCrane = Wire<MobileTowerCrane>();
        hook.secondPlacingObjects.SetActive(false);
        hook.pickObjectPos.transform.position = new Vector3(0, -1, 0);
        var bar = Wire<ProgressBar>();
        bar.totalObjects = 7;
        Engine.Frame();
        for (int i = 0; i < 7; i++)
        {
            var load = Go("load", "PickAble");
            Touch(hook, load);
            Assert.True(hook.towerCrane.stop && hook.mobileCrane.stop);
            // After 0.75 s both cranes must be running again, with the load parented to the hook
            // at the pick position (0, -1, 0).
            Engine.Run(0.75f);
            Assert.False(hook.towerCrane.stop || hook.mobileCrane.stop);
            Assert.Equal(hook.transform, load.transform.parent);
            Assert.Equal(new Vector3(0, -1, 0), load.transform.position);
            Touch(hook, load);
            Assert.Equal(hook.transform, load.transform.parent);
            var position = Go("Position");
            Child(position, "target").transform.position = new Vector3(i, 0, 5);
            Touch(hook, position);
            // After 1.05 s the load must be unparented at its target with its BoxCollider enabled;
            // on the fourth pass (i = 3) that target is (3, 0, 5).
            Engine.Run(1.05f);
            Assert.Null(load.transform.parent);
            Assert.Equal(new Vector3(i, 0, 5), load.transform.position);
            Assert.True(load.GetComponent<BoxCollider>().enabled);
        }
        Assert.False(hook.secondPlacingObjects.activeSelf);
        Engine.Run(1.5f);
        Assert.True(hook.secondPlacingObjects.activeSelf);
        Assert.Equal("100%", bar.progressCount.text);
    }

    static MobileCran MobileCrane()
    {
        var crane = Wire<MobileCran>();
        crane.gameObject.AddComponent<RCC_CarControllerV3>();
        crane.rainParitcles.SetActive(false);
        crane.magnet.SetActive(false);
        return crane;
    }

    [Fact]
    public void MobileCraneSlewsRodAndRopeWithinLimitsByTheHoldButtons()
    {
        var crane = MobileCrane();
        crane.maxBody = 2;
        crane.minBody = -2;
        CF2Input.SetAxis("MobilerCranRH", 1);
        CF2Input.SetAxis("MobilerCraneRV", 1);
        crane.DownPointerDown();
        Engine.Run(2);
        // maxBody is 2, and the range lets the slew pass that limit by up to 0.4 degrees.
        Assert.InRange(crane.body.localEulerAngles.y, 2, 2.4f);
        Assert.InRange(crane.cranRod.transform.localScale.y, 5.3f, 5.35f);
        Assert.InRange(crane.rope.transform.localScale.y, 1.0336f, 1.044f);
        crane.DownPointerUp();
        crane.UpPointerDown();
        CF2Input.SetAxis("MobilerCranRH", -1);
        CF2Input.SetAxis("MobilerCraneRV", -1);
        Engine.Run(2.5f);
        Assert.InRange(crane.body.localEulerAngles.y, 357.6f, 358);
        Assert.InRange(crane.cranRod.transform.localScale.y, 0.27f, 0.33f);
        Assert.InRange(crane.rope.transform.localScale.y, 0.09f, 0.1f);
        crane.UpPointerUp();
        Assert.Equal(0, crane.DownUpStat);
        CF2Input.SetAxis("MobilerCranRH", 0.3f);
        CF2Input.SetAxis("MobilerCraneRV", 0.3f);
        // With both buttons released and DownUpStat back at 0, inputs of 0.3 must move neither the
        // body nor the rod for a second.
        var body = crane.body.localEulerAngles.y;
        Engine.Run(1);
        Assert.Equal(body, crane.body.localEulerAngles.y);
        Assert.InRange(crane.cranRod.transform.localScale.y, 0.27f, 0.33f);
    }

    [Fact]
    public void RopeMovesWhileTheRodIsHeldInAtItsLimit()
    {
        var crane = MobileCrane();
        // With the rod input held inward and the down button held, the rope scale must still reach
        // 0.87..0.88 within a second.
        CF2Input.SetAxis("MobilerCraneRV", -1);
        crane.DownPointerDown();
        Engine.Run(1);
        Assert.InRange(crane.rope.transform.localScale.y, 0.87f, 0.88f);
    }

    [Fact]
    public void RainShowsOnADrawOfThreeAndTheMagnetOnLevelThree()
    {
        Level(3);
        // The i-th "Random Number: " log line is paired with the i-th crane, so draws must be
        // logged in creation order. Across forty draws, both a 3 and a non-3 are expected.
        var cranes = Enumerable.Range(0, 40).Select(i => MobileCrane()).ToArray();
        Engine.Frame();
        var draws = Engine.log.Where(l => l.StartsWith("Random Number: ")).Select(l => l.EndsWith("3")).ToArray();
        Assert.Equal(draws, cranes.Select(c => c.rainParitcles.activeSelf));
        Assert.Contains(true, draws);
        Assert.Contains(false, draws);
        Assert.All(cranes, c => Assert.True(c.magnet.activeSelf && !c.hook.activeSelf));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MobileCraneGameOverOnDestroyerOrAFall(bool fall)
    {
        var gm = Manager();
        var crane = MobileCrane();
        // Both the fall to y = -115 and the Destroyer touch must show the game-over panel within
        // 2.1 s.
        if (fall) crane.transform.position = new Vector3(0, -115, 0);
        else Touch(crane, Go("Destroyer"));
        Engine.Run(2.1f);
        Assert.True(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void MobileTowerCraneMovesWithinLimitsHookFollowsMotorSoundsAndStopHalts()
    {
        var gm = Manager();
        var crane = Wire<MobileTowerCrane>();
        crane.maxBody = 1;
        crane.maxLBow = 1;
        crane.extendPart1.transform.localEulerAngles = crane.extendPart2.transform.localEulerAngles = new Vector3(0, -90, 0);
        crane.followPoint.position = new Vector3(1, 2, 3);
        // The rope starts tilted 10 degrees about x. The later check expects (0, 30, 0), so the
        // yaw must be kept and the tilt dropped.
        crane.rope.transform.rotation = Quaternion.Euler(10, 30, 0);
        crane.StateBody = crane.StateLBow = crane.StateExtexShrink = crane.DownUpStat = -1;
        Engine.Run(0.5f);
        // After half a second at -1, three seconds at +1 must stop body and boom at their limit of
        // 1, passing it by at most 0.4 and 0.3 degrees.
        crane.StateBody = crane.StateLBow = 1;
        Engine.Run(3);
        Assert.True(crane.audioSource.enabled);
        Assert.InRange(crane.body.localEulerAngles.y, 1, 1.4f);
        Assert.InRange(crane.lBow.localEulerAngles.z, 1, 1.3f);
        Assert.InRange(crane.extendPart1.transform.localPosition.x, -0.1001f, -0.0809f);
        Assert.InRange(crane.rope.transform.localScale.y, 0.01652f, 0.01663f);
        Assert.Equal(new Vector3(1, 2, 3), crane.hook.transform.position);
        Assert.Equal(new Vector3(0, 30, 0), crane.rope.transform.eulerAngles);
        crane.StateBody = crane.StateLBow = crane.StateExtexShrink = crane.DownUpStat = 0;
        Engine.Run(0.05f);
        Assert.False(crane.audioSource.enabled);
        // While stopped, a second at -1 must leave the body at its limit. The Destroyer touch
        // still has to end the game.
        crane.stop = true;
        crane.StateBody = -1;
        Engine.Run(1);
        Assert.InRange(crane.body.localEulerAngles.y, 1, 1.4f);
        Touch(crane, Go("Destroyer"));
        Engine.Run(2.1f);
        Assert.True(gm.pnGameOver.activeSelf);
    }

    [Fact]
    public void TowerCraneSlewsAndRunsItsTrolleyWithinLimitsUnlessStopped()
    {
        var crane = Wire<CranController>();
        crane.minRotate = -5;
        crane.maxRotate = 2;
        crane.maxScroll = 0.5f;
        crane.trolley.SetParent(crane.rotatePart);
        crane.StateRotatPart = crane.StateScroll = 1;
        Engine.Run(2);
        Assert.InRange(crane.rotatePart.localEulerAngles.y, 2, 2.4f);
        Assert.InRange(crane.trolley.localPosition.z, 0.5f, 0.521f);
        crane.stop = true;
        crane.StateRotatPart = crane.StateScroll = -1;
        Engine.Run(1);
        Assert.InRange(crane.trolley.localPosition.z, 0.5f, 0.521f);
        crane.stop = false;
        // Within 0.1 s of release, the slew must drop to 0..0.41 degrees and the trolley to
        // 0.39..0.43.
        Engine.Run(0.1f);
        Assert.InRange(crane.rotatePart.localEulerAngles.y, 0, 0.41f);
        Assert.InRange(crane.trolley.localPosition.z, 0.39f, 0.43f);
    }
}
