// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null and is false as a bool.</summary>
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys the object at the end of the frame; a GameObject takes its children with it.</summary>
        public static void Destroy(Object obj) => Host.DestroyLater(obj);

        /// <summary>Keeps a root object (and its children) through scene loads; no effect on a child, as in the engine.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go) && ReferenceEquals(go.parentGo, null)) go.ddol = true;
        }

        /// <summary>Copies the whole hierarchy: a root copy keeps the original's world placement.</summary>
        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original);

        /// <summary>The first component of type T on an active loaded object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Host.Ordered())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    if (c is T t && !c.destroyed) return t;
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentGo;
        internal bool m_Active = true;
        internal bool dying;
        internal bool ddol;
        internal bool asset;

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object", true, null)
        {
        }

        public GameObject(string name) : this(name, true, null)
        {
        }

        /// <summary>typeof(RectTransform) among the types makes the transform a RectTransform.</summary>
        public GameObject(string name, params Type[] components) : this(name, true, components)
        {
        }

        internal GameObject(string name, bool register, Type[] types)
        {
            this.name = name;
            Transform t = types != null && types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            if (register) Host.roots.Add(this);
            if (types == null) return;
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;

        /// <summary>Active itself and all its parents, in a loaded scene, not being destroyed.</summary>
        public bool activeInHierarchy => !destroyed && !dying && ActiveChain && !Root.asset;

        internal bool ActiveChain => m_Active && (parentGo == null || parentGo.ActiveChain);
        internal GameObject Root => parentGo == null ? this : parentGo.Root;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Host.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform existing) return existing;
                var rect = new RectTransform();
                rect.go = this;
                rect.CopyPlacement(transform);
                transform.destroyed = true;
                components[0] = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (!Root.asset) Host.all.Add(c);
            Host.SyncComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        /// <summary>This object and its descendants in hierarchy order; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            var list = new List<GameObject>();
            Host.Preorder(this, list);
            foreach (GameObject g in list)
            {
                if (!includeInactive && (!g.ActiveChain || g.dying)) continue;
                found.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
            }
            return found.ToArray();
        }

        /// <summary>Calls the method on every MonoBehaviour (enabled or not) of this active object; throws when none receives it.</summary>
        public void SendMessage(string methodName) => Send(methodName, null, false);

        void Send(string methodName, object value, bool hasArg)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed && activeInHierarchy) received |= Host.Message(c, methodName, value, hasArg);
            }
            // A missing receiver throws in this stub, unlike Unity, which logs this message as an
            // error and carries on.
            if (!received) throw new MissingMethodException("SendMessage " + methodName + " has no receiver! (on " + name + ")");
        }

        /// <summary>An active loaded object by name, or by a path whose last names match its hierarchy.</summary>
        public static GameObject Find(string name) => Host.FindObject(name, true);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;
        internal bool dying;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get { return go != null ? go.name : ""; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => go.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Host.SyncComponent(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !dying && !destroyed && go != null && go.activeInHierarchy;
    }

    /// <summary>Messages (Awake, OnEnable, Start, Update, ...) are found by name, any access.</summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; null (with an [error] line) on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(routine);

        public void StopAllCoroutines() => Host.StopAll(this);
    }

    /// <summary>2D placement: position, scale and a rotation about z, relative to the parent.</summary>
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        [SerializeField] internal float m_LocalRotation;

        internal Transform()
        {
        }

        internal void CopyPlacement(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalScale = t.m_LocalScale;
            m_LocalRotation = t.m_LocalRotation;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            // Rotation in this stub is a single angle about z, here and in eulerAngles: x and y
            // always read 0 and are dropped when set, unlike Unity, which keeps a full 3D
            // rotation.
            get { return new Vector3(0, 0, Wrap(m_LocalRotation)); }
            set { m_LocalRotation = value.z; }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Wrap(WorldRotation)); }
            set { m_LocalRotation = value.z - (parent != null ? parent.WorldRotation : 0f); }
        }

        internal float WorldRotation => m_LocalRotation + (parent != null ? parent.WorldRotation : 0f);

        public Vector3 lossyScale => parent == null ? m_LocalScale : Vector3.Scale(parent.lossyScale, m_LocalScale);

        public Vector3 position
        {
            get { return parent == null ? m_LocalPosition : parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = Rotate(Vector3.Scale(p, m_LocalScale), m_LocalRotation) + m_LocalPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parent == null ? p : parent.InverseTransformPoint(p);
            Vector3 r = Rotate(local - m_LocalPosition, -m_LocalRotation);
            return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) => Rotate(d, WorldRotation);

        /// <summary>Moves by the vector turned by this object's rotation (Space.Self).</summary>
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        static float Wrap(float deg)
        {
            deg %= 360f;
            return deg < 0 ? deg + 360f : deg;
        }

        static Vector3 Rotate(Vector3 v, float deg)
        {
            if (deg == 0f) return v;
            double a = deg * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public Transform parent
        {
            get { return go.parentGo?.transform; }
            set { SetParent(value); }
        }

        public int childCount => go.children.Count;
        public Transform GetChild(int index) => go.children[index].transform;

        public bool IsChildOf(Transform p)
        {
            for (GameObject g = go; g != null; g = g.parentGo)
            {
                if (ReferenceEquals(g, p.go)) return true;
            }
            return false;
        }

        /// <summary>Walks a "A/B/C" path of child names under this object; inactive children count.</summary>
        public Transform Find(string path)
        {
            GameObject g = go;
            foreach (string part in path.Split('/'))
            {
                g = g.children.FirstOrDefault(c => c.name == part);
                if (g == null) return null;
            }
            return g.transform;
        }

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            GameObject newParent = p == null ? null : p.go;
            if (newParent != null && p.IsChildOf(this)) throw new InvalidOperationException("SetParent would make " + name + " its own ancestor");
            Vector3 wp = position, ws = lossyScale;
            float wr = WorldRotation;
            bool wasDdol = go.Root.ddol;
            Host.Detach(go);
            go.parentGo = newParent;
            if (newParent != null)
            {
                newParent.children.Add(go);
            }
            else
            {
                go.ddol = wasDdol;
                Host.roots.Add(go);
            }
            if (worldPositionStays)
            {
                m_LocalRotation = wr - (p != null ? p.WorldRotation : 0f);
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            Host.Sync(go);
        }

        List<GameObject> Siblings => go.parentGo != null ? go.parentGo.children : Host.roots;

        public void SetSiblingIndex(int index)
        {
            List<GameObject> list = Siblings;
            Host.RemoveRef(list, go);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), go);
        }

        /// <summary>Moves to the end of its parent's children (of the root order for a root): drawn last.</summary>
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>Enumerates a snapshot of the children.</summary>
        public IEnumerator GetEnumerator() => go.children.Select(c => c.transform).ToList().GetEnumerator();
    }

    /// <summary>A UI transform: anchoredPosition is the local x and y (world and screen share one space).</summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            // anchoredPosition is the raw local x and y in this stub and ignores anchors and
            // pivot, unlike Unity, where it is measured from the anchor reference point.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }
    }
}
