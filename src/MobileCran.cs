/*
 * Operates a wheeled crane. On each physics step it reads two ControlFreak2 axes to slew the body
 * between minBody and maxBody and to lengthen or shorten the boom rod. Pointer-event handlers set
 * DownUpStat, which raises or lowers the rope by scaling it. Each step also pins the rope and hook
 * parent to their anchor transforms, so they follow the boom. Exhaust particles track the RCC
 * controller's gas input, rain is enabled on roughly one start in four, level 3 swaps the hook for
 * a magnet, and falling below a set height or touching an object named Destroyer ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class MobileCran : MonoBehaviour
{

    [Header("Basic Excvator Controlls")]
    public Transform body;
    public Transform lBow;
    public float minBody;
    public float maxBody;
    public float minLBow;
    public float maxLBow;
    public int StateBody;
    public int StateLBow;
    public int DownUpStat;

    public GameObject cranRod;
    public GameObject rope;
    public GameObject hookParent;
    public GameObject hook;
    public GameObject magnet;
    public Transform position;
    public GameObject cranPosition;
    public GameObject rainParitcles;
    public Transform hookPosition;
    [Header("Sounds Settings")]
    public AudioClip bodyClip;
    public AudioSource audBody;
    public bool stopMove;
    float angle;
    int randomNumber;

    public GameObject SilencerParticles;
    bool moveUp;
    bool moveDown;

    void Start()
    {
        // The int overload of Random.Range excludes the upper bound, giving 0 to 3, so rain
        // appears with a one-in-four chance.
        randomNumber = Random.Range(0, 4);
        print("Random Number: " + randomNumber);
        if(randomNumber == 3)
        {
            rainParitcles.SetActive(true);
        }

        if(Preferences.Instance.Level == 3)
        {
            hook.SetActive(false);
            magnet.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name == "Destroyer")
        {
            FindObjectOfType<GameManager>().GameOver();
        }
    }

    void Update()
    {
        // Checked every frame: the exhaust particles show only while gas input is nonzero.
        if(gameObject.GetComponent<RCC_CarControllerV3>().gasInput == 0)
        {
            SilencerParticles.SetActive(false);
        }
        else
        {
            SilencerParticles.SetActive(true);
        }
    }

    float rodScaleY = 0.3210275f;
    float ropeScaleY = 0.3766888f;
    void FixedUpdate()
    {
        // Rounding reduces each axis to -1, 0 or 1 for the switches below, so a magnitude of 0.5
        // or less counts as idle.
        StateBody = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("MobilerCranRH"));
        StateLBow = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("MobilerCraneRV"));

        // GameOver is called on every physics step while the crane stays below this height, not
        // just once.
        if (gameObject.transform.position.y <= -114.59f)
        {
            FindObjectOfType<GameManager>().GameOver();
        }

        // Pinning happens before this step's slewing and scaling, so the rope and hook use the
        // anchors' pose from before those changes.
        rope.transform.position = position.transform.position;
        hookParent.transform.position = hookPosition.transform.position;

        switch (StateBody)
        {
            case 1:
                // localEulerAngles.y runs from 0 to 360, and values above 180 are mapped to
                // negative (for example, 350 becomes -10) so they can be compared with minBody and
                // maxBody. Each step turns 0.4 degrees, so the angle can pass a limit by up to
                // that amount.
                angle = body.transform.localEulerAngles.y;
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

        //========================Mobile Excvator controllers==================================
        switch (StateLBow)
        {
            case 1: //up
                // Each step adds 0.05 to the rod's Y scale, which is kept in rodScaleY rather than
                // read back from the transform.
                rodScaleY += 0.05f;
                cranRod.transform.localScale = new Vector3(cranRod.transform.localScale.x, rodScaleY, cranRod.transform.localScale.z);
                break;
            case -1: //down
                // Shortening stops once the scale is back at or below its starting value of
                // 0.3210275.
                if(rodScaleY <= 0.3210275f)
                {
                    break;
                }

                 rodScaleY -= 0.05f;
                cranRod.transform.localScale = new Vector3(cranRod.transform.localScale.x, rodScaleY, cranRod.transform.localScale.z);

            
            break;
        }

        if (DownUpStat == -1) //Up
        {
            // Raising shortens the rope by 0.01 per step, down to a scale of 0.1.
            if(ropeScaleY <= 0.1f)
            {
                return;
            }
            ropeScaleY -= 0.01f;
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScaleY, rope.transform.localScale.z);
            
        }

        if (DownUpStat == 1) //down
        {
            // While stopMove is set, lowering is blocked and a new WaitToTrue coroutine starts on
            // each step; each one clears stopMove after 2 s.
            if(stopMove)
            {
                StartCoroutine(WaitToTrue());
                return;
            }
            // Lowering lengthens the rope by 0.01 per step, up to a scale of 1.033676.
            if(ropeScaleY >= 1.033676f)
            {
                return;
            }

            ropeScaleY += 0.01f;
            rope.transform.localScale = new Vector3(rope.transform.localScale.x, ropeScaleY, rope.transform.localScale.z);

         }
            
    }

    IEnumerator WaitToTrue()
    {
        yield return new WaitForSeconds(2);
        stopMove = false;
    }

    /// <summary>
    /// Pressing the down button sets 1 and releasing it sets 0, and the up handlers set -1 and 0,
    /// so only the most recently pressed button takes effect.
    /// </summary>
    public void DownPointerDown()
    {
        DownUpStat = 1;
    }

    public void DownPointerUp()
    {
        DownUpStat = 0;
    }

    public void UpPointerDown()
    {
        DownUpStat = -1;
    }

    public void UpPointerUp()
    {
        DownUpStat = 0;
    }

}
