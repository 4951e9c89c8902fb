/*
 * Shows a conversation panel and types a stored line into ownerTxt with a DOTween text tween. This
 * runs at Start when start is set, or whenever StartAnim is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class firstLevel : MonoBehaviour
{
    public GameObject conversationPenal1;
    public Text ownerTxt;
    public GameManager gm;
    string story ;
    public string write;
    public bool switchTxt = true;
    private bool skipConv = true;
    private bool complete = true;
    public bool start;
    public float timeofAnim;
    void Start()
    {
        if (start)
        {
            complete = true;
            // Time scale is reset to 1 so that the scaled 2-second wait in Conversation runs.
            Time.timeScale = 1f;
            conversationPenal1.SetActive(true);
            StartCoroutine(Conversation());

        }
    }
    void Update()
    {

    }

    public void StartAnim()
    {
        complete = true;
        Time.timeScale = 1f;
        conversationPenal1.SetActive(true);
        StartCoroutine(Conversation());
    }

    IEnumerator TypeText(string msg, int id, float time,float printtime)
    {
        yield return new WaitForSeconds(time);
        // Only id 1 types. The text is cleared over 0.1 seconds first, then msg is typed over
        // printtime with a linear ease.
        if (id == 1)
        {
            ownerTxt.DOKill();
            ownerTxt.DOText(string.Empty, 0.1f, true, ScrambleMode.None, null).SetEase(Ease.Linear).OnComplete(() => {
                ownerTxt.DOText(msg, printtime, true, ScrambleMode.None, null).SetEase(Ease.Linear);

            });
        }
    }

    IEnumerator Conversation()
    {
        yield return new WaitForSeconds(2f);
        story = write;
        StartCoroutine(TypeText(story, 1, 0f,timeofAnim));
    }

}
