/*
 * Moves objects one at a time from their parent to matching target transforms, and each tween's
 * completion starts the next one. On levels 10, 12 and 13, finishing the set re-enables the placer
 * and resets Hook.isPick. After 2.5 seconds it shows only the next entry of placingParents.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class PlacingObjects : MonoBehaviour
{
    public GameObject[] placingParents;
    public GameObject[] placingObjects;
    public Transform[] placingObjectsPositions;
    public GameObject placer;
    public int count;
    public int placing;
    public float animationSpeed = 1;
    public GameObject crane;
    public GameObject cranePosition;
    public GameObject cranParent;
    public void PlacingNow()
    {
        // placingObjectsPositions is read at the same index, so it must be at least as long as
        // placingObjects.
        placingObjects[count].transform.parent = null;

        placingObjects[count].transform.DORotate(new Vector3(placingObjectsPositions[count].eulerAngles.x, placingObjectsPositions[count].eulerAngles.y, placingObjectsPositions[count].eulerAngles.z), animationSpeed);
        placingObjects[count].transform.DOMove(placingObjectsPositions[count].transform.position, animationSpeed).OnComplete(() =>
        {
            count++;
            if (count < placingObjects.Length)
            {
                PlacingNow();
            }
            else if (count == placingObjects.Length)
            {
				if (Preferences.Instance.Level == 10 || Preferences.Instance.Level == 12 || Preferences.Instance.Level == 13)
				{
					print("Calling and placing count is " + placing);
					// placing only advances while another parent remains; with four parents it
					// stops at 3.
					if (placing < placingParents.Length - 1)
					{
						placing++;
						placer.SetActive(true);
						FindObjectOfType<Hook>().isPick = false;
						StartCoroutine(WaitForAnother());
						print("Placing count: " + placing);
					}
				}
            }
        });
    }

    IEnumerator WaitForAnother()
    {
        yield return new WaitForSeconds(2.5f);

		// On level 12, reaching the fourth parent also moves the crane to cranePosition and
		// parents it to cranParent.
		if (Preferences.Instance.Level == 12 && placing == 3)
		{
			crane.transform.position = cranePosition.transform.position;
			crane.transform.rotation = cranePosition.transform.rotation;
			crane.transform.parent = cranParent.transform;
		}

		for (int i = 0; i < placingParents.Length; i++)
		{
			if (i == placing)
			{
				placingParents[i].SetActive(true);

			}
			else
			{
				placingParents[i].SetActive(false);

			}
		}
    }
}
