// Stand-in for the Standard Assets cameras: they keep their target and wall-clip distance.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public Transform Target { get; private set; }

        public void SetTarget(Transform newTransform) => Target = newTransform;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance = 0.5f;
    }
}
