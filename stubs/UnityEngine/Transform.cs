// Plain stand-in for the Unity engine (Transform, RectTransform): a tree of plain position/rotation/scale values.
// World values compose simply: position = parent.position + parent.rotation * (parent.lossyScale * localPosition).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Transform stores only its local position, rotation and scale. World values are
    /// recomputed up the parent chain on every read, and the world setters convert back through the
    /// parent. When asked to keep the world pose, SetParent divides the lossy scale by the new
    /// parent's. It also records the activity of the subtree before the change and reapplies it
    /// afterwards.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        internal Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 position
        {
            get { return parentField == null ? _localPosition : parentField.TransformPoint(_localPosition); }
            set { _localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? _localRotation : parentField.rotation * _localRotation; }
            set { _localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? _localScale : Vector3.Scale(parentField.lossyScale, _localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get { return parentField == null ? this : parentField.root; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            List<KeyValuePair<GameObject, bool>> before = gameObject.ActivityOfSubtree();
            if (parentField != null)
            {
                parentField.children.Remove(this);
            }
            parentField = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            GameObject.ApplyActivity(before);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + rotation * Vector3.Scale(lossyScale, local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (world - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part)
                    {
                        found = child;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(dir);
            }
        }

        // The obsolete form: turns the transform by angle (radians) about a world axis through its own position.
        public void RotateAround(Vector3 axis, float angle)
        {
            rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // AddComponent<RectTransform>() turns the object's Transform into a RectTransform, as Unity does.
        internal void ReplaceWith(Transform t)
        {
            t.go = go;
            t._localPosition = _localPosition;
            t._localRotation = _localRotation;
            t._localScale = _localScale;
            t.parentField = parentField;
            t.children = children;
            foreach (Transform child in children)
            {
                child.parentField = t;
            }
            if (parentField != null)
            {
                parentField.children[parentField.children.IndexOf(this)] = t;
            }
            go.components[go.components.IndexOf(this)] = t;
            go.transformField = t;
            destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Vector2 sizeDelta { get; set; }
    }
}
