/*
 * Fills a progress bar by one step of totalObjects per Progress call and ends the level once the
 * target percentage is reached.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public GameObject progressBar;
    public GameObject zalrefenCredits;
    public GameObject allControls;
    public GameObject craneConstrols;
    public Text progressCount;
    public Image fillImage;
    public int totalObjects;
    private float percentage;
    private int currCount;
    private bool completing;

    private void Start()
    {
        progressBar.SetActive(true);
        currCount = 0;
        percentage = currCount / totalObjects;
        progressCount.text = (percentage + "%");
        fillImage.fillAmount = percentage / 100;
    }

    public void Progress(int completeValue)
    {
        currCount++;
        // Cast before dividing: with totalObjects 4, three calls give 75.
        percentage = ((float)currCount / totalObjects) * 100;
        progressCount.text = percentage.ToString();

        // The fill tweens over 2 seconds and the label follows the animated fill. percentage is
        // already the target value, so the completion check passes from the first update.
        fillImage.DOFillAmount(percentage / 100, 2f).OnUpdate(() =>
        {
            progressCount.text = (int)(fillImage.fillAmount * 100) + "%";
            if (percentage >= completeValue)
            {
                // Level 10 shows the credits and hides the controls instead of completing the
                // level.
                if (Preferences.Instance.Level == 10)
                {
                    zalrefenCredits.SetActive(true);
                    allControls.SetActive(false);
                    craneConstrols.SetActive(false);
                }
                else if (!completing)
                {
                    // Scheduled once, not on every frame of the fill.
                    completing = true;
                    Invoke("WaitInComplete", 2f);
                }
            }
        }).WaitForCompletion();
    }

    void WaitInComplete()
    {
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
