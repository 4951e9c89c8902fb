/*
 * Drives a tipping trailer vehicle through a scripted handover to other machines. Reaching a
 * trigger tagged Destination brakes it, and on level 1 it also fills the progress bar and, after a
 * short wait, gives control to the mobile crane. UnloadLoader tilts the trailer and its door with
 * DOTween, holds them, then tilts them back, and on level 1 hands control to the excavator. Each
 * handover coroutine waits, points the shared CameraController anchor at the next machine and
 * enables that machine's RCC controller or control panel. Levels are read from
 * Preferences.Instance.Level at each decision rather than cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Cameras;
using DG.Tweening;

public class Loader : MonoBehaviour
{
    [Header("Controlls")]
    public GameObject trailer;
    public GameObject trailerDoor;
    public GameObject SilencerParticles;

    [Header("For other Tasks")]
    public GameObject thrower;
    public GameObject level1Pillars;

    //For LEVEL 4
    bool moveSandTexture;
    int randomNumber;
    int objectCount;
    public GameObject level4GroundSand;

    [Header("Switch to Mobile Crane")]
    public GameObject mobileCrane;
    public GameObject activatedObjects;
    public GameObject mobileCraneControls;

    [Header("Switch to Tower Crane")]
    public GameObject towerCraneControls;
    
    [Header("Switch to Forklifter")]
    public GameObject forkLifter;
    public GameObject newPosition;

    [Header("Switch to Excvator")]
    public GameObject excvator;
    public GameObject excvatorControls;

    private void Start()
    {
        // The pillars are shown only on level 1, and WaitToMobileCrane hides them again once the
        // crane takes over.
        if (Preferences.Instance.Level==1)
        {
            level1Pillars.SetActive(true);
        }
    }

    private void Update()
    {
        if (moveSandTexture)
        {
            float y = Time.time * -10;
        }
    }

    public void UnloadLoader()
    {

        trailerDoor.transform.DOLocalRotate(new Vector3(0, -90.00001f, 113), 3, RotateMode.Fast);
        // SetUpdate(true) runs the trailer tween on unscaled time, so it still finishes if
        // Time.timeScale is 0; the door tween has no such flag. The return trip starts only from
        // this tween's completion callback.
        trailer.transform.DOLocalRotate(new Vector3(-48.523f, 0f, 0), 3, RotateMode.Fast).OnComplete(() => StartCoroutine(WaitToEmpty())).SetUpdate(true);

    }

    IEnumerator WaitToEmpty()
    {
        // The trailer stays tipped for 1.5 s, then both parts rotate back to their rest pose over
        // 3 s.
        yield return new WaitForSeconds(1.5f);
        trailerDoor.transform.DOLocalRotate(new Vector3(0, -90.00001f, 0), 3, RotateMode.Fast);
        trailer.transform.DOLocalRotate(new Vector3(0f, 0f, 0), 3, RotateMode.Fast).OnComplete(() =>
        {
            //Next Crane
            //This is for level 1 pillar
            if (Preferences.Instance.Level == 1)
            {
                StartCoroutine(SwitchToExcvator());
            }
        });
    }

    IEnumerator WaitTocomplete()
    {
        yield return new WaitForSeconds(90);

        // Ends the level 90 seconds after the coroutine starts; the GameManager is looked up only
        // at that moment.
        FindObjectOfType<GameManager>().LevelComplete();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            // Destroying the marker lets the trigger fire only once for it, and the very high drag
            // then brings the rigidbody almost to a stop.
            Destroy(other.gameObject);
            gameObject.GetComponent<Rigidbody>().drag = 200;

            if (Preferences.Instance.Level == 1)
            {
                FindObjectOfType<ProgressBar>().Progress(100);
                StartCoroutine(WaitToMobileCrane());
            }
        }
    }

    IEnumerator WaitToMobileCrane()
    {
        yield return new WaitForSeconds(1.5f);
        mobileCrane.GetComponent<RCC_CarControllerV3>().canControl = true;
        // Moving the anchor sends the follow camera to the crane, and enabling canControl makes
        // the crane drivable.
        FindObjectOfType<CameraController>().Anchor = mobileCrane.transform;
        activatedObjects.SetActive(true);
        level1Pillars.SetActive(false);
        mobileCraneControls.SetActive(true);
    }

    IEnumerator SwitchToMobileTowerCrane()
    {
        yield return new WaitForSeconds(1.5f);
        towerCraneControls.SetActive(true);
        gameObject.SetActive(false);
    }

    IEnumerator SwitchToForklifter()
    {
        print("Switch now");
        yield return new WaitForSeconds(2.5f);
        FindObjectOfType<CameraController>().Anchor = forkLifter.transform;
        forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
        //Just activating forklifter
        forkLifter.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    IEnumerator SwitchToExcvator()
    {
        yield return new WaitForSeconds(2.5f);
        FindObjectOfType<CameraController>().Anchor = excvator.transform;
        excvatorControls.SetActive(true);
        // This vehicle's RCC control is switched off and the excavator's switched on before this
        // object deactivates itself.
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;

        excvator.GetComponent<RCC_CarControllerV3>().canControl = true;
        gameObject.SetActive(false);

    }
}
