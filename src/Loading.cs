/*
 * Loads the scene named in level in the background while a bar fills over nine seconds. _Loading
 * polls load progress into a second image. FixedUpdate waits for both to finish, then shows the
 * black image and activates the scene 0.2 seconds later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    public Image Image, fill;
    AsyncOperation async;
    public Image blackImage;
    public bool start;
    public string level;
    public int id=1;
    float n;
    int value;
    bool fillFinished = false;
    bool loadFinished = false;
    // Start is called before the first frame update
    void Start()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
        ConsoliAds.Instance.ShowBanner(1);
        fillFinished = false;
        loadFinished = false;
        Time.timeScale = 1;
        // The scene load starts from this zero-length tween's callback.
        fill.DOFillAmount(0,0).OnComplete(() =>
        {
            async = SceneManager.LoadSceneAsync(level);
            // With activation held back, Unity stops progress at 0.9, so _Loading treats 0.9 as
            // finished.
            async.allowSceneActivation = false;
            _Loading();
        });
        fill.DOFillAmount(1, 9).SetEase(Ease.Linear).OnComplete(() =>
        {
            fillFinished = true;
        });

    }

    private void FixedUpdate()
    {
        if(fillFinished && loadFinished)
        {
            // Clearing both flags makes this block run only once.
            fillFinished = false;
            loadFinished = false;
            Invoke("activation", 0.2f);
            Invoke("onblackscreen", 0f);
        }
    }

    void Awake()
    {

    }

    public void _Loading()
    {
        
        if (async.progress >= 0.9f)
        {
            Image.DOFillAmount(1, 0).OnComplete(() =>
            {
                loadFinished = true;
                
            }).WaitForCompletion();
        }
        else
        {
            Image.DOFillAmount(async.progress, 0).OnComplete(() =>
            {
                // A zero delay polls progress again on a later frame until it reaches 0.9.
                Invoke("_Loading", 0f);
            }).WaitForCompletion();
                
        }

        
        
    }
    void activation()
    {
        async.allowSceneActivation = true;
    }

    void onblackscreen()
    {
        blackImage.gameObject.SetActive(true);
    }
}
