// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour), so the game's scripts run without the engine. SceneRunner runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver }
    public enum Space { World }

    /// <summary>
    /// This stub does not overload == and !=, so a destroyed object still compares non-null. In
    /// Unity a destroyed object equals null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool isDestroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            SceneRunner.destroyQueue.Add((obj, t > 0f ? Time.FrameAfter(t) : Time.frameCount));
        }

        /// <summary>A copy of the object with copies of its components and children, placed in the
        /// scene. References inside the copied tree point at the copies, as in Unity.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here; any other original throws an
            // InvalidCastException. Unity also accepts a component, copies its whole object and
            // returns the copy's component.
            GameObject copy = ((GameObject)original).CopyTree(null, map);
            foreach (Object o in map.Values)
                foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetValue(o) is Object r && map.TryGetValue(r, out Object mapped) && !(o is Transform))
                        f.SetValue(o, mapped);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            SceneRunner.AwakeTree(copy);
            return copy;
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneRunner.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !isDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy) SceneRunner.AwakeTree(this);
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            components.Add(c);
            if (activeInHierarchy) SceneRunner.AwakeTree(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in SceneRunner.objects.ToArray())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>Calls the named method, public or not, on every behaviour of this object, if it
        /// is active. A method without parameters is called too when a value is given, as in Unity.
        /// No receiver is no error.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo found = null;
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != methodName) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { found = m; break; }
                    if (ps.Length == 0 && found == null) found = m;
                }
                if (found != null) found.Invoke(c, found.GetParameters().Length == 1 ? new[] { value } : null);
            }
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name + (parent == null ? "(Clone)" : "")) { tag = tag, layer = layer, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // leaves lists and arrays shared with the original. Unity copies only serialized
                // fields and gives the copy its own arrays.
                Component cc = (Component)c.ShallowCopy();
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.CopyTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        /// <summary>Turns the transform about its own axis by an angle in radians.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal bool endOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Console.WriteLine(message); }

        /// <summary>Runs the routine at once up to its first yield, then on from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            SceneRunner.coroutines.Add(c);
            SceneRunner.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            SceneRunner.coroutines.RemoveAll(c => c.routine == routine);
        }
    }
}
