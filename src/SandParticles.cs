/*
 * Raises an object named "UpComing" when this object's particles hit it, on levels 7 and 9 only,
 * then reports full progress.
 */
using DG.Tweening;
using UnityEngine;

public class SandParticles : MonoBehaviour
{
    public float upComingValue = 2;

    void Start()
    {

    }

    private void OnParticleCollision(GameObject other)
    {
        print("Collision with: " + other.gameObject.name);

        if (other.gameObject.name == "UpComing")
        {
            if (Preferences.Instance.Level == 7)
            {
                // Level 7 rises to local y 7.84 over 10 seconds and level 9 to 10 over 15;
                // Progress(100) runs when the rise ends.
                other.transform.DOLocalMoveY(7.84f, 10f).OnComplete(() => FindObjectOfType<ProgressBar>().Progress(100));
                // Removing the BoxCollider stops later particle hits on it from starting another
                // rise.
                Destroy(other.GetComponent<BoxCollider>());
            }
            else if (Preferences.Instance.Level == 9)
            {
                other.transform.DOLocalMoveY(10.0f, 15f).OnComplete(() => FindObjectOfType<ProgressBar>().Progress(100));
                Destroy(other.GetComponent<BoxCollider>());
            }
        }
    }
}
