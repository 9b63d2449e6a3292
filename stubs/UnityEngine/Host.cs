// Stand-in for the Unity engine's player loop. Not part of Unity's API: the host (the example, the tests)
// calls Host.Step once a frame. It copies prefabs into the scene, sends Awake, Start, Update, Invoke,
// contact and OnDestroy messages, applies Destroy and scene loads, and logs an exception in a message
// and goes on, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Exceptions thrown by the scripts' messages, logged as Unity would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The objects in the scene, in the order they came in.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;

        /// <summary>Empties the scene and puts time, input, contacts, the scene manager and the ad log back to their start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene) go.destroyed = true;
            scene.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            Physics2D.Reset();
            Time.timeScale = 1; Time.deltaTime = 0; Time.time = 0;
            Input.mousePosition = new Vector3();
            SceneManagement.SceneManager.Reset();
            AndroidJavaObject.Calls.Clear();
        }

        /// <summary>One frame: Start, Update, due Invokes, 2D contacts, due Destroys, then a pending scene load.</summary>
        public static void Step(float frameTime = 1 / 60f)
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour c in Live())
                if (!c.started && c.awoken && c.enabled && c.alive && c.owner.activeInHierarchy)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Behaviour c in Live())
                if (c.started && c.enabled && c.alive && c.owner.activeInHierarchy) Send(c, "Update");
            RunInvokes();
            // Contacts are found here after Update, whereas Unity runs its physics step and sends
            // contact messages in fixed steps before Update within each frame.
            Physics2D.Step();
            RunDestroys();
            SceneManagement.SceneManager.ApplyPendingLoad();
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(AllInstance))
                    if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
            return methods[(type, name)] = m;
        }

        internal static void Awaken(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (Component c in root.components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            foreach (Transform child in root.transform.children.ToArray()) Awaken(child.gameObject);
        }

        // Copies the object and its children into the scene; references inside the copied tree point at the copies.
        internal static GameObject Clone(GameObject source, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, null, map, pairs);
            foreach (KeyValuePair<Component, Component> pair in pairs)
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map);
            foreach (object o in map.Values)
                if (o is GameObject g) g.inScene = true;
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(parent is null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, active = source.active };
            scene.Add(go);
            map[source] = go;
            map[source.transform] = go.transform;
            Transform from = source.transform, to = go.transform;
            if (parent != null) to.SetParent(parent, false);
            to.localPosition = from.localPosition;
            to.angle = from.angle;
            to.localScale = from.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component clone = go.AddComponent(c.GetType());
                    map[c] = clone;
                    pairs.Add(new KeyValuePair<Component, Component>(c, clone));
                }
            foreach (Transform child in from.children) CloneTree(child.gameObject, to, map, pairs);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (!f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Plain objects are deep-copied once per source, so two fields that share one object
            // still share its copy; Unity serializes plain classes inline and gives each field its
            // own copy.
            object clone = Activator.CreateInstance(value.GetType(), true);
            map[value] = clone;
            CopyFields(value, clone, value.GetType(), null, map);
            return clone;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
            => invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, rate = rate });

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!i.target) { invokes.Remove(i); continue; }
                if (i.due > Time.time) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (!i.target.owner.activeInHierarchy) continue;
                MethodInfo m = Method(i.target.GetType(), i.method);
                if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + i.method + " couldn't be called.");
                else Send(i.target, i.method);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            for (int n = 0; n < destroys.Count; n++)
            {
                KeyValuePair<Object, float> d = destroys[n];
                if (d.Value > Time.time) continue;
                destroys.RemoveAt(n--);
                if (d.Key is GameObject go) DestroyTree(go);
                else if (d.Key is Component c && c.alive)
                {
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                }
            }
        }

        // A scene load destroys every object now.
        internal static void DestroyAll()
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent is null) DestroyTree(go);
            destroys.Clear();
            invokes.Clear();
        }

        static void DestroyTree(GameObject go)
        {
            if (!go.alive) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                scene.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, all);
        }
    }
}
