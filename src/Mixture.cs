/*
 * Controls a concrete mixer truck whose drum spins constantly, and hands over to other machines
 * depending on the level. Driving into a trigger tagged Destination removes the marker and brakes
 * the truck. On level 5 the truck then parks at newPosition and shows a pulsing unload button,
 * while on level 7 it moves to the pump and shifts the camera. UnloadMixture turns the drum,
 * starts the pour particles and lowers the concrete over 20 s, completing level 5 at the end.
 * SwitchToForkLifter and SwitchToCrane are public coroutines that place the next machine at a
 * marker object and swap the active controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using com.ootii.Cameras;
using UnityStandardAssets.Cameras;

public class Mixture : MonoBehaviour
{
    public GameObject rotatePart;
    [Header("Mixture Controlls")]
    public float speed = 10.0f;
    public GameObject btnUnlod;
    public GameObject fillingParticles;
    public GameObject controls;
    public GameObject thrower;
    public GameObject fillingConcrete;
    public Transform newPosition;
    bool moveRight = true;

    [Header("Switch to pump")]
    public GameObject pump;
    public GameObject level7NewPosition;
    public GameObject pumpFillingObject;
    public GameObject camFollwPart;
    public GameObject pumpControls;

    [Header("Switch to ForkLifter")]
    public GameObject forkLifter;
    public GameObject forkLifterContrls;
    public GameObject forLifterPosition;
    public GameObject mixtureControls;
    public GameObject loader;
    public GameObject loaderPosition;
    public GameObject activForForklifter;

    [Header("Switch to Crane")]
    public GameObject crane;
    public GameObject craneFreak;
    public GameObject cranControls;
    public GameObject cranPosition;
    public GameObject placer;
    public GameObject activeObjects;

    private void Start()
    {
        if (Preferences.Instance.Level == 4)
        {
            thrower.SetActive(true);
        }

        if (Preferences.Instance.Level == 9)
        {
            fillingParticles.SetActive(true);
        }
    }

    private void Update()
    {
        // Turns 50 degrees per second around X on every frame whatever the truck is doing;
        // multiplying by deltaTime keeps the rate independent of frame rate.
        rotatePart.transform.Rotate(Vector3.right * 50 * Time.deltaTime);
    }

    public void UnloadMixture()
    {
        // The button is hidden before the tween starts, so it cannot be pressed again during the
        // pour.
        btnUnlod.SetActive(false);
        rotatePart.transform.DOLocalRotate(new Vector3(0,270, 40), 2, RotateMode.Fast).OnComplete(() => 
        {
            fillingParticles.SetActive(true);
            // The pour lasts 20 s, and level 5 completes only when the concrete reaches local Y
            // -2.22.
            fillingConcrete.gameObject.transform.DOLocalMoveY(-2.22f, 20).OnComplete(() => 
            {
                if(Preferences.Instance.Level == 5)
                {
                    FindObjectOfType<GameManager>().LevelComplete();
                }
            });
        });
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            Destroy(other.gameObject);
            gameObject.GetComponent<Rigidbody>().drag = 200;

            if (Preferences.Instance.Level == 5)
            {
                // Invoke finds ParkMixture by its name string, so renaming that method would stop
                // parking without a compile error.
                Invoke("ParkMixture", 1.5f);
            }
            else if (Preferences.Instance.Level == 7)
            {
                StartCoroutine(SwitchToPump());
            }
        }
        
    }

    void ParkMixture()
    {
        controls.SetActive(true);
        BlinkingButton();
        // Snaps the truck to the parking marker's position and rotation instead of driving it
        // there.
        gameObject.transform.position = newPosition.transform.position;
        gameObject.transform.rotation = newPosition.transform.rotation;
    }

    void BlinkingButton()
    {
        // Each pulse scales to 0.9 in 0.5 s and back to 1 in 0.5 s, then restarts itself from the
        // completion callback, so one call gives an endless 1 s cycle.
        btnUnlod.transform.DOScale(0.9f, 0.5f).OnComplete(() => btnUnlod.transform.DOScale(1, 0.5f).OnComplete(() => BlinkingButton()));
    }
    public IEnumerator SwitchToPump()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.transform.position = level7NewPosition.transform.position;
        gameObject.transform.rotation = level7NewPosition.transform.rotation;
        // The camera frames the pump's filling point during the 5 s pour and the 1.5 s pause, then
        // moves to camFollwPart when the pump controls appear.
        FindObjectOfType<CameraController>().Anchor = pumpFillingObject.transform;

        fillingParticles.SetActive(true);
        yield return new WaitForSeconds(5);

        yield return new WaitForSeconds(1.5f);
        pumpControls.SetActive(true);
        FindObjectOfType<CameraController>().Anchor = camFollwPart.transform;
    }

    public IEnumerator SwitchToForkLifter()
    {
        yield return new WaitForSeconds(2.5f);
        // Control passes from the truck's RCC controller to the forklift's before the scene
        // objects are repositioned.
        forkLifter.GetComponent<RCC_CarControllerV3>().canControl = true;
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;

        forkLifterContrls.SetActive(true);
        mixtureControls.SetActive(false);
        activForForklifter.SetActive(true);
        loader.transform.position = loaderPosition.transform.position;
        loader.transform.rotation = loaderPosition.transform.rotation;
        forkLifter.transform.position = forLifterPosition.transform.position;
        forkLifter.transform.rotation = forLifterPosition.transform.rotation;
        //Just activating forklifter
        forkLifter.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        // This handover uses FreeLookCam from the standard assets, not the ootii CameraController
        // that the pump handover uses.
        FindObjectOfType<FreeLookCam>().SetTarget(forkLifter.transform);
    }

    public IEnumerator SwitchToCrane()
    {
        yield return new WaitForSeconds(2.5f);
        crane.transform.position = cranPosition.transform.position;
        crane.transform.rotation = cranPosition.transform.rotation;
        mixtureControls.SetActive(false);
        craneFreak.SetActive(true);
        cranControls.SetActive(true);
        placer.SetActive(true);
        activeObjects.SetActive(true);
        // Deactivating the truck last also stops its drum spin and its trigger handling.
        gameObject.SetActive(false);
    }
}
