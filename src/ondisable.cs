/*
 * Fires the inspector-wired managerevent whenever this component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ondisable : MonoBehaviour
{
    public UnityEvent managerevent;

    void OnDisable()
    {
        managerevent.Invoke();

    }
}
