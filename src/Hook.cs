/*
 * Picks up PickAble objects that enter the crane hook's trigger and sets them down at Position
 * markers. While a load is held, isPick and placingObject block further pickups. A Position
 * trigger releases the load, tweens it onto the marker's first child, and counts placements toward
 * activating a second set of objects.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Hook : MonoBehaviour
{
    public bool isPick;

   public GameObject placingObject;
   public GameObject pickObjectPos;
    public CranController towerCrane;
    public MobileTowerCrane mobileCrane;
   

    int count;
    public GameObject secondPlacingObjects;

   
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "PickAble" && !isPick)
        {
            // On pickup, levels 1 and 10 pause the tower crane for 0.7 seconds, and level 1 also
            // pauses the mobile crane.
            if(Preferences.Instance.Level==1 || Preferences.Instance.Level == 10)
            {
                towerCrane.stop = true;
                StartCoroutine(WaitToStartTowerCrane());
            }
            if (Preferences.Instance.Level == 1)
            {
                mobileCrane.stop = true;
                StartCoroutine(WaitToStartMobileCrane());
            }
            
            placingObject = other.gameObject;
            // Untagging the load and disabling its box collider keep it from being picked again or
            // colliding while it hangs.
            placingObject.tag = "Untagged";
            placingObject.gameObject.transform.parent = gameObject.transform;

            placingObject.GetComponent<BoxCollider>().enabled = false;

            isPick = true;
            placingObject.gameObject.transform.DOMove(pickObjectPos.transform.position, 0.5f).OnComplete(()=> {
                
            });
        }
        if (other.gameObject.name == "Position" && placingObject)
        {
            // The callback below works on this load, as a new one may be picked before it runs.
            GameObject placed = placingObject;
            placingObject.transform.parent = null;
            // The target is read before the marker is destroyed. Destroy is deferred to the end of
            // the frame, and the tweens take their target values now.
            Transform pos = other.transform.GetChild(0).transform;
            Destroy(other.gameObject);
            placingObject.transform.DOMove(pos.transform.position, 1f);
            placingObject.transform.DOScale(1f, 1f);
            placingObject.transform.DORotate(pos.transform.rotation.eulerAngles, 1).OnComplete(() =>
            {
                placed.GetComponent<BoxCollider>().enabled = true;
                count++;
                // The seventh completed placement shows secondPlacingObjects 1.5 seconds later,
                // through Invoke by name.
                if (count == 7)
                {
                    Invoke("SecondTaskAbjects", 1.5f);
                }
            });
           FindObjectOfType<ProgressBar>().Progress(100);
            isPick = false;
            placingObject = null;
        }
    }
    IEnumerator WaitToStartTowerCrane()
    {
      
        yield return new WaitForSeconds(.7f);
        towerCrane.stop = false;
    }
    IEnumerator WaitToStartMobileCrane()
    {

        yield return new WaitForSeconds(.7f);
        mobileCrane.stop = false;
    }
    public void SecondTaskAbjects()
    {
        secondPlacingObjects.SetActive(true);
    }
}
