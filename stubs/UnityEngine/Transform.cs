// Stand-in for the Unity engine: Transform, a GameObject's place in the hierarchy and the world.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set
            {
                Vector3 p = position, s = lossyScale; Quaternion r = rotation;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = p; rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                EngineHost.Sync(gameObject);
            }
        }

        internal void SetParentLocal(Transform p, Transform like)
        {
            parentValue = p; p.children.Add(this);
            localPosition = like.localPosition; localRotation = like.localRotation; localScale = like.localScale;
        }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.position + parentValue.rotation * Vector3.Scale(parentValue.lossyScale, localPosition); }
            set
            {
                if (parentValue == null) { localPosition = value; return; }
                Vector3 l = Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position), s = parentValue.lossyScale;
                localPosition = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        /// <summary>
        /// The Euler angles can only be set here, unlike Unity, where localEulerAngles can also be
        /// read.
        /// </summary>
        public Vector3 localEulerAngles { set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
