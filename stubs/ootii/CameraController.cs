// Stand-in for ootii's camera controller: it keeps the anchor it follows.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraController : MonoBehaviour
    {
        public Transform Anchor;
    }
}
