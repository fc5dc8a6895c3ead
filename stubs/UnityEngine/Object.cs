// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, RectTransform, MonoBehaviour, ScriptableObject). No renderer: positions and scales
// are plain numbers, and the frame loop is Engine.Step().
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object and its components; references between them point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<object, object>();
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            copy.components = new List<Component>();
            foreach (var c in original.components)
            {
                var cc = (Component)c.MemberwiseClone();
                map[c] = cc;
                copy.components.Add(cc);
            }
            foreach (var cc in copy.components)
            {
                for (var t = cc.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(cc);
                        if (v != null && map.TryGetValue(v, out var repointed))
                            f.SetValue(cc, repointed);
                    }
                }
            }
            // Child objects are not cloned, so the copy starts with no children. Unity's
            // Instantiate copies the whole hierarchy under the original.
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            // worldPositionStays is ignored, and localPosition stays as copied. Unity, given true,
            // would adjust it to keep the world position.
            copy.transform.SetParent(parent);
            foreach (var cc in copy.components)
            {
                if (cc is MonoBehaviour b)
                    Engine.Register(b);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroy on a component does nothing here, while Unity removes that component.
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool destroyed;

        /// <summary>Every object here is a UI object, so its transform is a RectTransform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is called here. Awake waits for the next Engine.Step, where
        /// Unity would call it during SetActive(true).
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : class
        {
            foreach (var c in components)
            {
                if (c is T t)
                    return t;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b)
                Engine.Register(b);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = p;
            if (p != null)
                p.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
