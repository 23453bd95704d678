// Stand-in for the Unity engine: Transform (not the real engine).
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        Quaternion _localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value.Normalized; }

        // World matrix = local (scale, rotation, translation) then the parent's, in System.Numerics' row-vector order.
        N.Matrix4x4 World
        {
            get
            {
                var local = N.Matrix4x4.CreateScale(localScale.Num) * N.Matrix4x4.CreateFromQuaternion(_localRotation.Num) * N.Matrix4x4.CreateTranslation(localPosition.Num);
                return _parent == null ? local : local * _parent.World;
            }
        }

        static N.Matrix4x4 Inverse(N.Matrix4x4 m) { N.Matrix4x4.Invert(m, out var inv); return inv; }

        public Vector3 position
        {
            get { return new Vector3(World.Translation); }
            set { localPosition = _parent == null ? value : new Vector3(N.Vector3.Transform(value.Num, Inverse(_parent.World))); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>
        /// Private in this stub, while Unity's Transform exposes lossyScale as a public read-only
        /// property.
        /// </summary>
        Vector3 lossyScale => _parent == null ? localScale : Scale(_parent.lossyScale, localScale, false);
        static Vector3 Scale(Vector3 a, Vector3 b, bool divide) => divide ? new Vector3(a.x / b.x, a.y / b.y, a.z / b.z) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Matrix4x4 worldToLocalMatrix => new Matrix4x4(Inverse(World));

        public Transform root => _parent == null ? this : _parent.root;
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Scale(scale, p.lossyScale, true);
            }
            Host.RefreshTree(gameObject);
        }

        internal void Detach() { _parent?.children.Remove(this); }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>A direct child by name, or a "a/b" path.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Moves along the object's own axes by world units (Space.Self).</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = _localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
    }
}
