/*
 * Drives the main menu: buttons switch between the menu, level select, help and exit panels, each
 * playing a click. Picking an unlocked level stores it in Preferences and loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainMenuUI : MonoBehaviour
{
    public AudioClip BtnClickClip;
    private AudioSource srcBtnClick;

    public GameObject MainMenu;
	public GameObject panelLevel;
	public GameObject helpScreen;
	public GameObject exit_Panel;
	public GameObject exit;
	public GameObject btn1;
	public GameObject btn2;

    void Start()
    {
        // The click source is added at runtime on this object, so none has to be set up in the
        // editor.
        srcBtnClick = gameObject.AddComponent<AudioSource>();

		AudioListener.pause = false;

		// Time scale and audio pause are global, so both are reset in case an earlier scene left
		// them frozen.
		Time.timeScale = 1;
		ConsoliAds.Instance.ShowBanner(0);
    }

    public void btn_Play()
    {
        PlaySound();
		MainMenu.SetActive(false);
		panelLevel.SetActive(true);

		ConsoliAds.Instance.HideBanner();
    }

    /// <summary>
    /// Level panel button: a level up to Preferences.Instance.LevelUnlock is selected and loads;
    /// a locked one loads nothing.
    /// </summary>
    public void btn_Level(int level)
    {
        PlaySound();
        // With LevelUnlock 4, buttons 1 to 4 load and 5 does nothing.
        if (level <= Preferences.Instance.LevelUnlock)
        {
            Preferences.Instance.Level = level;
            Application.LoadLevel("LoadingScene");
        }
    }

    public void btn_RemoveAds()
    {
        PlaySound();
    }

    public void btn_help()
    {
		PlaySound();
		MainMenu.SetActive(false);
		helpScreen.SetActive(true);
    }

	public void btn_help_Back()
	{
		PlaySound();
		MainMenu.SetActive(true);
		helpScreen.SetActive(false);
	}

	public void btn_More_Fun()
    {
        PlaySound();
			ConsoliAds.Instance.MoreFunURL();
    }

    public void btn_RateUs()
    {
        PlaySound();
		ConsoliAds.Instance.RateUsURL();
    }

	public void btn_Exit()
	{
		PlaySound();
		exit_Panel.SetActive(true);
	}

    public void btn_Exit_Yes()
    {
        PlaySound();
        Application.Quit();
    }

	public void btn_Exit_No()
	{
		PlaySound();
		exit_Panel.SetActive(false);
		MainMenu.SetActive(true);
	}

    /// <summary>
    /// Play restarts this single source, so a fast second click cuts off the first instead of
    /// overlapping.
    /// </summary>
    public void PlaySound()
    {
        srcBtnClick.clip = BtnClickClip;
        srcBtnClick.Play();
    }
    /// <summary>
    /// Static, so its value lasts across scene loads for the whole run.
    /// </summary>
    public static bool firstLoad = false;
}
