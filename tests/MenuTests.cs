/*
 * Checks the main menu's panel switching, ad and quit calls and locked level choice. It also
 * checks the loading screen's timing before it opens a scene. Engine.scene stays null until a load
 * happens on a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void MenuPanelsAdsAndLevelPick()
    {
        Engine.Scene("LoadingScene", () => { });
        var menu = Wire<MainMenuUI>();
        menu.panelLevel.SetActive(false);
        Engine.Frame();
        menu.btn_Play();
        Assert.True(menu.panelLevel.activeSelf && !menu.MainMenu.activeSelf);
        Assert.True(menu.GetComponent<AudioSource>().isPlaying);
        menu.btn_help();
        Assert.True(menu.helpScreen.activeSelf);
        menu.btn_help_Back();
        Assert.True(menu.MainMenu.activeSelf && !menu.helpScreen.activeSelf);
        menu.btn_Exit();
        Assert.True(menu.exit_Panel.activeSelf);
        menu.btn_Exit_No();
        Assert.False(menu.exit_Panel.activeSelf);
        menu.btn_Exit_Yes();
        Assert.True(Engine.quitRequested);
        menu.btn_More_Fun();
        menu.btn_RateUs();
        Assert.Equal(new[] { "MoreFunURL()", "RateUsURL()" }, ConsoliAds.Instance.calls.TakeLast(2));

        Preferences.Instance.LevelUnlock = 2;
        // Level 3 is above LevelUnlock 2, so it loads nothing. Level 2 loads LoadingScene and
        // stores 2 as the chosen level.
        menu.btn_Level(3);
        Engine.Frame();
        Assert.Null(Engine.scene);
        menu.btn_Level(2);
        Engine.Frame();
        Assert.Equal("LoadingScene", Engine.scene);
        Assert.Equal(2, Preferences.Instance.Level);
    }

    [Fact]
    public void LoadingOpensTheSceneOnlyWhenBothBarsAreFullBehindTheBlackImage()
    {
        Engine.Scene("gameplay", () => { });
        var loading = Wire<Loading>();
        loading.blackImage.gameObject.SetActive(false);
        loading.level = "gameplay";
        Engine.Frame();
        Assert.Contains("ShowInterstitial(1)", ConsoliAds.Instance.calls);
        // At 8.9 s the Image bar is full but fill is not, and no scene has opened. By 9.05 s the
        // black image shows, and the scene opens between 9.05 and 9.3 s.
        Engine.Run(8.9f);
        Assert.Equal(1, loading.Image.fillAmount);
        Assert.True(loading.fill.fillAmount < 1);
        Assert.Null(Engine.scene);
        Engine.Run(0.15f);
        Assert.True(loading.blackImage.gameObject.activeSelf);
        Assert.Null(Engine.scene);
        Engine.Run(0.25f);
        Assert.Equal("gameplay", Engine.scene);
    }
}
