// Stand-in for Unity's Transform and RectTransform: a hierarchy with local position, scale and Euler rotation (rotation does not move children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Vector3 localScl = new Vector3(1, 1, 1);
        private Vector3 localEuler;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : Vector3.Add(parentT.position, Vector3.Scale(parentT.LossyScale, localPos)); }
            set { localPos = parentT == null ? value : Vector3.Divide(value - parentT.position, parentT.LossyScale); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(EulerAngles); }
            set { EulerAngles = value.EulerAngles; }
        }

        internal Vector3 EulerAngles
        {
            // World rotation here is the parent's Euler angles plus the local ones, component by
            // component. Unity multiplies quaternions instead, so the two agree only when every
            // rotation in the chain turns about the same single axis.
            get { return parentT == null ? localEuler : Vector3.Add(parentT.EulerAngles, localEuler); }
            set { localEuler = parentT == null ? value : value - parentT.EulerAngles; }
        }

        internal Vector3 LossyScale
        {
            get { return parentT == null ? localScl : Vector3.Scale(parentT.LossyScale, localScl); }
        }

        internal Transform Root
        {
            get { return parentT == null ? this : parentT.Root; }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPos = position, worldScale = LossyScale, worldEuler = EulerAngles;
            bool kept = Root.gameObject.keep;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (newParent == null)
                go.keep = kept;
            if (worldPositionStays)
            {
                position = worldPos;
                localScl = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.LossyScale);
                EulerAngles = worldEuler;
            }
            EngineLoop.Sync(go);
        }

        public void SetAsLastSibling()
        {
            // A root transform is left in place here. Unity would move it to the end of the
            // scene's root order.
            if (parentT == null)
                return;
            parentT.children.Remove(this);
            parentT.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEuler = Vector3.Add(localEuler, new Vector3(xAngle, yAngle, zAngle));
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = Vector3.Add(point, Quaternion.Rotate(turn, position - point));
            rotation = Quaternion.Multiply(turn, rotation);
        }

        // Adding a RectTransform to an object turns its Transform into one, keeping its place in the hierarchy.
        internal RectTransform BecomeRect()
        {
            RectTransform rt = new RectTransform { go = go, localPos = localPos, localScl = localScl, localEuler = localEuler, parentT = parentT };
            if (parentT != null)
                parentT.children[parentT.children.IndexOf(this)] = rt;
            foreach (Transform child in children)
                child.parentT = rt;
            rt.children.AddRange(children);
            go.components[0] = rt;
            destroyed = true;
            return rt;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Settable in this stub, unlike Unity, where rect is read-only and derived from the
        /// anchors and sizeDelta.
        /// </summary>
        public Rect rect { get; set; }
    }
}
