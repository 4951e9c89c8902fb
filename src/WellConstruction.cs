/*
 * Builds a well piece by piece when this object enters a trigger tagged "Well" while isAllow is
 * set. For each child of the well in order, a copy of placingPrefab with that child's mesh and
 * material flies from here to the child's position, rotation and scale. This object shrinks as the
 * pieces leave. Each tween's completion starts the next piece through ConstructionMagic. When the
 * children run out, or a level cap is reached on levels 6 and 7, the prefab is hidden and the
 * level completes three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class WellConstruction : MonoBehaviour
{
    public GameObject placingPrefab;
    [Range(.1f, 3f)]
    public float timeSpeed = .5f;
    public bool isAllow;
    public GameObject level5NewCamTarget;
    public GameObject level6NewCamTarget;

    int total;
    int current;
    GameObject well;
    Vector3 currentPos, currentScale, orgScale;
    Quaternion currentRot;

    public void OnTriggerEnter(Collider other)
    {
        print("Trigger entered with: " + other.gameObject.name);
        if (other.tag == "Well" && isAllow)
        {
            // Untagging the well stops a second entry from restarting the build.
            other.tag = "Untagged";
            well = other.gameObject;
            GameObject.FindGameObjectWithTag("Blinking").gameObject.SetActive(false);
            // total is taken before pieces are added. New pieces are appended as later siblings,
            // so GetChild(current) still reaches the original children.
            total = well.transform.childCount;
            current = 0;
            orgScale = transform.localScale;
            ConstructionMagic(current);

            // Levels 5 and 6 point the free-look camera at a level-specific target while the build
            // runs.
            if (Preferences.Instance.Level == 5)
            {
                FindObjectOfType<FreeLookCam>().SetTarget(level5NewCamTarget.transform);
            }
            else if (Preferences.Instance.Level == 6)
            {
                FindObjectOfType<FreeLookCam>().SetTarget(level6NewCamTarget.transform);
            }

            FindObjectOfType<FreeLookCam>().GetComponent<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().closestDistance = 40;

        }
    }

    void ConstructionMagic(int n)
    {
        // n equals current on every call. The total check comes first, so the level caps only
        // apply while children remain.
        if (n >= total)
        {
            // Only a full build hides this object's renderer; the level caps leave it visible.
            transform.GetComponent<MeshRenderer>().enabled = false;
            StartCoroutine(WaitForComplete());
            placingPrefab.SetActive(false);
            return;
        }
        else if (Preferences.Instance.Level == 6)
        {
            // Levels 6 and 7 end the build and schedule completion at 176 and 159 pieces.
            if (n >= 176)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }
        else if (Preferences.Instance.Level == 7)
        {
            if (n >= 159)
            {
                StartCoroutine(WaitForComplete());
                placingPrefab.SetActive(false);
                return;
            }
        }

        // Each step removes 1/total of the remaining scale, so the shrink is geometric. With total
        // 4 and scale 1, x goes 0.75, 0.5625, 0.42, 0.32 and never reaches zero.
        orgScale -= new Vector3(orgScale.x / total, orgScale.y / total, orgScale.z / total);
        transform.DOScale(orgScale, timeSpeed);
        currentPos = well.transform.GetChild(current).transform.position;
        currentRot = well.transform.GetChild(current).transform.rotation;
        currentScale = well.transform.GetChild(current).transform.localScale;
        // The piece spawns at this object's position, then takes the child's mesh, material and
        // rotation, so it looks like that child as it travels.
        GameObject piece = Instantiate(placingPrefab, transform.position, currentRot);
        piece.GetComponent<MeshRenderer>().material = well.transform.GetChild(current).GetComponent<MeshRenderer>().material;
        piece.transform.SetParent(well.transform);
        piece.GetComponent<MeshFilter>().mesh = well.transform.GetChild(current).GetComponent<MeshFilter>().mesh;
        piece.transform.rotation = currentRot;
        // The piece and the child share the well as parent, so tweening to the child's localScale
        // gives the piece the child's size.
        piece.transform.DOScaleX(currentScale.x, timeSpeed);
        piece.transform.DOScaleY(currentScale.y, timeSpeed);
        piece.transform.DOScaleZ(currentScale.z, timeSpeed);
        // The recursion runs through the tween callback, so pieces are placed one at a time,
        // timeSpeed seconds each.
        piece.transform.DOMove(currentPos, timeSpeed).OnComplete(() =>
        {
            current++;
            ConstructionMagic(current);
        });
    }

    IEnumerator WaitForComplete()
    {
        yield return new WaitForSeconds(3);
        FindObjectOfType<GameManager>().LevelComplete();
    }
}
