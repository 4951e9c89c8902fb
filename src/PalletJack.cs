/*
 * Drives a pallet jack's lifter and the one object it carries. Colliding with a "PickAble" object
 * tweens it onto objectPos and parents it to the lifter, and FixedUpdate then raises the lifter.
 * Inside a "Final" trigger the unload button lowers it, and reaching the bottom drops and untags
 * the object. Colliding with the object named "Loader" hands the object over instead; outside
 * levels 3 and 9, SwitchToLoader then moves control and camera to the loader. picked, placed and
 * myObject carry this state between the callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PalletJack : MonoBehaviour
{
    public GameObject lifter;
    public float moveSpeed = 1;
    /// <summary>
    /// Local y limits of the lifter: raising stops at lifterHeightMax, and the carried object is
    /// released at lifterHeightMin.
    /// </summary>
    public float lifterHeightMin = -0.73f;
    public float lifterHeightMax = 0.5f;
    public float heighForRigid = 1.4f;

    /// <summary>
    /// picked blocks new pickups from the moment a pickup starts; placed blocks a second drop and
    /// keeps the unload prompt hidden.
    /// </summary>
    public bool picked;
    public bool placed;
    public GameObject loader;
    public GameObject loaderPlacePos;
    public GameObject level7Position;
    public GameObject driveControls;
    public GameObject btnUnload;
    public int totalObjects;
    public bool moveUp;
    public bool moveDown;
    public GameObject myObject;
    public Transform objectPos;
    [Header("Switch to Loader")]
    public GameObject forkLifterControl;
    public GameObject freeRegCam;
    public GameObject playerCam;
    public GameObject arrows;

    void Start()
    {
        // Counts "PickAble" objects once at start; dropped objects are retagged later, but this
        // count stays the same.
        totalObjects = GameObject.FindGameObjectsWithTag("PickAble").Length;
        if (Preferences.Instance.Level == 7)
        {
            gameObject.transform.position = level7Position.transform.position;
            gameObject.transform.rotation = level7Position.transform.rotation;
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            gameObject.isStatic = true;
        }
    }

    void FixedUpdate()
    {
        // Within this class moveUp and moveDown are only set as an opposite pair, so this early
        // return does not cut off a pending lowering.
        if (moveUp)
        {
            if (lifter.transform.localPosition.y >= lifterHeightMax)
            {
                return;
            }
            // Moves along the lifter's own up axis at moveSpeed units per second; inside
            // FixedUpdate Time.deltaTime gives the fixed step.
            lifter.transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
        }
        if (moveDown)
        {
            if (lifter.transform.localPosition.y <= lifterHeightMin)
            {
                // At the bottom the object is released once: it is unparented and untagged so
                // OnCollisionEnter cannot pick it again, and clearing picked allows the next
                // pickup.
                if (myObject && !placed)
                {
                    myObject.transform.parent = null;
                    myObject.tag = "Untagged";
                    myObject = null;
                    placed = true;
                    btnUnload.SetActive(false);
                    if (picked)
                    {
                        picked = false;
                    }
                }
                return;
            }
            lifter.transform.Translate(Vector3.down * Time.deltaTime * moveSpeed);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // The prompt is re-shown on every physics step the jack stays in "Final" until placed is
        // set.
        if (other.gameObject.name == "Final" && !placed)
        {
            btnUnload.SetActive(true);
        }
    }

    public void Unload()
    {
        moveDown = true;
        moveUp = false;
    }

    public void OnCollisionEnter(Collision other)
    {
        print("Tag " + other.gameObject.tag + "" + "Name: " + other.gameObject.name);
        // picked is set at once, before the one-second tween ends, so contacts during the tween
        // are ignored. The object's BoxCollider is turned off so it stops colliding with the jack.
        if (other.gameObject.tag == "PickAble" && !picked)
        {
            gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
            myObject = other.gameObject;
            myObject.GetComponent<BoxCollider>().enabled = false;
            myObject.transform
                .DORotate(new Vector3(objectPos.transform.eulerAngles.x, objectPos.transform.eulerAngles.y, objectPos.transform.eulerAngles.z), 1f);
            myObject.transform.DOMove(objectPos.transform.position, 1).OnComplete(() =>
            {
                gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;
                myObject.transform.parent = lifter.transform;
                if (myObject.transform.Find("Arrow"))
                {
                    myObject.transform.Find("Arrow").gameObject.SetActive(false);
                }
                moveUp = true;
                moveDown = false;
                // Clearing placed lets the prompt and the drop in FixedUpdate work for this new
                // object.
                placed = false;
            });
            picked = true;
        }
        else if (other.gameObject.tag == "Loader" && other.gameObject.name == "Loader")
        {
            if (myObject != null)
            {
                // The object becomes a child of the loader and tweens to loaderPlacePos. myObject
                // is cleared right after, so later hits on the loader do nothing.
                myObject.transform.parent = other.transform;
                myObject.GetComponent<BoxCollider>().enabled = false;
                myObject.transform.DORotate(new Vector3(loaderPlacePos.transform.eulerAngles.x, loaderPlacePos.transform.eulerAngles.y, loaderPlacePos.transform.eulerAngles.z), 2f);
                myObject.transform.DOMove(loaderPlacePos.transform.position, 1).OnComplete(() =>
                {
                    // On levels 9 and 3 the jack keeps control and can pick again. Other levels
                    // switch to the loader.
                    if (Preferences.Instance.Level == 9 || Preferences.Instance.Level == 3) //Pallet jack only bring object from lift to loader
                    {
                        picked = false;
                    }
                    else
                    {
                        StartCoroutine(SwitchToLoader()); //Switch to Loader Control for rest of this level
                    }
                });
                myObject = null;
            }
        }
        else if (other.gameObject.name == "Truck")
        {
            if (myObject != null)
            {
                // Only drops the reference: the object stays parented to the lifter, and picked
                // stays set.
                myObject = null;
            }
        }
    }

    IEnumerator SwitchToLoader()
    {
        // After two seconds the jack loses control and its first child. Drive controls and arrows
        // appear, and the player camera follows the loader, whose control and first child are
        // enabled.
        yield return new WaitForSeconds(2);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        driveControls.SetActive(true);
        forkLifterControl.SetActive(false);
        freeRegCam.SetActive(false);
        playerCam.SetActive(true);
        playerCam.GetComponent<RCC_Camera>().playerCar = loader.transform;
        arrows.SetActive(true);
        loader.GetComponent<RCC_CarControllerV3>().canControl = true;
        loader.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
    }
}
