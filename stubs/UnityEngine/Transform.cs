// Stand-in for the Unity engine: the transform hierarchy (world = parent * local, kept consistent on re-parenting).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NoCopy] internal Transform mParent;
        [NoCopy] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            for (var t = p; t != null; t = t.mParent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            if (mParent != null) Engine.RemoveRef(mParent.children, this);
            mParent = p;
            if (p != null) p.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            if (p != null)
            {
                var ps = p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            else localScale = scale;
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in cur.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Scales multiply axis by axis here, ignoring rotation; Unity's lossyScale comes from the
        /// world matrix, so a rotated parent changes it.
        /// </summary>
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null) p = mParent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
    }
}
