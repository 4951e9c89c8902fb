/*
 * Stops a driven trailer at a destination marker and, on level 8, hands control to the mobile
 * crane.
 */
using System.Collections;
using com.ootii.Cameras;
using UnityEngine;

public class Trailer : MonoBehaviour
{
    [Header("Switch to pump")]
    public GameObject mobileCrane;
    public GameObject level8NewPosition;
    public GameObject mobileCranControls;
    public GameObject pillars;

    void Start()
    {
    }

    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Destination")
        {
            Destroy(other.gameObject);
            // The marker is destroyed so it triggers only once, and drag 200 brakes the trailer to
            // a stop.
            gameObject.GetComponent<Rigidbody>().drag = 200;
            if (Preferences.Instance.Level == 8) //Switch to Mobile Crane Controls
            {
                StartCoroutine(SwitchToMobileCrane());
            }
        }
    }

    public IEnumerator SwitchToMobileCrane()
    {
        // After 1.5 seconds the trailer loses control and turns kinematic, and the crane gains
        // both. The trailer moves to level8NewPosition, the camera anchors on the crane and the
        // pillars are unparented.
        yield return new WaitForSeconds(1.5f);
        mobileCranControls.SetActive(true);
        gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
        gameObject.GetComponent<Rigidbody>().isKinematic = true;
        mobileCrane.GetComponent<RCC_CarControllerV3>().canControl = true;
        mobileCrane.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.transform.position = level8NewPosition.transform.position;
        gameObject.transform.rotation = level8NewPosition.transform.rotation;
        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = mobileCrane.transform;
        pillars.transform.parent = null;
    }
}
