/*
 * Clears snow as this hand passes through it. mySnow emits while the hand is inside a "Snow"
 * trigger, each touched snow object shrinks away, and the level completes after enough exits.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class scrapperHand : MonoBehaviour
{
    public ParticleSystem mySnow;
    int count;
    public GameManager gm;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Snow")
        {
            var em = mySnow.emission;
            em.enabled = true;

            if (em.enabled)
            {
                // The snow shrinks to zero scale over 1.5 seconds after a 1-second delay, so it
                // stays visible briefly as the hand enters.
                other.gameObject.transform.DOScale(0, 1.5f).SetDelay(1f);

            }
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Snow")
        {
            ParticleSystem.EmissionModule em = mySnow.emission;
            em.enabled = false;
            // Every exit from a "Snow" trigger counts, so leaving the same object twice counts
            // twice. At 30 exits the level completes one second later through gm.
            count++;

            if (count >= 30)
            {
                StartCoroutine(LevelComplete());
            }
        }

    }

    IEnumerator LevelComplete()
    {
        yield return new WaitForSeconds(1f);
        gm.LevelComplete();

    }
}
