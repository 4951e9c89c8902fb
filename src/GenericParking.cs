using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires completion when a collider with the given Tag enters.
/// </summary>
public class GenericParking : MonoBehaviour
{
    public UnityEvent completion;
    public string Tag;
    public bool fixrigidbody;
    public Rigidbody car;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tag)
        {
            print("reached");
            print(other.gameObject.name);
            // Makes the car kinematic before completion runs, so it stops where it is.
            if (fixrigidbody)
            {
                car.isKinematic = true;
            }
            completion.Invoke();
        }
    }

}
