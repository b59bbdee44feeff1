// Stand-in for the Unity engine's object model and frame loop: Object, GameObject, Component,
// Transform, MonoBehaviour, coroutines and Invoke. Only what the game's scripts call. Transforms
// compose position and scale through their parents; rotation does not carry to children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// A GameObject is cloned with its whole hierarchy and components into the scene, keeping its
        /// local values under the new parent; any other asset is copied.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                GameObject clone = go.Clone();
                clone.name = go.name + "(Clone)";
                clone.transform.Attach(parent, false);
                if (parent == null)
                {
                    Engine.roots.Add(clone);
                }
                clone.AwakeAll();
                return clone as T;
            }
            // Unlike Unity, which clones a component's whole GameObject and returns the copy's
            // matching component, a component here, like any other non-GameObject, gets only a
            // shallow field copy and no new object in the scene.
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame, or after t seconds of game time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null)
            {
                return;
            }
            Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag not defined in the project
        /// is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Transform tran = new Transform();
            tran.gameObject = this;
            components.Add(tran);
            if (inScene)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null ? Engine.roots.Contains(this) : parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Only Awake is sent here; Unity also sends OnEnable and OnDisable on activation changes,
        /// which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                AwakeAll();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component com = (Component)Activator.CreateInstance(type, true);
            com.gameObject = this;
            components.Add(com);
            if (com is MonoBehaviour mb)
            {
                mb.TryAwake();
            }
            return com;
        }

        public T GetComponent<T>()
        {
            foreach (Component com in components)
            {
                if (!com.destroyed && com is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component com in components)
            {
                if (com is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        internal GameObject Clone()
        {
            GameObject clone = new GameObject(name, false);
            clone.tag = tag;
            clone.layer = layer;
            clone.active = active;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localEulerAngles = transform.localEulerAngles;
            clone.transform.localScale = transform.localScale;
            foreach (Component com in components.Skip(1))
            {
                Component copy = com.CloneFor(clone);
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.Attach(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Wakes every behaviour below this object that is now active in the scene and not awake yet.
        /// </summary>
        internal void AwakeAll()
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
            {
                mb.TryAwake();
            }
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component com in components)
            {
                com.destroyed = true;
            }
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// A copy of this component for a cloned object; components with events or run state reset
        /// them in OnCloned.
        /// </summary>
        internal Component CloneFor(GameObject owner)
        {
            // A shallow copy: fields that point at objects in the original hierarchy still point
            // there, while Unity remaps such references to the matching objects in the clone.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.OnCloned();
            return copy;
        }

        internal virtual void OnCloned()
        {
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { Attach(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Follows a "a/b" path over direct children, inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set { localPosition = _parent == null ? value : Vector3.Unscale(value - _parent.position, _parent.lossyScale); }
        }

        public Vector3 eulerAngles
        {
            get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
            set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
        }

        internal void Attach(Transform newParent, bool keepWorld)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Vector3 worldEuler = eulerAngles;
            bool inScene = Engine.roots.Contains(root.gameObject);
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (inScene)
            {
                Engine.roots.Add(gameObject);
            }
            if (keepWorld)
            {
                position = worldPosition;
                eulerAngles = worldEuler;
                localScale = _parent == null ? worldScale : Vector3.Unscale(worldScale, _parent.lossyScale);
                gameObject.AwakeAll();
            }
        }

        internal Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        internal string path
        {
            get { return _parent == null ? name : _parent.path + "/" + name; }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Component
    {
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<KeyValuePair<string, float[]>> invokes = new List<KeyValuePair<string, float[]>>();

        internal override void OnCloned()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
            invokes = new List<KeyValuePair<string, float[]>>();
        }

        internal void TryAwake()
        {
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
        }

        /// <summary>
        /// Calls the named message method, public or private, where this behaviour has one.
        /// </summary>
        internal void Send(string method, params object[] args)
        {
            string key = GetType().FullName + "." + method;
            if (!messages.TryGetValue(key, out MethodInfo info))
            {
                info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, args.Select(a => a.GetType()).ToArray(), null);
                messages[key] = info;
            }
            if (info != null)
            {
                try
                {
                    info.Invoke(this, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; it goes on in later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { routine = routine };
            if (Engine.Advance(co))
            {
                coroutines.Add(co);
            }
            return co;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new KeyValuePair<string, float[]>(methodName, new float[] { Time.time + time, repeatRate }));
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(inv => inv.Key == methodName);
        }
    }

    /// <summary>
    /// The frame loop: what was put off to the next frame, Start, fixed steps with physics, Update,
    /// coroutines, Invoke, tweens, then the end-of-frame destroys.
    /// </summary>
    internal static class Engine
    {
        internal const float fixedStep = 0.02f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static int frameCount;
        private static float fixedTime;

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToList())
            {
                go.DestroyNow();
            }
            roots.Clear();
            pendingDestroy.Clear();
            nextFrame.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            frameCount = 0;
            fixedTime = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.touchPending = false;
            Input.touchFrame = -1;
            Screen.SetResolution(750, 1334, false);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return roots.ToList().SelectMany(go => go.GetComponentsInChildren<MonoBehaviour>()).ToList();
        }

        internal static void Frame(float dt)
        {
            frameCount++;
            Time.deltaTime = dt;
            Time.time += dt;
            if (Input.touchPending)
            {
                Input.touchPending = false;
                Input.touchFrame = frameCount;
            }
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();
            due.ForEach(action => action());
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.started && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    // The returned value is dropped, so a Start written as an IEnumerator never
                    // runs its body, where Unity would start it as a coroutine.
                    mb.Send("Start");
                }
            }
            while (fixedTime + fixedStep <= Time.time + 0.0001f)
            {
                fixedTime += fixedStep;
                foreach (MonoBehaviour mb in ActiveBehaviours())
                {
                    if (mb.started)
                    {
                        mb.Send("FixedUpdate");
                    }
                }
                Rigidbody.Simulate(fixedStep);
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.started && mb.gameObject.activeInHierarchy)
                {
                    // LateUpdate is never sent in this stub, unlike Unity, which calls it after
                    // Update every frame.
                    mb.Send("Update");
                }
            }
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                foreach (Coroutine co in mb.coroutines.ToList())
                {
                    if (mb.coroutines.Contains(co) && frameCount >= co.resumeFrame && Time.time + 0.0001f >= co.resumeAt && !Advance(co))
                    {
                        mb.coroutines.Remove(co);
                    }
                }
                foreach (KeyValuePair<string, float[]> inv in mb.invokes.ToList())
                {
                    if (Time.time + 0.0001f >= inv.Value[0] && mb.gameObject.activeInHierarchy)
                    {
                        inv.Value[0] += inv.Value[1];
                        mb.Send(inv.Key);
                    }
                }
            }
            DG.Tweening.DOTween.Update(dt);
            Input.touchFrame = -1;
            foreach (KeyValuePair<Object, float> pending in pendingDestroy.ToList())
            {
                if (Time.time + 0.0001f >= pending.Value)
                {
                    pendingDestroy.Remove(pending);
                    if (pending.Key is GameObject go && go.transform.parent != null)
                    {
                        go.transform.parent.children.Remove(go.transform);
                    }
                    roots.Remove(pending.Key as GameObject);
                    // No OnDestroy message is sent, unlike Unity, which sends it to each destroyed
                    // behaviour that had been awake.
                    pending.Key.DestroyNow();
                }
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield; false once it has ended.
        /// </summary>
        internal static bool Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                return false;
            }
            co.resumeFrame = frameCount + 1;
            // Only WaitForSeconds is read; any other yielded value, a Coroutine or IEnumerator
            // included, resumes next frame, whereas Unity waits for a yielded coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }
}
