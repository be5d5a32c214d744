// Stand-in for the engine's Transform: parent and children, local and world position, rotation and
// scale, and their matrices. Setting parent keeps the world position, rotation and scale, as the
// engine does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform mParent;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 mLocalPosition;
        private Quaternion mLocalRotation = Quaternion.identity;
        private Vector3 mLocalScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Attach(value);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                mLocalScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                if (!was && gameObject.activeInHierarchy)
                {
                    EngineLoop.Activate(gameObject);
                }
                else if (was && !gameObject.activeInHierarchy)
                {
                    EngineLoop.Deactivate(gameObject);
                }
            }
        }

        /// <summary>Moves this transform under another one, keeping its local values.</summary>
        internal void Attach(Transform newParent)
        {
            if (mParent != null)
            {
                mParent.children.Remove(this);
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
            mParent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineLoop.roots.Add(gameObject);
            }
        }

        internal void CopyLocal(Transform other)
        {
            mLocalPosition = other.mLocalPosition;
            mLocalRotation = other.mLocalRotation;
            mLocalScale = other.mLocalScale;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only a direct child whose name matches exactly is found. Unity's Find also follows paths
        /// split by "/".
        /// </summary>
        public Transform FindChild(string childName)
        {
            return children.Find(c => c.name == childName);
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            // A zero quaternion stands for no rotation.
            set { mLocalRotation = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.localToWorldMatrix.MultiplyPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.worldToLocalMatrix.MultiplyPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = mLocalScale;
                for (Transform p = mParent; p != null; p = p.mParent)
                {
                    s = new Vector3(s.x * p.mLocalScale.x, s.y * p.mLocalScale.y, s.z * p.mLocalScale.z);
                }
                return s;
            }
        }

        /// <summary>Turns about an axis of its own, by degrees.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
                return mParent == null ? local : mParent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }
    }
}
