// Stand-in for UnityEngine.Transform and RectTransform (headless): the hierarchy and plain values (world position = parent's + local; no parent rotation or scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local, scale = Vector3.one;
        Quaternion rot = Quaternion.identity;

        /// <summary>
        /// parent is read-only here; Unity's parent also has a setter, and assigning it acts like
        /// SetParent(p).
        /// </summary>
        public Transform parent { get => parentT; }

        /// <summary>Children in order (a copy, so the loop may destroy or move them).</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (!go.live || was == go.activeInHierarchy) return;
            if (was) Engine.Deactivate(go);
            else Engine.Activate(go);
        }

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position { get => parentT == null ? local : parentT.position + local; set => local = parentT == null ? value : value - parentT.position; }
        public Vector3 localScale { get => scale; set => scale = value; }
        /// <summary>
        /// rotation, eulerAngles and forward all use the local rot here, so a parent's rotation
        /// never enters; in Unity they are world-space, and localRotation holds the local one.
        /// </summary>
        public Quaternion rotation { get => rot; set => rot = value; }
        public Vector3 localEulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
        public Vector3 forward => rot * Vector3.forward;
        public void Rotate(Vector3 eulers) => rot = rot * Quaternion.Euler(eulers);

        internal virtual void CopyFrom(Transform t)
        {
            local = t.local;
            scale = t.scale;
            rot = t.rot;
        }
    }

    /// <summary>Every GameObject's transform; anchoredPosition is the local position's x and y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            var r = (RectTransform)t;
            sizeDelta = r.sizeDelta;
            pivot = r.pivot;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
        }
    }
}
