/*
 * Fades GameManager's blkScreen to black and back, invoking before, Middle and after at each
 * stage; Start finds the GameManager first and runs the fade when allowstart is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class BlackScreenHandler : MonoBehaviour
{
    public UnityEvent before;
    public UnityEvent Middle;
    public UnityEvent after;

    public GameManager gm;

    public bool resetblack;

    public float delaytime = 1;
    public float speed = 1f;
    public float beforeDelay = 1f;

    public bool allowstart = true;
    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        if (allowstart)
        {
            blackscrren();
        }


    }


    public void blackscrren()
    {
        // A zero-length fade to alpha 0 makes the screen transparent before it is shown, so it can
        // fade in from clear.
        gm.blkScreen.DOFade(0f, 0f).SetEase(Ease.Linear);
        before.Invoke();
        gm.blkScreen.gameObject.SetActive(true);

        // Timeline: wait beforeDelay, fade in over speed, Middle while black, hold delaytime, fade
        // out over speed. With the defaults that is 1+1+1+1 = 4 seconds.
        gm.blkScreen.DOFade(1, speed).SetEase(Ease.Linear).SetDelay(beforeDelay).OnComplete(() =>
        {
            Middle.Invoke();
            gm.blkScreen.DOFade(0f, speed).SetEase(Ease.Linear).SetDelay(delaytime).OnComplete(() =>
            {
                gm.blkScreen.gameObject.SetActive(false);
                after.Invoke();

            });






        });



    }
}
