/*
 * Runs the front loader's tasks and its hand-over to other machines. In levels 5 and 8 it counts
 * PickAble objects at start. The Destroy and Break methods, called from outside with the hit
 * object, spawn debris and decrement that shared counter, and set counter values trigger staged
 * events. Coroutines then pass driving, the camera and the controls to the excavator or the
 * forklift. Three button handlers cycle the bucket through load, unload and rest poses with
 * tweens, and exhaust particles follow the gas input.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.Cameras;
using System.Collections;

public class FrontLoader : MonoBehaviour
{
    [Header("Controls")]
    public GameObject front;
    public GameObject hand;

    public GameObject btnLoad;
    public GameObject btnUnload;
    public GameObject btnNormal;

    public float frontAngleMax;
    public float frontAngleMin;
    public float handAngleMax;
    public float handAngleMin;

    public GameObject driveControls;
    

    public GameObject bricksPrefab;
    public GameObject breakStonePrefab;
    public GameObject woodPrefab;
    public GameObject woodParts;
    public GameObject silencerParticles;
    public GameObject[] objects;
    public Transform level8Position;
    public int totalObject;

    [Header("Switch to Loader")]
    public GameObject excvator;
    public GameObject excvatorControls;
    public GameObject excvatorCharacter;
    public GameObject stones;

    [Header("Switch to ForkLifter")]
    public GameObject forkLifter;
    public GameObject forkLifterControls;
    public GameObject frontLoaderControls;
    public GameObject deactiveObjects;
    public GameObject forkLifterPosition;



    void Start()
    {
        // Only levels 5 and 8 use the object counter. In level 8 the loader is first moved to its
        // start marker.
        if (Preferences.Instance.Level == 5 || Preferences.Instance.Level==8)
        {
            if(Preferences.Instance.Level==8)
            {
                gameObject.transform.position = level8Position.transform.position;
                gameObject.transform.rotation = level8Position.transform.rotation;
            }
            objects = GameObject.FindGameObjectsWithTag("PickAble");
            totalObject = objects.Length;
        }
    }

   

    public void DestroyWalls(GameObject other)
    {
        Instantiate(bricksPrefab, other.transform.position, Quaternion.identity);
        Destroy(other.gameObject);
        // At level 5 the wood parts appear 2.5 seconds after the counter reaches exactly 4, for
        // example after six walls from a count of 10.
        totalObject--;
        if (Preferences.Instance.Level == 5 && totalObject == 4)
        {
            StartCoroutine(ShowInstructions());
        }
    }
    IEnumerator ShowInstructions()
    {
        yield return new WaitForSeconds(2.5f);
        woodParts.SetActive(true);
        
    }
    public void DestroyWood(GameObject other)
    {
        GameObject g = Instantiate(woodPrefab, other.transform.position, Quaternion.identity);
        Destroy(g, 2f);
        Destroy(other.gameObject);
        totalObject--;
        // The switch fires only on exactly -2, so from a count of 1 it takes three wood pieces.
        if (totalObject == -2)
        {

            StartCoroutine(SwitchToExcvator());
        }
    }
    public void BreakStones(GameObject other)
    {
        // Destroy takes effect at the end of the frame, so the position read on the next line is
        // still valid.
        Destroy(other.gameObject);
        totalObject--;
        Instantiate(breakStonePrefab, other.transform.position, Quaternion.identity);
    }
    /// <summary>
    /// After 2 seconds the controls, camera target and excavator objects are handed over. PickAble
    /// objects are collected again for the excavator stage.
    /// </summary>
    IEnumerator SwitchToExcvator()
    {
        yield return new WaitForSeconds(2f);
        driveControls.SetActive(true);
        frontLoaderControls.SetActive(false);
        FindObjectOfType<FreeLookCam>().SetTarget(excvator.transform);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        excvator.GetComponent<RCC_CarControllerV3>().canControl = true;
        excvatorControls.SetActive(true);
        excvatorCharacter.SetActive(true);
        stones.SetActive(true);
        objects = GameObject.FindGameObjectsWithTag("PickAble");

    }
    public void SwitchToForkLifter()
    {
        // Recounts PickAble objects and passes the total to the PalletJack before the delayed
        // switch.
        totalObject = GameObject.FindGameObjectsWithTag("PickAble").Length;
        forkLifter.GetComponent<PalletJack>().totalObjects = totalObject;
        StartCoroutine(WaitToSwitchToForLifter());
    }
    IEnumerator WaitToSwitchToForLifter()
    {
        yield return new WaitForSeconds(2.5f);
        driveControls.SetActive(true);

        forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
        forkLifter.transform.GetChild(0).gameObject.SetActive(true);
        if (Preferences.Instance.Level == 8)
        {
            forkLifter.transform.position = forkLifterPosition.transform.position;
            forkLifter.transform.rotation = forkLifterPosition.transform.rotation;
        }
        // Disables the loader's first child and its driving input, then points the camera at the
        // forklift.
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        FindObjectOfType<FreeLookCam>().SetTarget(forkLifter.transform);
        forkLifterControls.SetActive(true);
        frontLoaderControls.SetActive(false);
        deactiveObjects.SetActive(true);
    }
    void FixedUpdate()
    {
        // Exhaust particles show whenever gas input is nonzero.
        if (gameObject.GetComponent<RCC_CarControllerV3>().gasInput == 0)
        {
            silencerParticles.SetActive(false);
        }
        else
        {
          silencerParticles.SetActive(true);
        }

    }

    /// <summary>
    /// Button cycle: each handler hides its own button and shows the next, going from Load to
    /// Unload to Normal and back to Load.
    /// </summary>
    public void LoadFront()
    {
        btnUnload.SetActive(true);
        btnLoad.SetActive(false);
        // Tilts the front to frontAngleMin about x over 2 seconds.
        front.transform.DOLocalRotate(new Vector3(frontAngleMin, 0, 0), 2).OnComplete(() =>
        {

        });


    }

    public void UnloadFront()
    {
        btnUnload.SetActive(false);
        btnNormal.SetActive(true);
        // Rotates the hand to handAngleMax about z over 2 seconds.
        hand.transform.DOLocalRotate(new Vector3(0, 0, handAngleMax), 2).OnComplete(() =>
        {

        });
    }

    public void Normal()
    {
        btnNormal.SetActive(false);
        btnLoad.SetActive(true);
        // Both parts return to zero rotation over 2 seconds.
        hand.transform.DOLocalRotate(new Vector3(0, 0, 0), 2);
        front.transform.DOLocalRotate(new Vector3(0, 0, 0), 2).OnComplete(() =>
        {

        });
    }
}
