// Stand-in for UnityEngine.Transform and RectTransform: hierarchy in order, local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue = Vector3.zero, localScaleValue = Vector3.one;
        Quaternion localRotationValue = Quaternion.identity;
        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; Moved(); } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; Moved(); } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; Moved(); } }

        // The world pose, kept until this transform or a parent moves: an affine map (origin and the images of the
        // three unit axes), the rotation and the lossy scale. A stale transform has only stale children.
        bool stale = true;
        Vector3 origin, axisX, axisY, axisZ, worldScale;
        Quaternion worldRotation;

        void Moved()
        {
            if (stale) return;
            stale = true;
            foreach (Transform child in children) child.Moved();
        }

        void Refresh()
        {
            if (!stale) return;
            Vector3 Local(Vector3 p) { return localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p); }
            Vector3 o = Local(Vector3.zero);
            Vector3 x = Local(Vector3.right) - o, y = Local(Vector3.up) - o, z = Local(Vector3.forward) - o;
            if (parentValue == null)
            {
                origin = o; axisX = x; axisY = y; axisZ = z;
                worldRotation = localRotationValue;
                worldScale = localScaleValue;
            }
            else
            {
                parentValue.Refresh();
                origin = parentValue.Apply(o);
                axisX = parentValue.ApplyVector(x); axisY = parentValue.ApplyVector(y); axisZ = parentValue.ApplyVector(z);
                worldRotation = parentValue.worldRotation * localRotationValue;
                worldScale = Vector3.Scale(parentValue.worldScale, localScaleValue);
            }
            stale = false;
        }

        Vector3 ApplyVector(Vector3 v) { return axisX * v.x + axisY * v.y + axisZ * v.z; }
        Vector3 Apply(Vector3 p) { return origin + ApplyVector(p); }

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
            Moved();
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (Engine.building > 0) return;
            if (wasActive && !isActive) Engine.Deactivate(gameObject);
            else if (!wasActive && isActive) Engine.Activate(gameObject);
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        static float Unscale(float a, float b) { return b != 0f ? a / b : a == 0f ? 0f : float.PositiveInfinity; }

        public void SetAsFirstSibling() { if (parentValue != null) { parentValue.children.Remove(this); parentValue.children.Insert(0, this); } }
        public bool IsChildOf(Transform other) { for (Transform t = this; t != null; t = t.parentValue) if (t == other) return true; return false; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get { Refresh(); return origin; }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { Refresh(); return worldRotation; }
            set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { Refresh(); return worldScale; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { Refresh(); return Apply(p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentValue != null) p = parentValue.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Unscale(v.x, localScale.x), Unscale(v.y, localScale.y), Unscale(v.z, localScale.z));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Reads and writes the local position directly and ignores anchors and pivot; in Unity
            // anchoredPosition is the pivot's offset from the anchor reference point, so the two
            // agree only for some anchor and pivot setups.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// sizeDelta, anchors and pivot are only stored and copied: no rect is computed from them
        /// and they move nothing, unlike Unity's layout.
        /// </summary>
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        internal void CopyTo(RectTransform r) { r.sizeDelta = sizeDelta; r.anchorMin = anchorMin; r.anchorMax = anchorMax; r.pivot = pivot; }
    }
}
