// Stand-in for the Unity engine (not Unity): the object model that the game's scripts use.
// Objects live in one process; no rendering, physics or real network.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once, so the object equals null right after this call;
            // Unity delays it until after the current Update loop.
            if (obj is GameObject go)
                go.DestroyTree();
            else if (obj is Component c)
                c.destroyed = true;
            else if (!ReferenceEquals(obj, null))
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // A child's root is kept as well; Unity's DontDestroyOnLoad works only for root
            // objects and warns when given a child.
            go.transform.root.gameObject.keptOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Components().FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Copies the object, its children and their components; fields of the copies that point
        /// inside the original hierarchy are re-pointed at the copy's counterparts.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var clones = new List<Component>();
            GameObject copy = CopyTree(original, null, map, clones);
            copy.name = original.name + "(Clone)";
            foreach (Component clone in clones)
            {
                for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(clone) is Object value && map.TryGetValue(value, out Object counterpart))
                            f.SetValue(clone, counterpart);
                    }
                }
            }
            foreach (Component clone in clones)
                Engine.Attach(clone);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<Component> clones)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                // A shallow copy of every field, private ones included, so lists and arrays are
                // shared with the original; Unity copies serialized fields and gives the copy its
                // own lists.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.components.Add(clone);
                clones.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copy.transform, map, clones);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        internal bool keptOnLoad;
        internal int createdFrame;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity gives a plain Transform to objects
            // outside a UI.
            transform = new RectTransform { gameObject = this };
            Engine.Register(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T));
            c.gameObject = this;
            components.Add(c);
            Engine.Attach(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }

        internal void DestroyTree()
        {
            foreach (GameObject go in Tree().ToList())
            {
                if (!go.destroyed)
                    Engine.SendMessage(go, "OnDestroy");
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
        }

        internal bool InScene { get { return !destroyed && !transform.root.gameObject.prefab; } }

        public static GameObject Find(string name)
        {
            return Engine.Objects().FirstOrDefault(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects().FirstOrDefault(go => go.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Objects().Where(go => go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.Tree().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Each transform keeps its own world position, so moving a parent leaves its children
        /// where they are, unlike Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        // The world position is kept, as SetParent does by default in Unity.
        public void SetParent(Transform newParent)
        {
            if (!ReferenceEquals(parentTransform, null))
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (!ReferenceEquals(newParent, null))
                newParent.children.Add(this);
        }

        public void Translate(float x, float y, float z)
        {
            // Moves along world axes and ignores rotation; Unity's Translate moves in the object's
            // local space by default.
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return new Vector2(position.x, position.y); }
            set { position = new Vector3(value.x, value.y, position.z); }
        }
    }
}
