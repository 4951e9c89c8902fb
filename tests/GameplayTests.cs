/*
 * Covers the game manager's flow: the fade-in on start, camera cycling, pause and resume, game
 * over and level complete with unlocking. It also covers scene changes for next, replay and main
 * menu, the black-screen event sequence and the small enable, disable and start relay components.
 * Most tests build a fresh manager and let one frame run so its start logic happens. They then
 * check panels, time and Preferences after precise time steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : World
{
    [Fact]
    public void StartFadesInTheSelectedLevelAndCyclesInnerArmOuter()
    {
        // Level 3 must activate only the third of the first four Levels entries.
        Level(3);
        var gm = Manager();
        Engine.Frame();
        // The black screen starts fully opaque and its object is inactive by 1.6 s.
        Assert.Equal(1, gm.blkScreen.color.a);
        Assert.Equal(new[] { false, false, true, false }, gm.levelManager.Levels.Take(4).Select(l => l.activeSelf));
        Engine.Run(1.6f);
        Assert.False(gm.blkScreen.gameObject.activeSelf);
        var cams = new List<string>();
        // Four calls to CameraOnOff cycle inner, arm, outer and back to inner. The flags are
        // recorded in that order.
        for (int i = 0; i < 4; i++)
        {
            gm.CameraOnOff();
            cams.Add(string.Concat(new[] { gm.camInner, gm.camArm, gm.camOuter }.Select(c => c.activeSelf ? 1 : 0)));
        }
        Assert.Equal(new[] { "100", "010", "001", "100" }, cams);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        var gm = Manager();
        Engine.Frame();
        gm.btn_pause();
        // While paused, Time.time stops advancing and the audio listener is off. Resume restores
        // both and shows the gameplay panel.
        float paused = Time.time;
        Engine.Run(1);
        Assert.Equal(paused, Time.time);
        Assert.True(gm.pnPause.activeSelf);
        Assert.False(Object.FindObjectOfType<AudioListener>().enabled);
        gm.btn_resume();
        Engine.Run(1);
        Assert.True(Time.time > paused);
        Assert.True(Object.FindObjectOfType<AudioListener>().enabled);
        Assert.True(gm.pnGamePlay.activeSelf);
    }

    [Fact]
    public void GameOverShowsItsPanelTwoSecondsAfterTheFirstCall()
    {
        var gm = Manager();
        Engine.Frame();
        gm.GameOver();
        // The game-over panel appears between 1.9 and 2.1 s after GameOver, and the gameplay panel
        // is hidden.
        Engine.Run(1.9f);
        Assert.False(gm.pnGameOver.activeSelf);
        Engine.Run(0.2f);
        Assert.True(gm.pnGameOver.activeSelf);
        Assert.False(gm.pnGamePlay.activeSelf);
    }

    [Fact]
    public void GameOverNeverFollowsACompletedLevelNorPauses()
    {
        var gm = Manager();
        Engine.Frame();
        // Once the level is complete, a later GameOver and a pause have no visible effect, even
        // after 3 s.
        gm.LevelComplete();
        gm.GameOver();
        gm.btn_pause();
        Engine.Run(3);
        Assert.False(gm.pnGameOver.activeSelf);
        Assert.False(gm.pnPause.activeSelf);
    }

    [Fact]
    public void LevelCompleteShowsItsPanelOnceAndUnlocksTheNextLevel()
    {
        var gm = Manager();
        Engine.Frame();
        gm.LevelComplete();
        Assert.True(gm.pnLevelComplete.activeSelf);
        Assert.True(gm.nextButton.activeSelf);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
        // The panel is hidden and LevelComplete is called again. The panel stays hidden and
        // LevelUnlock stays at 2, which shows the second call does nothing.
        gm.pnLevelComplete.SetActive(false);
        gm.LevelComplete();
        Assert.False(gm.pnLevelComplete.activeSelf);
        Assert.Equal(2, Preferences.Instance.LevelUnlock);
    }

    /// <summary>
    /// Rows are level played, stored unlock, expected unlock and Next shown. Level 7 with 7
    /// unlocked gives 8. Level 8 with 8 gives 9 but hides Next. Level 10 stays 10. Level 3 with 5
    /// unlocked leaves 5, so only the highest level raises it.
    /// </summary>
    [Theory]
    [InlineData(7, 7, 8, true)]
    [InlineData(8, 8, 9, false)]
    [InlineData(10, 10, 10, false)]
    [InlineData(3, 5, 5, true)]
    public void UnlockFollowsOnlyTheHighestLevelUpToTenAndNextHidesFromEight(int level, int unlocked, int expected, bool next)
    {
        Level(level);
        Preferences.Instance.LevelUnlock = unlocked;
        var gm = Manager();
        gm.LevelComplete();
        Assert.Equal(expected, Preferences.Instance.LevelUnlock);
        Assert.Equal(next, gm.nextButton.activeSelf);
    }

    [Fact]
    public void NextAdvancesBelowTheLastLevelAndLoadsTheLoadingScene()
    {
        Engine.Scene("LoadingScene", () => { });
        var gm = Manager();
        // From level 9, Next stores 10. A second Next leaves it at 10, and the scene load happens
        // on the following frame, not inside the call.
        Level(9);
        gm.btn_Next();
        Assert.Equal(10, Preferences.Instance.Level);
        gm.btn_Next();
        Assert.Equal(10, Preferences.Instance.Level);
        Engine.Frame();
        Assert.Equal("LoadingScene", Engine.scene);
    }

    [Fact]
    public void ReplayReloadsAndMainMenuWaitsHalfASecondBehindTheWaitPanel()
    {
        Engine.Scene("LoadingScene", () => { });
        Engine.Scene("mainMenu", () => { });
        // Replay loads LoadingScene on the next frame.
        Manager().btn_Replay();
        Engine.Frame();
        Assert.Equal("LoadingScene", Engine.scene);
        var gm = Manager();
        Engine.Frame();
        // Main menu is called with the game paused. It must still show the wait panel and switch
        // to mainMenu between 0.4 and 0.6 s later.
        gm.btn_pause();
        gm.btn_MainMenu();
        Assert.True(gm.pnPleaseWait.activeSelf);
        Engine.Run(0.4f);
        Assert.Equal("LoadingScene", Engine.scene);
        Engine.Run(0.2f);
        Assert.Equal("mainMenu", Engine.scene);
    }

    [Fact]
    public void BlackScreenRunsBeforeThenMiddleWhenBlackThenAfterWhenClear()
    {
        var gm = Manager();
        var handler = Go().AddComponent<BlackScreenHandler>();
        // With allowstart false, nothing happens until blackscrren is called at 2 s.
        handler.allowstart = false;
        var seen = new List<string>();
        handler.before.AddListener(() => seen.Add("before"));
        handler.Middle.AddListener(() => seen.Add("middle " + gm.blkScreen.color.a));
        handler.after.AddListener(() => seen.Add("after " + gm.blkScreen.gameObject.activeSelf));
        Engine.Run(2);
        handler.blackscrren();
        Engine.Run(3.9f);
        // By 3.9 s, before has fired and middle has fired with alpha 1. After fires by 4.1 s, once
        // the black-screen object is inactive.
        Assert.Equal(new[] { "before", "middle 1" }, seen);
        Engine.Run(0.2f);
        Assert.Equal("after False", seen[2]);
    }

    [Fact]
    public void RelaysFireOnEnableOnDisableAndOnStart()
    {
        GameObject g = null;
        var fired = new List<string>();
        // Listeners are attached inside Build, before the first frame, so the first enable and
        // start are recorded.
        Engine.Build(() =>
        {
            g = Go();
            g.AddComponent<onenable>().managerevent.AddListener(() => fired.Add("enable"));
            g.AddComponent<ondisable>().managerevent.AddListener(() => fired.Add("disable"));
            g.AddComponent<onstart>().managerevent.AddListener(() => fired.Add("start"));
        });
        Engine.Frame();
        g.SetActive(false);
        g.SetActive(true);
        Engine.Frame();
        Object.Destroy(g);
        Engine.Frame();
        // The expected order is enable and start on the first frame, then disable and enable from
        // the toggle, with no second start, then disable on destroy.
        Assert.Equal(new[] { "enable", "start", "disable", "enable", "disable" }, fired);
    }
}
