// Stand-in for the Unity engine's Transform: positions and rotations that compose through parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Quaternion local = Quaternion.identity;
        // The local euler angles as last set, read back as they were set.
        Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation
        {
            get => local;
            set
            {
                local = value.Normalized();
                euler = local.eulerAngles;
            }
        }

        public Vector3 localEulerAngles
        {
            get => euler;
            set
            {
                euler = Quaternion.Wrap(value);
                local = Quaternion.Euler(value);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? local : parent.rotation * local;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value.Normalized();
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform p)
        {
            var pos = position;
            var rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            Engine.Sync(gameObject);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) => children.Find(c => c.name == n);

        /// <summary>
        /// Turns about this transform's own axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => localRotation = local * Quaternion.Euler(eulers);

        /// <summary>
        /// Moves along this transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
    }
}
