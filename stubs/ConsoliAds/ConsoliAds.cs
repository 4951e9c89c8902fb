// Stand-in for the ConsoliAds ads service: it shows nothing and opens nothing; each call is logged.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    /// <summary>
    /// The calls made, e.g. "ShowBanner(2)", cleared by Engine.Reset.
    /// </summary>
    public readonly List<string> calls = new List<string>();

    ConsoliAds()
    {
        Engine.reset += calls.Clear;
    }

    public void ShowBanner(int sceneIndex) => calls.Add("ShowBanner(" + sceneIndex + ")");
    public void HideBanner() => calls.Add("HideBanner()");
    public void LoadRewarded(int sceneIndex) => calls.Add("LoadRewarded(" + sceneIndex + ")");
    public void ShowRewardedVideo(int sceneIndex) => calls.Add("ShowRewardedVideo(" + sceneIndex + ")");
    public void ShowInterstitial(int sceneIndex) => calls.Add("ShowInterstitial(" + sceneIndex + ")");
    public void MoreFunURL() => calls.Add("MoreFunURL()");
    public void RateUsURL() => calls.Add("RateUsURL()");
}
