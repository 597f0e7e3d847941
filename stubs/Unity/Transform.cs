// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local/world pose (Unity's left-handed conventions).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Transform parent { get => parentField; set => SetParent(value, true); }
        public Transform root => parentField is null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentField is null ? lp : parentField.TransformPoint(lp);
            set => lp = parentField is null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField is null ? lr : parentField.rotation * lr;
            set => lr = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField is null ? ls : Vector3.Scale(parentField.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lp + lr * Vector3.Scale(ls, p);
            return parentField is null ? q : parentField.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentField is null ? p : parentField.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentField)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeActive(gameObject, () =>
            {
                parentField?.children.Remove(this);
                parentField = p;
                p?.children.Add(this);
                if (!worldPositionStays) return;
                position = wp;
                rotation = wr;
                ls = p is null ? ws : Div(ws, p.lossyScale);
            });
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
        public void Translate(Vector3 translation) { position += TransformDirection(translation); }

        // Hands this transform's pose and place in the hierarchy to n (GameObject swapping in a RectTransform).
        internal void MoveTo(Transform n)
        {
            n.lp = lp; n.lr = lr; n.ls = ls; n.parentField = parentField; n.children = children;
            if (parentField is not null) parentField.children[parentField.children.IndexOf(this)] = n;
            foreach (Transform c in children) c.parentField = n;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // anchoredPosition here is localPosition's x and y. In Unity it is measured from the
            // anchor reference point, so the two differ unless the anchors sit at the parent's
            // pivot.
            get => lp;
            set => lp = new Vector3(value.x, value.y, lp.z);
        }
    }
}
