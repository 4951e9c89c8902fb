/*
 * Checks the mission cutscenes and the typed conversation. Each test drives simulated time in
 * steps placed around the moment a change is expected, so each pair of Run calls brackets one
 * timed event.
 */
using UnityEngine;
using Xunit;

public class CutsceneTests : World
{
    [Fact]
    public void LevelOneFlightAndBridgeCollapseEndInTheBriefingAndHighlight()
    {
        var ai = Wire<MissionAI>();
        ai.mUI = Wire<MissionUI>();
        ai.mUI.pnBriefing.SetActive(false);
        ai.highlighted.SetActive(false);
        ai.levelObjects = new[] { Go("on", null, false) };
        ai.offObjects = new[] { Go("off") };
        // The first frame must already enable the level objects and disable the off objects,
        // before any timing starts.
        Engine.Frame();
        Assert.True(ai.levelObjects[0].activeSelf);
        Assert.False(ai.offObjects[0].activeSelf);
        // The steps of 12.8 s and then 0.3 s bracket the briefing: it is still hidden at 12.8 s.
        // By 13.1 s the briefing and the highlight are on and the cutscene camera is off.
        Engine.Run(12.8f);
        Assert.False(ai.mUI.pnBriefing.activeSelf);
        Engine.Run(0.3f);
        Assert.True(ai.mUI.pnBriefing.activeSelf && ai.highlighted.activeSelf && !ai.cam.activeSelf);
        Assert.Equal(new Vector3(-12542.8f, -241.7994f, -13850.35f), ai.cam.transform.localPosition);
        Assert.Equal(-251.19f, ai.bridge.transform.localPosition.y);
    }

    [Fact]
    public void LevelTwoAndSixFlightsTheLastEndingInAtAnimEnd()
    {
        Level(2);
        var two = Wire<MissionAI>();
        var six = Wire<MissionAI>();
        int ended = 0;
        six.atAnimEnd.AddListener(() => ended++);
        Engine.Frame();
        // Both flights are started by hand after the first frame. The steps of 45.5 s and then 0.5
        // s put the single atAnimEnd call between 69.6 and 70.1 s of run time.
        two.level2();
        six.level6();
        Engine.Run(24.1f);
        Assert.Equal(new Vector3(1262.6f, 25f, -2404.8f), two.cam.transform.localPosition);
        Engine.Run(45.5f);
        Assert.Equal(0, ended);
        Engine.Run(0.5f);
        Assert.Equal(1, ended);
        Assert.Equal(new Vector3(402.494f, 24.8501f, 2160.367f), six.cam.transform.localPosition);
    }

    [Fact]
    public void ConversationTextIsTypedOut()
    {
        var talk = Wire<firstLevel>();
        talk.conversationPenal1.SetActive(false);
        talk.start = true;
        talk.write = "The bridge is down";
        talk.timeofAnim = 1;
        Engine.Frame();
        Assert.True(talk.conversationPenal1.activeSelf);
        // With timeofAnim 1, the shown text is still a proper prefix of write after 2.6 s and
        // equals it after 3.6 s, so the typing ends inside that window.
        Engine.Run(2.6f);
        Assert.StartsWith(talk.ownerTxt.text, talk.write);
        Assert.InRange(talk.ownerTxt.text.Length, 1, talk.write.Length - 1);
        Engine.Run(1);
        Assert.Equal(talk.write, talk.ownerTxt.text);
    }
}
