/*
 * Drives the excavator, its touch-input relay and its sand, sawing and rescue tasks through
 * simulated input axes and trigger messages. The tests check joint angles, held sand, removed
 * pieces and the level-complete panel. The Excavator helper gives each test the same machine: a
 * car controller on the body, a hand named myhand, a hand limit of 40 and a game manager. Hand
 * sets the hand axis and then lets time run.
 */
using System.Linq;
using ControlFreak2;
using UnityEngine;
using Xunit;

public class ExcavatorTests : World
{
    static ExcavatorControl Excavator()
    {
        var ex = Wire<ExcavatorControl>();
        ex.Excavator.AddComponent<RCC_CarControllerV3>();
        ex.hand.gameObject.name = "myhand";
        ex.maxHand = 40;
        ex.gm = Manager();
        return ex;
    }

    /// <summary>
    /// Axes set earlier keep acting during the run, so the body, bow and arm inputs in the joint
    /// test move together with the hand.
    /// </summary>
    static void Hand(float axis, float seconds)
    {
        CF2Input.SetAxis("execHand", axis);
        Engine.Run(seconds);
    }

    [Fact]
    public void TouchAxesReachTheExcavatorAndBothCranes()
    {
        // The three machines are disabled, so the state fields checked below come only from the
        // relay's frame.
        var freak = Go().AddComponent<FreakManager>();
        freak.excavator = Go().AddComponent<ExcavatorControl>();
        freak.Crane = Go().AddComponent<CranController>();
        freak.mobilerTowerCrane = Go().AddComponent<MobileTowerCrane>();
        freak.excavator.enabled = freak.Crane.enabled = freak.mobilerTowerCrane.enabled = false;
        CF2Input.SetAxis("ExcvatorHor", 1);
        CF2Input.SetAxis("ArmHandHor", -0.9f);
        CF2Input.SetAxis("SCranRotateHor", -1);
        CF2Input.SetAxis("SCranRotateVer", 1);
        CF2Input.SetAxis("MobilerCranRH", 1);
        CF2Input.SetAxis("MobilerCraneLV", -1);
        Engine.Frame();
        // Full values of 1 and -1 pass through to the state fields, while -0.9 on ArmHandHor
        // leaves StateHand at 0.
        Assert.Equal((1, 0, -1, 1, 1, -1), (freak.excavator.StateBody, freak.excavator.StateHand, freak.Crane.StateRotatPart,
            freak.Crane.StateScroll, freak.mobilerTowerCrane.StateBody, freak.mobilerTowerCrane.DownUpStat));
    }

    [Fact]
    public void JointsTurnWithinTheirLimitsAndTracksScrollOnlyWhileMoving()
    {
        var ex = Excavator();
        ex.maxBody = 10;
        ex.minLBow = -6;
        ex.maxArm = 4;
        ex.moveSpeed = 1;
        CF2Input.SetAxis("execBody", 1);
        CF2Input.SetAxis("execLBow", -1);
        CF2Input.SetAxis("execArm", 0.4f);
        // After two seconds at moveSpeed 1 the body must stop between 10 and 10.8 degrees, near
        // maxBody 10. The bow rests at its -6 limit, read as about 354 in the 0 to 360 euler
        // range. The arm stays at 0 under an axis of 0.4, and the hand ends just past 40.
        Hand(1, 2);
        Assert.InRange(ex.body.localEulerAngles.y, 10, 10.8f);
        Assert.InRange(ex.lBow.localEulerAngles.x, 353.4f, 354);
        Assert.Equal(0, ex.arm.localEulerAngles.x);
        Assert.InRange(ex.hand.localEulerAngles.x, 40, 42);
        // The track texture offset stays 0 while the car speed is 0. After speed 1, one frame sets
        // it to the current time.
        Assert.Equal(0, ex.chainRigh.material.GetTextureOffset("_MainTex").y);
        ex.Excavator.GetComponent<RCC_CarControllerV3>().speed = 1;
        Engine.Frame();
        Assert.Equal(Time.time, ex.chainLeftback.material.GetTextureOffset("_MainTex").y);
    }

    [Theory]
    [InlineData(2, 3f)]
    [InlineData(4, 0.05f)]
    public void ScoopedSandDumpedOnTheHeapCompletesOnTheThirdLoad(int level, float heapHeight)
    {
        // Only level 2 assigns myThrower. Level 4 runs with it unset and with a much lower heap.
        Level(level);
        var ex = Excavator();
        var sand = Go("sand", "PickAble");
        sand.transform.localScale = new Vector3(1, 10, 1);
        var heap = Go("Thrower");
        heap.transform.localScale = new Vector3(1, heapHeight, 1);
        if (level == 2) ex.myThrower = heap;
        var completed = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            // Each load raises the hand, touches the sand and then the heap, and checks the sand
            // is held. It then lowers the hand to dump the sand and pauses 1.6 s before the next
            // load.
            Hand(1, 0.5f);
            Touch(ex, sand, "OnTriggerStay");
            Touch(ex, heap, "OnTriggerStay");
            Assert.True(ex.sandInhand.activeSelf);
            Hand(-1, 0.5f);
            Assert.False(ex.sandInhand.activeSelf);
            completed[i] = ex.gm.pnLevelComplete.activeSelf;
            Hand(0, 1.6f);
        }
        Assert.Equal(new[] { false, false, true }, completed);
        // Each scoop takes 1.2 from the sand's y scale, so three loads leave 10 - 3 × 1.2 = 6.4.
        Assert.Equal(10 - 3 * 1.2f, sand.transform.localScale.y, 3);
    }

    [Fact]
    public void LevelEightSawsThreeLogsThenCompletes()
    {
        Level(8);
        var ex = Excavator();
        var sparks = Child(ex.saw, "sparks").AddComponent<ParticleSystem>();
        var logs = Enumerable.Range(0, 3).Select(i => Go("log", "PickAble")).ToArray();
        foreach (var log in logs)
        {
            log.AddComponent<CapsuleCollider>();
            for (int piece = 0; piece < 3; piece++) Child(log, "piece");
            // Touching a log must disable its capsule collider at once, before any time runs.
            Touch(ex, log, "OnTriggerStay");
        }
        Assert.False(logs[0].GetComponent<CapsuleCollider>().enabled);
        // Sparks are on by 3 s. The panel is still hidden at 11.9 s and shown by 12.2 s, when the
        // sparks stop and every log has lost its three pieces.
        Engine.Run(3);
        Assert.True(sparks.emission.enabled);
        Engine.Run(8.9f);
        Assert.False(ex.gm.pnLevelComplete.activeSelf);
        Engine.Run(0.3f);
        Assert.True(ex.gm.pnLevelComplete.activeSelf);
        Assert.False(sparks.emission.enabled);
        Assert.All(logs, log => Assert.Equal(0, log.transform.childCount));
    }

    [Fact]
    public void RescueCarriesTwoSurvivorsToTheDropPointThenCompletes()
    {
        var ex = Excavator();
        ex.ch = new[] { Go("first"), Go("second") };
        foreach (var c in ex.ch) c.AddComponent<Animation>();
        ex.survive.tag = "Survive";
        ex.drop.tag = "Drop";
        ex.drop.transform.position = new Vector3(5, 0, 5);
        // The hand is raised once, before both trips.
        Hand(1, 0.5f);
        for (int i = 0; i < 2; i++)
        {
            Assert.False(ex.gm.pnLevelComplete.activeSelf);
            // Each survivor touch takes the next entry of ch in order: it parents it under
            // pickObjectsParent, plays sit, hides survive and shows drop. The drop touch then
            // places it at the drop position and plays idle.
            Touch(ex, ex.survive);
            Assert.Equal(ex.pickObjectsParent.transform, ex.ch[i].transform.parent);
            Assert.Equal("sit", ex.ch[i].GetComponent<Animation>().playing);
            Assert.True(ex.drop.activeSelf && !ex.survive.activeSelf);
            Touch(ex, ex.drop);
            Assert.Equal(new Vector3(5, 0, 5), ex.ch[i].transform.position);
            Assert.Equal("idle", ex.ch[i].GetComponent<Animation>().playing);
        }
        // The panel shows only after the second survivor is delivered.
        Assert.True(ex.gm.pnLevelComplete.activeSelf);
    }
}
