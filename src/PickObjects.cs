/*
 * Gives a pickable object per-level reactions: on level 3 it destroys itself when it hits
 * "Destroyer", and on level 1 entering "Final" calls ProgressBar.Progress(100).
 */
using UnityEngine;

public class PickObjects : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "Destroyer")
        {
            if (Preferences.Instance.Level == 3)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Final")
        {
            if (Preferences.Instance.Level == 1)
            {
                FindObjectOfType<ProgressBar>().Progress(100);
            }
        }
    }
}
