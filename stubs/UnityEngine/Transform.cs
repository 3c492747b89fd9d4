// Stand-in for the Unity engine: the transform hierarchy (world = parent * local, kept consistent on re-parenting).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [NoCopy] internal Transform mParent;
        [NoCopy] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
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

        public Transform root { get { var t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int i) { return children[i]; }
        public int GetSiblingIndex() { return mParent == null ? 0 : mParent.children.IndexOf(this); }
        public void DetachChildren() { foreach (var c in children.ToArray()) c.parent = null; }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.mParent) if (t == p) return true; return false; }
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
        public Transform FindChild(string name) { return Find(name); }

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
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent == null ? local : mParent.TransformPoint(local);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null) p = mParent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(Vector3 v, Space s) { position += s == Space.Self ? TransformDirection(v) : v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 v, Transform relativeTo) { position += relativeTo != null ? relativeTo.TransformDirection(v) : v; }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space s)
        {
            var q = Quaternion.Euler(euler);
            if (s == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space s) { Rotate(new Vector3(x, y, z), s); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space s)
        {
            if (s == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 up) { LookAt(target.position, up); }
        public void LookAt(Vector3 p) { LookAt(p, Vector3.up); }
        public void LookAt(Vector3 p, Vector3 up) { if (p != position) rotation = Quaternion.LookRotation(p - position, up); }
    }
}
