// Stand-in for the Unity engine: Transform, the parent/child tree with local and world pose.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform itsParent;
        internal List<Transform> itsChildren = new List<Transform>();
        private Vector3 itsLocalPosition = Vector3.zero;
        private Quaternion itsLocalRotation = Quaternion.identity;
        private Vector3 itsLocalScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return itsParent; }
            set { SetParent(value, true); }
        }

        // The engine's parent setter keeps the world pose and recomputes the local one.
        private void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent != null && !newParent.IsAlive)
                newParent = null;
            if (ReferenceEquals(newParent, itsParent))
                return;
            Vector3 thePosition = position;
            Quaternion theRotation = rotation;
            Vector3 theScale = lossyScale;
            if (itsParent != null)
                itsParent.itsChildren.Remove(this);
            itsParent = newParent;
            if (newParent != null)
                newParent.itsChildren.Add(this);
            if (worldPositionStays)
            {
                position = thePosition;
                rotation = theRotation;
                Vector3 parentScale = newParent != null ? newParent.lossyScale : new Vector3(1, 1, 1);
                itsLocalScale = new Vector3(Div(theScale.x, parentScale.x), Div(theScale.y, parentScale.y), Div(theScale.z, parentScale.z));
            }
            if (gameObject.activeInHierarchy)
                Engine.AwakeHierarchy(gameObject);
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.itsParent != null)
                    t = t.itsParent;
                return t;
            }
        }

        public int childCount
        {
            get { return itsChildren.Count; }
        }

        public Vector3 localPosition
        {
            get { return itsLocalPosition; }
            set { itsLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return itsLocalRotation; }
            set { itsLocalRotation = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return itsLocalScale; }
            set { itsLocalScale = value; }
        }

        /// <summary>
        /// Unity derives lossyScale from the world matrix, so rotated parents change it; this stub
        /// multiplies local scales axis by axis and ignores rotation.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = itsLocalScale;
                for (Transform t = itsParent; t != null; t = t.itsParent)
                    s = Vector3.Scale(s, t.itsLocalScale);
                return s;
            }
        }

        public Vector3 position
        {
            get { return itsParent != null ? itsParent.TransformPoint(itsLocalPosition) : itsLocalPosition; }
            set { itsLocalPosition = itsParent != null ? itsParent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return itsParent != null ? itsParent.rotation * itsLocalRotation : itsLocalRotation; }
            set
            {
                Quaternion q = itsParent != null ? Quaternion.Inverse(itsParent.rotation) * value : value;
                itsLocalRotation = Quaternion.Normalize(q);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return itsLocalRotation.eulerAngles; }
            set { itsLocalRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = itsLocalRotation * Vector3.Scale(position, itsLocalScale) + itsLocalPosition;
            return itsParent != null ? itsParent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = itsParent != null ? itsParent.InverseTransformPoint(position) : position;
            p = Quaternion.Inverse(itsLocalRotation) * (p - itsLocalPosition);
            return new Vector3(Div(p.x, itsLocalScale.x), Div(p.y, itsLocalScale.y), Div(p.z, itsLocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = itsLocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            Vector3 d = target.position - position;
            if (d.sqrMagnitude > 0)
                rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>
        /// Unity's Find also follows paths such as "a/b" down the tree; this stub only compares the
        /// names of direct children.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in itsChildren)
                if (child.name == n && child.IsAlive)
                    return child;
            return null;
        }

        internal void CopyPose(Transform from)
        {
            itsLocalPosition = from.itsLocalPosition;
            itsLocalRotation = from.itsLocalRotation;
            itsLocalScale = from.itsLocalScale;
        }
    }
}
