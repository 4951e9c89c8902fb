// Stand-in for Realistic Car Controller, vehicle physics and its camera: the host sets speed and
// gasInput as the driven vehicle would.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float speed;
    public float gasInput;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
