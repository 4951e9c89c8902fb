using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires managerevent once, before the first Update after the object is enabled.
/// </summary>
public class onstart : MonoBehaviour
{
    public UnityEvent managerevent;


    // Start is called before the first frame update
    void Start()
    {
        managerevent.Invoke();

    }


}
