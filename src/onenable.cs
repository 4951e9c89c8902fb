/*
 * Fires the inspector-wired managerevent every time this component becomes enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class onenable : MonoBehaviour
{
    public UnityEvent managerevent;

    void OnEnable()
    {
        managerevent.Invoke();

    }

}
