/*
 * Runs one level's UI and flow: on start it fades a black overlay out and finds a LevelManager if
 * none is assigned. Buttons cycle three cameras, pause or resume by freezing Time.timeScale and
 * muting the AudioListener, and leave through LoadingScene or the main menu. GameOver and
 * LevelComplete each act only once per scene load, with game over ignored after completion.
 * Completion advances the unlocked level stored in Preferences, and ConsoliAds ad calls go with
 * pause, game over and completion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour {
	public MissionUI mUI;
	public GameObject driveControls;
	public GameObject pnLevelComplete;
	public GameObject pnGamePlay;
	public GameObject pnGameOver;
	public GameObject pnPause;
	public GameObject nextButton;
	public GameObject pnPleaseWait;
	public GameObject btnReplay;

	[Header("Camera")]
	public GameObject camInner, camOuter, camArm;
	/// <summary>
	/// Holds the camera the next CameraOnOff call will switch to, not the one showing: 1 shows
	/// inner, 2 arm, 3 outer. Starting at 1 makes the first press show the inner camera.
	/// </summary>
	int cam = 1;

	public LevelManager levelManager;

	bool isCompleted, isOver;

	public AudioClip buttonClick, levelCompletSound;
	public AudioSource audioSource;

	public UnityEngine.UI.Image blkScreen;

    private bool levelCompleteShown;
    // Use this for initialization
    void Start () {
		ConsoliAds.Instance.HideBanner();

		levelCompleteShown = false;
		startblackScreen ();
		AudioListener.pause = false;
		if(!levelManager){
			levelManager = FindObjectOfType<LevelManager>();
		}
	}

	void Awake(){

	}

	/// <summary>
	/// Each call leaves exactly one of the three camera objects active and moves cam round 1→2→3→1.
	/// </summary>
	public void CameraOnOff()
	{
		if (cam == 1)
		{
			camInner.SetActive(true);
			camOuter.SetActive(false);
			camArm.SetActive(false);
			cam = 2;

		}
		else if (cam == 2)
		{
			camOuter.SetActive(false);
			camInner.SetActive(false);
			camArm.SetActive(true);
			cam = 3;

		}
		else if (cam == 3)
		{
			camOuter.SetActive(true);
			camInner.SetActive(false);
			camArm.SetActive(false);
			cam = 1;
		}
	}


	/// <summary>
	/// Snaps the overlay transparent, fades it to opaque over 1 s, waits 0.5 s, then fades out over
	/// 1 s and hides it, about 2.5 s in all.
	/// </summary>
	public void blackScreen(){
		blkScreen.DOFade (0, 0);
		blkScreen.gameObject.SetActive(true);
		blkScreen.DOFade (1, 1).SetEase (Ease.Linear).OnComplete (() => {
			blkScreen.DOFade (0, 1).SetEase (Ease.Linear).SetDelay (0.5f).OnComplete (() => {blkScreen.gameObject.SetActive(false);});
		});	
	}

	/// <summary>
	/// Starts fully opaque and fades out after a 0.5 s delay, so the level appears from black.
	/// </summary>
	public void startblackScreen(){
		blkScreen.DOFade (1, 0);
		blkScreen.gameObject.SetActive(true);
		blkScreen.DOFade (0, 1).SetEase (Ease.Linear).SetDelay (0.5f).OnComplete (() => {blkScreen.gameObject.SetActive(false);});
	}


	public void btn_Next()
	{
		// Time.timeScale is global and outlives scene loads, so a paused value would carry into
		// the next level.
		Time.timeScale = 1;
		// Clamped so Level never goes past Levels.Length: with 10 levels, Level 10 stays 10 and
		// the same level loads again.
		if (Preferences.Instance.Level < levelManager.Levels.Length)
		{
			Preferences.Instance.Level++;
		}
		Application.LoadLevel("LoadingScene");
	}

	public void btn_MainMenu()
	{
		StartCoroutine(lateMenuGo());
		ConsoliAds.Instance.HideBanner();
	}

	/// <summary>
	/// Restores time scale before waiting, because WaitForSeconds counts scaled time and would
	/// never finish at timeScale 0.
	/// </summary>
	IEnumerator lateMenuGo()
	{
		pnPleaseWait.SetActive(true);
		Time.timeScale = 1;
		yield return new WaitForSeconds(.5f);
		Application.LoadLevel("mainMenu");
	}

	public void btn_Replay()
	{
		Application.LoadLevel("LoadingScene");
	}

	public void btn_pause()
	{
		// A completed level can't be paused, so the pause panel never covers the level-complete
		// panel.
		if (isCompleted)
			return;

		Time.timeScale = 0;

		pnGamePlay.SetActive(false);
		pnPause.SetActive(true);
		FindObjectOfType<AudioListener>().enabled = false;

		ConsoliAds.Instance.LoadRewarded(2);
		ConsoliAds.Instance.ShowRewardedVideo(2);
		ConsoliAds.Instance.ShowBanner(2);
	}

	public void btn_resume()
	{
		Time.timeScale = 1;

		pnGamePlay.SetActive(true);
		pnPause.SetActive(false);
		FindObjectOfType<AudioListener>().enabled = true;

		ConsoliAds.Instance.HideBanner();
	}

	public void btn_moreFun()
	{
		audioSource.PlayOneShot(buttonClick);
	}

	public void btn_rate_Now()
	{
		audioSource.PlayOneShot(buttonClick);
	}

	public void GameOver()
	{
		// isOver latches on the first call, and every later call returns here.
		if (!isOver)
			isOver = true;
		else
			return;

		Debug.Log("Game Over Fun");
		// isOver is already set, so a completed level also blocks any later game over.
		if (isCompleted)
			return;
		
		StartCoroutine(waitGameOver());
		ConsoliAds.Instance.LoadRewarded(2);
	}

	public void LevelComplete()
	{
        // Guards the panel, the unlock step and the ads so they run once per scene load.
        if (!levelCompleteShown)
        {
            levelCompleteShown = true;
            isCompleted = true;
            pnLevelComplete.SetActive(true);
            if (Preferences.Instance.Level >= 8)
                nextButton.SetActive(false);
			print ("levelcomplete");

				print (Preferences.Instance.LevelUnlock);
				print (Preferences.Instance.Level);
				// Unlock only moves when the highest unlocked level is finished, capped at 10:
				// finishing level 3 with LevelUnlock 3 makes it 4, while replaying level 2 leaves
				// it at 3.
				if (Preferences.Instance.Level == Preferences.Instance.LevelUnlock) {
					if (Preferences.Instance.LevelUnlock<10) {
						print ("prefs");
						Preferences.Instance.LevelUnlock+=1;
					}
			}

						ConsoliAds.Instance.ShowInterstitial(2);
						ConsoliAds.Instance.ShowBanner (2);
        }

    }

	IEnumerator waitGameOver()
	{
		// Counts scaled game time, so play keeps running for 2 s before the game-over panel
		// replaces the gameplay UI.
		yield return new WaitForSeconds(2f);
		pnGameOver.SetActive(true);
		pnGamePlay.SetActive(false);

		ConsoliAds.Instance.ShowRewardedVideo(2);
		ConsoliAds.Instance.ShowBanner(2);
	}

}
