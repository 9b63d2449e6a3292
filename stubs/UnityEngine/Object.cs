// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). It is not Unity: it holds the members that src/ calls, with Unity's rules, plus what a host
// (the example, the tests) needs to compose prefabs. The frame loop lives in Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Equals here is plain reference equality, so a destroyed object never equals null through it;
    /// in Unity, Equals goes through the same null-aware comparison as ==.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool alive => !destroyed;

        // A destroyed object equals null and converts to false, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && o.alive;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns the bare name, unlike Unity, which appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject copy = Host.Clone(source, out Dictionary<object, object> map);
            copy.transform.position = position;
            // Only the z Euler angle of the rotation is kept, unlike Unity, which applies the
            // whole quaternion.
            copy.transform.angle = rotation.eulerZ;
            Host.Awaken(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj) => Host.QueueDestroy(obj, 0);
        public static void Destroy(Object obj, float t) => Host.QueueDestroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool inScene;
        [NonSerialized] internal bool active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (inScene) Host.Awaken(this);
            return c;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && inScene) Host.Awaken(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken, started;

        internal override bool alive => !destroyed && owner.alive;
        public override string name { get => owner.name; set => owner.name = value; }
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
    }

    public enum Space { World, Self }

    /// <summary>A 2D hierarchy: position, rotation about z and scale; a negative x scale mirrors the children.</summary>
    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal float angle;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches only direct children by exact name, unlike Unity's Find, which also takes a path
        /// of names separated by slashes.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform child in children)
                if (child.name == n) return child;
            return null;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            float worldAngle = worldAngleZ;
            Vector3 lossy = p is null ? new Vector3(1, 1, 1) : p.lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = world;
            angle = worldAngle - (p is null ? 0 : p.worldAngleZ);
            localScale = new Vector3(localScale.x / lossy.x, localScale.y / lossy.y, localScale.z / lossy.z);
        }

        internal float worldAngleZ => angle + (parentTransform is null ? 0 : parentTransform.worldAngleZ);
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform is null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
                return new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z);
            }
        }

        // Local to world as x' = a x + c y + tx, y' = b x + d y + ty.
        void Matrix(out float a, out float b, out float c, out float d, out float tx, out float ty)
        {
            float r = angle * Mathf.Deg2Rad, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            float la = cos * localScale.x, lb = sin * localScale.x, lc = -sin * localScale.y, ld = cos * localScale.y;
            if (parentTransform is null)
            {
                a = la; b = lb; c = lc; d = ld; tx = localPosition.x; ty = localPosition.y;
                return;
            }
            parentTransform.Matrix(out float pa, out float pb, out float pc, out float pd, out float ptx, out float pty);
            a = pa * la + pc * lb; b = pb * la + pd * lb;
            c = pa * lc + pc * ld; d = pb * lc + pd * ld;
            tx = pa * localPosition.x + pc * localPosition.y + ptx;
            ty = pb * localPosition.x + pd * localPosition.y + pty;
        }

        float worldZ => localPosition.z + (parentTransform is null ? 0 : parentTransform.worldZ);

        public Vector3 position
        {
            get
            {
                Matrix(out _, out _, out _, out _, out float tx, out float ty);
                return new Vector3(tx, ty, worldZ);
            }
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                parentTransform.Matrix(out float a, out float b, out float c, out float d, out float tx, out float ty);
                float det = a * d - b * c, x = value.x - tx, y = value.y - ty;
                localPosition = new Vector3((d * x - c * y) / det, (a * y - b * x) / det, value.z - parentTransform.worldZ);
            }
        }

        public Vector3 up
        {
            get
            {
                float r = worldAngleZ * Mathf.Deg2Rad;
                return new Vector3(-(float)Math.Sin(r), (float)Math.Cos(r), 0);
            }
            set => angle = (float)(Math.Atan2(-value.x, value.y) * Mathf.Rad2Deg) - (parentTransform is null ? 0 : parentTransform.worldAngleZ);
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                float r = worldAngleZ * Mathf.Deg2Rad, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
                translation = new Vector3(cos * translation.x - sin * translation.y, sin * translation.x + cos * translation.y, translation.z);
            }
            position += translation;
        }

        /// <summary>
        /// Both overloads add only the z angle and ignore x and y, unlike Unity, which rotates
        /// about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
        public void Rotate(Vector3 eulers, Space relativeTo) => angle += eulers.z;
    }
}
