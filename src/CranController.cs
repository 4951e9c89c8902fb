using UnityEngine;

/// <summary>
/// Drives the tower crane's slew and its trolley along the jib each physics step, from the states
/// that FreakManager copies from the Control Freak 2 axes.
/// </summary>
public class CranController : MonoBehaviour
{
    [Header("Basic Tower Crane Controlls")]
    public Transform rotatePart;
    public Transform trolley;
    public float minRotate;
    public float maxRotate;
    public float minScroll;
    public float maxScroll;
    public float scrollSpeed = 1;
    public int StateRotatPart;
    public int StateScroll;
    // Set by Hook while a load snaps on; nothing moves until it is cleared.
    public bool stop;
    float angle;

    void FixedUpdate()
    {
        if (stop)
            return;

        switch (StateRotatPart)
        {
            case 1:
                angle = rotatePart.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxRotate)
                {
                    rotatePart.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;
            case -1:
                angle = rotatePart.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minRotate)
                {
                    rotatePart.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;
        }

        // The trolley runs along the jib's local Z between minScroll and maxScroll.
        switch (StateScroll)
        {
            case 1:
                if (trolley.localPosition.z < maxScroll)
                {
                    trolley.Translate(Vector3.forward * scrollSpeed * Time.deltaTime);
                }
                break;
            case -1:
                if (trolley.localPosition.z > minScroll)
                {
                    trolley.Translate(Vector3.back * scrollSpeed * Time.deltaTime);
                }
                break;
        }
    }
}
