// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's null rule, deferred Destroy and the messages the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool destroyed;
        private string objName;
        public HideFlags hideFlags;

        public virtual string name { get { return objName; } set { objName = value; } }

        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>Deep copy of a GameObject's hierarchy; the copy is named "X(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here. Any other original, a component included,
            // throws the null-object ArgumentException, while Unity copies a component's whole
            // GameObject and returns the matching component of the copy.
            GameObject go = original as GameObject;
            if (IsNull(go)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy = go.CloneTree(null);
            copy.name = go.name + "(Clone)";
            copy.Activate();
            return copy as T;
        }

        /// <summary>Deferred to the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) Host.destroyQueue.Add(obj); }
        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            go.dontDestroy = true;
        }

        internal virtual void DestroyNow() { destroyed = true; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy;
        internal bool inScene;
        private bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types) : this(name, true, types.Contains(typeof(RectTransform)))
        {
            foreach (Type t in types) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool scene, bool rect)
        {
            this.name = name;
            Transform tf = rect ? new RectTransform() : new Transform();
            tf.gameObject = this;
            components.Add(tf);
            inScene = scene;
            if (scene) Host.sceneObjects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            if (!value) ForTree(go => go.activeInHierarchy, mb => Host.Send(mb, "OnDisable"));
            active = value;
            // No OnEnable is sent here, neither on activation nor after Awake, unlike Unity, which
            // sends it to each enabled behaviour that becomes active.
            if (!was && activeInHierarchy) Activate();
        }

        /// <summary>Awake for the components of this hierarchy that are active and not awake yet.</summary>
        internal void Activate()
        {
            if (inScene) ForTree(go => go.activeInHierarchy, mb => { if (!mb.awoken) { mb.awoken = true; Host.Send(mb, "Awake"); } });
        }

        private void ForTree(Func<GameObject, bool> filter, Action<MonoBehaviour> act)
        {
            if (!filter(this)) return;
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour && !c.destroyed) act((MonoBehaviour)c);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.ForTree(filter, act);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && inScene && activeInHierarchy) { mb.awoken = true; Host.Send(mb, "Awake"); }
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        /// <summary>The first active scene object with this name.</summary>
        public static GameObject Find(string name)
        {
            // Only whole names match here, while Unity's GameObject.Find also takes a path with
            // '/' and walks the hierarchy by it.
            return Host.sceneObjects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }

        internal GameObject CloneTree(Transform parent)
        {
            GameObject copy = new GameObject(name, true, transform is RectTransform);
            copy.active = active;
            copy.tag = tag;
            copy.hideFlags = hideFlags;
            Transform tf = copy.transform;
            tf.localPosition = transform.localPosition;
            tf.localRotation = transform.localRotation;
            tf.localScale = transform.localScale;
            if (parent != null) tf.Attach(parent);
            foreach (Component c in components.Skip(1)) if (!c.destroyed) copy.components.Add(c.CloneFor(copy));
            foreach (Transform child in transform.children) child.gameObject.CloneTree(tf);
            return copy;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
            {
                c.SendDestroyMessages();
                c.destroyed = true;
            }
            transform.Detach();
            Host.sceneObjects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.OnCloned();
            return c;
        }
        /// <summary>Resets what a copy must not share with its original.</summary>
        internal virtual void OnCloned() { }

        /// <summary>OnDisable (if it was enabled and active) then OnDestroy, for an awake behaviour.</summary>
        internal void SendDestroyMessages()
        {
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.destroyed) return;
            if (mb.enabled && gameObject.activeInHierarchy) Host.Send(mb, "OnDisable");
            Host.Send(mb, "OnDestroy");
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            SendDestroyMessages();
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                // Enabling sends nothing here, while Unity sends OnEnable when an awake behaviour
                // on an active object is enabled.
                if (!value && mb != null && mb.awoken && gameObject.activeInHierarchy) Host.Send(mb, "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void OnCloned() { awoken = false; started = false; }

        /// <summary>Runs to the first yield at once, then after each Update until it ends.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts here even on an inactive object, while Unity refuses to start
            // it and logs an error.
            Coroutine co = new Coroutine();
            co.owner = this;
            co.routine = routine;
            Host.coroutines.Add(co);
            Host.Resume(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTF;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTF; } set { SetParent(value, true); } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Detach();
            if (p != null) Attach(p);
            if (worldPositionStays) position = world;
        }
        internal void Attach(Transform p) { parentTF = p; p.children.Add(this); }
        internal void Detach() { if (parentTF != null) parentTF.children.Remove(this); parentTF = null; }

        /// <summary>The parent's position plus the local one: rotation and scale do not move children.</summary>
        public Vector3 position
        {
            get { return parentTF == null ? localPosition : parentTF.position + localPosition; }
            set { localPosition = parentTF == null ? value : value - parentTF.position; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Finds a descendant by an "a/b" path, active or not.</summary>
        public Transform Find(string path)
        {
            Transform tf = this;
            foreach (string part in path.Split('/'))
            {
                tf = tf.children.FirstOrDefault(c => c.name == part);
                if (tf == null) return null;
            }
            return tf;
        }
        public Transform FindChild(string path) { return Find(path); }

        /// <summary>
        /// The translation is added as it is, while Unity's Translate moves along the object's own
        /// axes by default, so rotation would turn it.
        /// </summary>
        public void Translate(Vector3 translation) { localPosition += translation; }
        /// <summary>
        /// Only the world position is subtracted, while Unity also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
    }

    public class RectTransform : Transform { }
}
