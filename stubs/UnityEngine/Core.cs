// Stands in for the Unity engine (UnityEngine): a scene of GameObjects that the host runs frame by
// frame with Engine.Frame. It holds only what the game's scripts, the other stand-ins and the
// example call; nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a is null || b is null ? !(a ?? b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject copy = clone(original as GameObject ?? (original as Component).gameObject, position, rotation, null);
            return (T)(original is GameObject ? copy : (Object)copy.GetComponent(original.GetType()));
        }

        // Copies a prefab's tree, points the copies' references inside the tree at the copies,
        // then calls Awake on them (beforeAwake lets Photon hand in its data first).
        internal static GameObject clone(GameObject original, Vector3 position, Quaternion rotation, Action<GameObject> beforeAwake) {
            var map = new Dictionary<Object, Object>();
            GameObject copy = copyTree(original, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) {
                for (Type t = c.GetType(); t != null; t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                        else if (v is Array a) f.SetValue(c, a.Clone());
                    }
                }
                if (c is MonoBehaviour b) b.started = false;
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            beforeAwake?.Invoke(copy);
            // Awake goes to every copied component, even on an inactive copy, and no OnEnable is
            // sent; Unity holds Awake back until the object is first active.
            foreach (Component c in map.Values.OfType<Component>().ToList()) Engine.send(c, "Awake");
            return copy;
        }

        static GameObject copyTree(GameObject original, Dictionary<Object, Object> map) {
            GameObject g = new GameObject(original.name) { tag = original.tag, active = original.active };
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (Component c in original.comps.Where(c => !(c is Transform))) {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                g.comps.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform) {
                GameObject childCopy = copyTree(child.gameObject, map);
                childCopy.transform.parent = g.transform;
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return g;
        }

        /// <summary>
        /// Destroys at once, so the object tests equal to null on the very next line, and no
        /// OnDestroy is sent; Unity finishes destruction after the current Update loop and calls
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object o) {
            if (o is Component c) {
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            g.transform.parent = null;
            foreach (Transform child in g.transform) Destroy(child.gameObject);
            g.destroyed = true;
            g.comps.ForEach(x => x.destroyed = true);
            Engine.objects.Remove(g);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object when a new scene loads;
        /// here Engine.Reset clears every object alike.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.active<T>().FirstOrDefault();
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> comps = new List<Component>();
        internal bool active = true, prefab;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool isPrefab => prefab || transform.parent != null && transform.parent.gameObject.isPrefab;
        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            comps.Add(c);
            // Awake is sent here even when the object is inactive; Unity waits until the object
            // becomes active.
            if (!isPrefab) Engine.send(c, "Awake");
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }
        public Quaternion rotation {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        // As in Unity, a new parent keeps the world position and rotation.
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public void Translate(Vector3 translation) => position += rotation * translation;
        /// <summary>
        /// Matches only a direct child's exact name; Unity's Transform.Find also takes a path such
        /// as "a/b" to reach deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Engine.resume(this, routine);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
    }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class HideInInspector : Attribute { }

    public static class Time {
        public static float deltaTime, time;
        public static int frameCount;
    }

    /// <summary>What Unity's player loop does, called by the host.</summary>
    public static class Engine {
        internal class Invoke { public MonoBehaviour owner; public string method; public float at, rate; }
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float at; public int frame; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invoke> invokes = new List<Invoke>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static IEnumerable<GameObject> sceneObjects => objects.Where(g => !g.isPrefab);

        /// <summary>The components of that type on the active objects of the scene.</summary>
        internal static IEnumerable<T> active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>());

        /// <summary>Unloads the scene and sets the clock back to 0.</summary>
        public static void Reset() {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            touching.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        /// <summary>Makes an object that takes no part in the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            triggers();
            List<MonoBehaviour> behaviours = active<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started)) {
                b.started = true;
                send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started)) {
                if (b && b.enabled && b.gameObject.activeInHierarchy) send(b, "Update");
            }
            invokes.RemoveAll(i => !i.owner);
            foreach (Invoke i in invokes.Where(i => i.at <= Time.time).ToList()) {
                i.at += i.rate;
                send(i.owner, i.method);
            }
            foreach (Routine r in routines.ToList()) {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < Time.frameCount && r.at <= Time.time) {
                    routines.Remove(r);
                    resume(r.owner, r.body);
                }
            }
        }

        internal static void resume(MonoBehaviour owner, IEnumerator body) {
            if (body.MoveNext()) {
                float wait = body.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add(new Routine { owner = owner, body = body, at = Time.time + wait, frame = Time.frameCount });
            }
        }

        // OnTriggerEnter2D goes to both objects when two boxes begin to overlap and one is a trigger.
        static void triggers() {
            List<BoxCollider2D> boxes = active<BoxCollider2D>().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++) {
                for (int j = i + 1; j < boxes.Count; j++) {
                    // Unity sends trigger messages only when at least one of the two has a
                    // Rigidbody2D, and also sends OnTriggerStay2D and OnTriggerExit2D; this stub
                    // needs no body and sends only OnTriggerEnter2D.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].touches(boxes[j].transform.position, boxes[j].size)) now.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p))) {
                foreach (Component c in a.gameObject.comps.ToList()) if (a && b) send(c, "OnTriggerEnter2D", b);
                foreach (Component c in b.gameObject.comps.ToList()) if (a && b) send(c, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        /// <summary>Calls the method of that name on the component, private ones too, when it has one.</summary>
        internal static void send(object target, string method, params object[] args) {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        /// <summary>Set by Quit: the host stops.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}

namespace UnityEngine.EventSystems {
    public class EventSystem { }
}
