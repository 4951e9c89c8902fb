/*
 * Runs a pump arm. StartFilling unfolds its parts in sequence, then turns on the controls and
 * particles and, two seconds later, the collection detector's collider. While a rotate button is
 * held, Update turns basePart about its local vertical axis. MissionDone counts completions and
 * finishes the level on the third.
 */
using DG.Tweening;
using UnityEngine;

public class PumpFiller : MonoBehaviour
{
    public GameObject controls;
    public GameObject controlsParent;
    public GameObject basePart;
    public GameObject part6;
    public GameObject part5;
    public GameObject part4;
    public GameObject part3;
    public GameObject part2;
    public GameObject fillingParticles;
    private bool moveLeft;
    private bool moveRight;
    public GameObject collectionDetector;
    public float rotateSpeed = 10;
    int count;

    private void Start()
    {
        controlsParent.SetActive(true);
        if (Preferences.Instance.Level == 9)
        {
            // Blinking fires after 10 seconds and schedules ForLevel9 1.5 seconds later. ForLevel9
            // re-shows the controls and anchors the camera on part2.
            Invoke("Blinking", 10);
        }
    }


    private void Blinking()
    {
        Invoke("ForLevel9", 1.5f);
    }

    void ForLevel9()
    {
        controlsParent.SetActive(true);
        FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor = part2.transform;
    }

    void Update()
    {
        // Right wins if both buttons are held; at rotateSpeed 10 the base turns 10 degrees per
        // second.
        if (moveRight)
        {
            basePart.transform.Rotate(Vector3.down * rotateSpeed * Time.deltaTime);
        }
        else if (moveLeft)
        {
            basePart.transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
        }
    }
    public void StartFilling(GameObject button)
    {
        button.SetActive(false);
        // Each part rotates to a fixed local z angle over 5 seconds, and its completion starts the
        // next part, so 25 seconds pass before the controls appear.
        part6.transform.DOLocalRotate(new Vector3(0, 0, -54f), 5f).OnComplete(() =>
        {
            part5.transform.DOLocalRotate(new Vector3(0, 0, -160f), 5f).OnComplete(() =>
            {
                part4.transform.DOLocalRotate(new Vector3(0, 0, -160f), 5f).OnComplete(() =>
                {
                    part3.transform.DOLocalRotate(new Vector3(0, 0, 126f), 5f).OnComplete(() =>
                    {
                        part2.transform.DOLocalRotate(new Vector3(0, 0, -70f), 5f).OnComplete(() =>
                        {
                            print("Start Now");
                            controls.SetActive(true);
                            fillingParticles.SetActive(true);
                            Invoke("CommingUp", 2);
                        });
                    });
                });
            });
        });
    }

    void CommingUp()
    {
        collectionDetector.GetComponent<BoxCollider>().enabled = true;
    }

    public void MissionDone()
    {
        count++;
        // Counts calls, not distinct objects.
        if (count >= 3)
        {
            FindObjectOfType<GameManager>().LevelComplete();
        }
    }

    /// <summary>
    /// Pointer handlers for the hold-to-rotate buttons; each down/up pair sets and clears one flag
    /// read by Update.
    /// </summary>
    public void DownPointerLeft()
    {
        moveLeft = true;
    }
    public void UpPointerLeft()
    {
        moveLeft = false;
    }
    public void DownPointerRight()
    {
        moveRight = true;
    }
    public void UpPointerRight()
    {
        moveRight = false;
    }
}
