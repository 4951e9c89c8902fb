/*
 * Operates a crane whose body slews, boom pitches, two extension sections slide and rope scales.
 * Each motion is driven by a state field holding -1, 0 or 1 that is read on every physics step.
 * All motion happens in FixedUpdate and only while stop is false; in that case the hook is snapped
 * to followPoint each step, and the running sound plays while any state is 1 or -1. Start shows
 * the operating controls, and touching an object named Destroyer ends the game.
 */
using UnityEngine;

public class MobileTowerCrane : MonoBehaviour
{

    [Header("Basic Mobile Tower Crane Controlls")]
    public Transform body;
    public Transform lBow;
    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public int StateBody;
    public int StateLBow;
    public int StateExtexShrink;
    public int DownUpStat;

    public AudioSource audioSource;

    public GameObject operatingControls;

    public GameObject extendPart1;
    public GameObject extendPart2;
    public GameObject rope;
    public GameObject hook;
    public Transform followPoint;
    public bool stop;


    [Header("Basic Mobile Tower Crane Controlls")]
    float angle;

    void Start()
    {
        operatingControls.SetActive(true);
    }


    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name == "Destroyer")
        {
            FindObjectOfType<GameManager>().GameOver();
        }
    }

    float ropeScaleY = 0.005611429f;
    void FixedUpdate()
    {

        // When stop is true the whole step is skipped: the hook stops following, the sound is left
        // as it was and no part moves.
        if (!stop)
        {
            hook.transform.position = followPoint.transform.position;
        hook.transform.rotation = followPoint.transform.rotation;
        // Only the yaw of the current rotation is kept, so the rope hangs upright.
        rope.transform.rotation = Quaternion.Euler(0, rope.transform.eulerAngles.y, 0);


        // The audio source is enabled only for the exact values 1 or -1, so any other value counts
        // as idle.
        if (StateBody == 1 || StateBody == -1 || StateLBow == 1 || StateLBow == -1 || StateExtexShrink == 1 || StateExtexShrink == -1 || DownUpStat == 1 || DownUpStat == -1)
        {
            audioSource.enabled = true;
        }
        else
        {
            audioSource.enabled = false;
        }

        //================================================ BODY ===============================================
        switch (StateBody)
        {
            case 1:
                angle = body.transform.localEulerAngles.y;
                // Wraps 0 to 360 into -180 to 180 (for example, 300 becomes -60) before comparing
                // with the limits; each step turns the body 0.4 degrees.
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;
        }

        //================================================ BOW ===============================================
        switch (StateLBow)
        {
            case 1:
                // The boom pitches about local Z by 0.3 degrees per step, using the same wrap
                // before checking minLBow and maxLBow.
                angle = lBow.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
               
                if (angle < maxLBow)
                {
                    lBow.localEulerAngles += new Vector3(0, 0, 0.3f);
                }
                break;
            case -1:
                angle = lBow.transform.localEulerAngles.z;
                angle = (angle > 180) ? angle - 360 : angle;
                if (angle > minLBow)
                {
                    lBow.localEulerAngles -= new Vector3(0, 0, 0.3f);
                }
                break;
        }
        //=================================================ExteShrink ===============================================
        switch (StateExtexShrink)
        {
            case 1:
                // Both sections move together at one unit per second along their own axes, but
                // only extendPart1's local X is checked: against 0 when state is 1 and against
                // -0.08088288 when it is -1.
                if (extendPart1.transform.localPosition.x < 0)
                {
                    extendPart1.transform.Translate(Vector3.back * Time.deltaTime);
                    extendPart2.transform.Translate(Vector3.back * Time.deltaTime);
                }
                break;
            case -1:
                if (extendPart1.transform.localPosition.x > -0.08088288f)
                {
                    extendPart2.transform.Translate(Vector3.forward * Time.deltaTime);
                    extendPart1.transform.Translate(Vector3.forward * Time.deltaTime);
                }
                break;
        }

        //================================================UPDown===============================================
        if (DownUpStat == 1) //Up
        {
             // The rope scale moves by 0.0001 per step between 0.005611429 and 0.01652665 and is
             // tracked in ropeScaleY; a value of 1 shrinks it and -1 grows it.
             if(ropeScaleY <= 0.005611429f)
            {
                return;
            }

            ropeScaleY -= 0.0001f;
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScaleY, rope.transform.localScale.z);
        }

        if (DownUpStat == -1) //down
        {
            if(ropeScaleY >= 0.01652665f)
            {
                return;
            }

            ropeScaleY += 0.0001f;
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScaleY, rope.transform.localScale.z);
        }

        }
        
    }
}
