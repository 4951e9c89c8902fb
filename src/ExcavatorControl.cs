/*
 * Drives an excavator in Unity. Each physics step it reads four control axes and turns them into
 * limited, fixed-size rotations of the body, boom, arm and bucket. The bucket angle sets pickNow
 * or dropNow. Trigger callbacks use those flags and the current Preferences level to scoop sand
 * and dump it onto a Thrower pile, to carry survivors to a drop point, or in level 8 to run a
 * tweened saw sequence on logs. Each task calls GameManager.LevelComplete once its own goal is
 * reached. Track textures scroll in Update while the vehicle moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.AI;

using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class ExcavatorControl : MonoBehaviour
{
    [Header("Controlls")]
    public Transform body;
    public Transform lBow;
    public Transform arm;
    public Transform hand;
    /// <summary>
    /// Joint limits are in signed degrees (-180 to 180). FixedUpdate compares them with the
    /// normalised local Euler angle.
    /// </summary>
    public float minBody, maxBody;
    public float minLBow, maxLBow;
    public float minArm, maxArm;
    public float minHand, maxHand;
    /// <summary>
    /// Each holds a command of -1, 0 or 1 for one joint, written every physics step from rounded
    /// input. They are public, and FreakManager also writes them.
    /// </summary>
    public int StateBody, StateLBow, StateArm, StateHand;
    public Renderer chainRigh;
    public Renderer chainLeft;
    public Renderer chainLeftback;
    public Renderer chainRighback;
    public float moveSpeed;
    public GameObject saw;
    public GameObject woodPos;
    public GameObject Excavator;
    public GameObject drop;
    public GameObject survive;
    public GameObject operatingControls;
    public GameObject sandInhand;
    public GameObject myThrower;
    public GameObject pickObjectsParent;
    public GameObject sandParticles;
   /// <summary>
   /// Set once the bucket curls past 20 degrees. OnTriggerStay and OnTriggerEnter only pick while
   /// it is true.
   /// </summary>
   public  bool pickNow;
    /// <summary>
    /// Set once the bucket opens back below 20 degrees. DropObject needs it together with throwNow
    /// and picked.
    /// </summary>
    public bool dropNow;
    /// <summary>
    /// True from a scoop until the next drop, so touching a pile again cannot refill a full bucket.
    /// </summary>
    public bool picked;
    /// <summary>
    /// True while the machine is inside the trigger named Thrower, and cleared in OnTriggerExit.
    /// </summary>
    public bool throwNow;
    float angle;
    GameObject pickObject;
    public GameManager gm;
    /// <summary>
    /// Index into ch of the survivor currently being carried.
    /// </summary>
    int characterIndex=0;


    public GameObject[] ch;
    /// <summary>
    /// Number of logs fully cut in level 8.
    /// </summary>
    int mywood;
    void Start()
    {

    }

    void Update()
    {
        // Tracks scroll only while the vehicle speed is at least 1.
        if (Excavator.GetComponent<RCC_CarControllerV3>().speed >= 1)
        {
            // The offset comes from absolute time, not an accumulated value. With moveSpeed 0.5 at
            // 4 seconds it is 2, so after a stop the scrolling resumes from the current time, not
            // from where it paused.
            float offset = Time.time * moveSpeed;
            chainRigh.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            chainLeft.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            chainRighback.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
            chainLeftback.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
        }

    }
    private void OnTriggerStay(Collider other)
    {
        if(Preferences.Instance.Level==8)
        {
            // Each log goes through two cut passes. Disabling its collider stops it from raising
            // trigger events again.
            if (other.gameObject.tag == "PickAble")
            {
                ParticleSystem p = saw.transform.GetChild(0).GetComponent<ParticleSystem>();
                // The emission module is a handle onto the saw's particle system, so setting
                // em.enabled inside the callbacks turns the sparks on and off.
                ParticleSystem.EmissionModule em = p.emission;
                GameObject wood = other.gameObject;
                print(wood.gameObject.name);
                wood.transform.parent = woodPos.transform;
                wood.transform.localPosition = new Vector3(0f,0f,0f);
                wood.GetComponent<CapsuleCollider>().enabled = false;
                // Chained tweens: rotate the log, slide it along x, swing the saw out over 3
                // seconds with emission on, then swing it back.
                wood.transform.DOLocalRotate(new Vector3(0,0,90), 1).OnComplete( ()=> { 
                wood.transform.DOLocalMoveX(-0.01181f,1f).OnComplete(()=>{
                    em.enabled=true;
                    saw.transform.DOLocalRotate(new Vector3(0, 40, 0), 3).OnComplete(() => {
                        em.enabled=false;
                        saw.transform.DOLocalRotate(new Vector3(0, -58.11f, 0), 1).OnComplete(()=> {
                            // Child 0 gets a Rigidbody and a collider and is then detached, so the
                            // cut piece falls. The next GetChild(0) returns the following piece.
                            wood.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                            wood.transform.GetChild(0).gameObject.AddComponent<CapsuleCollider>();
                            wood.transform.GetChild(0).transform.parent = null;
                            wood.transform.DOLocalRotate(new Vector3(0, 0, 90), 1).OnComplete(() =>
                            {
                                // The second slide goes to -0.02362, twice the first offset, so
                                // the next section sits under the saw.
                                wood.transform.DOLocalMoveX(-0.02362f, 1f).OnComplete(() =>
                                {
                                    em.enabled=true;
                                    saw.transform.DOLocalRotate(new Vector3(0, 40, 0), 3).OnComplete(() => {
                                        em.enabled=false;
                                        saw.transform.DOLocalRotate(new Vector3(0, -58.11f, 0), 1).OnComplete(() => {
                                            // Two more detaches follow the second cut, so each log
                                            // releases three pieces in all.
                                            wood.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                                            wood.transform.GetChild(0).gameObject.AddComponent<CapsuleCollider>();
                                            wood.transform.GetChild(0).transform.parent = null;
                                            wood.transform.GetChild(0).gameObject.AddComponent<Rigidbody>();
                                            wood.transform.GetChild(0).gameObject.AddComponent<CapsuleCollider>();
                                            wood.transform.GetChild(0).transform.parent = null;
                                           
                                            // Three finished logs complete the level.
                                            mywood++;
                                            if (mywood>=3)
                                            {                                                
                                                gm.LevelComplete();
                                            }
                                        });
                                    });
                                });
                            });
                            
                            
                            
                        });
                    });

                });
                });


            }
            
        }

        // Thrower is matched by name, not by tag.
        if ( other.gameObject.name == "Thrower")
        {
            throwNow = true;
            if (Preferences.Instance.Level == 4)
            {
                // Only level 4 captures the pile here. In level 2, myThrower keeps whatever
                // reference it already holds.
                myThrower = other.gameObject;
            }
        }

        if (pickNow==true)
        {
            if (other.gameObject.tag == "PickAble" && !picked)
            {
                if (Preferences.Instance.Level == 2)
                {
                    PickSand(other.gameObject);
                    // Each scoop shrinks the pile by 1.2 in y over 0.5 seconds.
                    other.gameObject.transform.DOScaleY(other.transform.localScale.y - 1.2f, 0.5f);

                    PickSand(hand.gameObject);
                    picked = true;
                }
                // Level 4 scoops the same way as level 2. Other levels ignore pile contact here.
                if (Preferences.Instance.Level == 4)
                {
                    PickSand(other.gameObject);
                    other.gameObject.transform.DOScaleY(other.transform.localScale.y - 1.2f, 0.5f);
                    PickSand(hand.gameObject);
                    picked = true;
                }
            }
        }
      

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Thrower")
        {
            throwNow = false;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Remembers the touched pile while the bucket is in pick position. Once the bucket is
        // full, picked blocks this.
        if (pickNow==true)
        {
            if (other.gameObject.tag == "PickAble" && !picked)
            {
                pickObject = other.gameObject;
            }
        }
        
        // Rescue task: characterIndex indexes ch, the character being carried. A survivor trigger
        // seats that character on the machine and shows the drop point. The drop point returns it
        // to the world, shows the next survivor and advances characterIndex. The level completes
        // after two deliveries.
        if(other.gameObject.tag=="Survive" && pickNow==true)
        {
            ch[characterIndex].transform.parent = pickObjectsParent.transform;
            // Seat pose relative to pickObjectsParent. The rotation tweens in over 0.1 seconds.
            ch[characterIndex].transform.localPosition = new Vector3(-0.000519f, -0.003162f, -0.001632f);
            ch[characterIndex].transform.DOLocalRotate(new Vector3(7.955f, 192.877f, 0.6760001f), 0.1f);
            ch[characterIndex].GetComponent<Animation>().CrossFade("sit");
            drop.SetActive(true);
            other.gameObject.SetActive(false);              

        }
        if (other.gameObject.tag == "Drop")
        {
            // With the parent cleared, localPosition is world space, so the character lands at the
            // drop trigger's position.
            ch[characterIndex].transform.parent = null;
            ch[characterIndex].transform.localPosition = other.gameObject.transform.position;
            ch[characterIndex].transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f);
            ch[characterIndex].GetComponent<Animation>().CrossFade("idle");
            survive.SetActive(true);
            characterIndex++;
            if(characterIndex>=2)
            {
                gm.LevelComplete();

            }
            // Hiding this drop trigger means characterIndex advances only once per contact.
            other.gameObject.SetActive(false);

        }
    }
    

    /// <summary>
    /// Shows the sand model in the bucket.
    /// </summary>
    private void PickSand(GameObject other)
    {
        sandInhand.SetActive(true);

    }
    private void DropObject()
    {
        // All three flags are needed: bucket opened, inside the Thrower trigger, and holding a
        // load. Clearing picked first means the repeated calls from FixedUpdate do nothing until
        // the next scoop.
        if (dropNow && throwNow && picked)
        {
            picked = false;
            if (Preferences.Instance.Level == 2)
            {
                GameObject g = Instantiate(sandParticles, sandInhand.transform.position, Quaternion.identity);
                Destroy(g,3f);
                // The growth tween starts after 0.5 seconds, so the check below reads the scale
                // from before this drop. A pile at 4.5 tweens to 6 but still reads 4.5 here, so
                // the level completes on the following drop.
                myThrower.transform.DOScaleY(myThrower.transform.localScale.y + 1.5f, 1f).SetDelay(.5f);
                sandInhand.SetActive(false);
                print(myThrower.transform.localScale.y);
                if (myThrower.transform.localScale.y >= 6f)
                {
                    gm.LevelComplete();
                }

            }
            if (Preferences.Instance.Level == 4)
            {
                GameObject g = Instantiate(sandParticles, sandInhand.transform.position, Quaternion.identity);
                Destroy(g, 3f);
                // Level 4 grows the pile by 0.02 in y and z per drop. It completes once y already
                // reads at least 0.08.
                myThrower.transform.DOScaleY(myThrower.transform.localScale.y + 0.02f, 1f).SetDelay(.5f);
                myThrower.transform.DOScaleZ(myThrower.transform.localScale.z + 0.02f, 1f).SetDelay(.5f);
                sandInhand.SetActive(false);
                if (myThrower.transform.localScale.y >= 0.08f)
                {
                    gm.LevelComplete();
                }

            }
        }
      
    
    }
    /// <summary>
    /// Hides sandParticles after 2 seconds.
    /// </summary>
    IEnumerator WaitToDeactivePart()
    {
        yield return new WaitForSeconds(2f);
        print("Caled");
        sandParticles.SetActive(false);
    }

    void FixedUpdate()
    {
        // Axes are rounded to whole steps, so 0.6 becomes 1 and 0.3 becomes 0.
        StateBody = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("execBody"));
        StateLBow = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("execLBow"));
        StateArm = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("execArm"));
        StateHand = Mathf.RoundToInt(ControlFreak2.CF2Input.GetAxis("execHand"));
        switch (StateBody)
        {
            case 1:
                {

                    // localEulerAngles lies in 0 to 360. Values over 180 are shifted by -360, so
                    // 350 becomes -10 and can be compared with negative limits.
                    angle = body.transform.localEulerAngles.y;
                    angle = (angle > 180) ? angle - 360 : angle;
                    // The limit is tested before the step, so a joint can pass it by up to one
                    // step: at 59.5 with maxBody 60 it moves to 60.3.
                    if (angle < maxBody)
                    {
                        // A fixed 0.8 degrees per physics step, not scaled by time.
                        body.localEulerAngles += new Vector3(0, .8f, 0);
                    }
                }
                break;
            case -1:
                {
                    {
                        angle = body.transform.localEulerAngles.y;
                        angle = (angle > 180) ? angle - 360 : angle;
                        if (angle > minBody)
                        {
                            body.localEulerAngles -= new Vector3(0, .8f, 0);
                        }
                    }
                }
                break;
          
        }
        switch (StateLBow)
        {
            case 1:
                {

                    angle = lBow.transform.localEulerAngles.x;
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle < maxLBow)
                    {
                        // The boom moves 0.6 degrees per step about x.
                        lBow.localEulerAngles += new Vector3(.6f, 0f, 0f);
                    }
                }
                break;
            case -1:
                {
                    {
                        angle = lBow.transform.localEulerAngles.x;
                        angle = (angle > 180) ? angle - 360 : angle;
                        if (angle > minLBow)
                        {
                            lBow.localEulerAngles -= new Vector3(.6f, 0f, 0f);
                        }
                    }
                }
                break;
           
        }
        switch (StateArm)
        {
            case 1:
                {

                    angle = arm.transform.localEulerAngles.x;
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle < maxArm)
                    {
                        // The arm moves 0.4 degrees per step about x.
                        arm.localEulerAngles += new Vector3(.4f, 0f, 0f);
                    }
                }
                break;
            case -1:
                {
                    {
                        angle = arm.transform.localEulerAngles.x;
                        angle = (angle > 180) ? angle - 360 : angle;
                        if (angle > minArm)
                        {
                            arm.localEulerAngles -= new Vector3(.4f, 0f, 0f);
                        }
                    }
                }
                break;
        }
        switch (StateHand)
        {
            case 1:
                // The bucket only responds when the hand transform is named myhand.
                if (hand.gameObject.name == "myhand")
                {
                    angle = hand.transform.localEulerAngles.x;
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle < maxHand)
                    {
                        hand.localEulerAngles += new Vector3(2f, 0f, 0f);
                        // The test uses the angle from before this step. Once past 20 degrees the
                        // bucket is in pick position and dropping is turned off.
                        if (angle > 20)
                        {
                            pickNow = true;
                            dropNow = false;
                        }
                    }
                }
                break;
            case -1:
                if (hand.gameObject.name == "myhand")
                {
                    angle = hand.transform.localEulerAngles.x;
                    angle = (angle > 180) ? angle - 360 : angle;
                    if (angle > minHand)
                    {
                        hand.localEulerAngles -= new Vector3(2f, 0f, 0f);
                        // Opening below 20 degrees switches to drop mode and tries a drop on every
                        // step while the axis is held.
                        if (angle <20)
                        {
                            dropNow = true;
                            pickNow = false;
                            DropObject();
                        }

                    }
                }
                break;
        }
    }
}
