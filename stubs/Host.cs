// Stands in for the Unity engine: the host's side, which builds scenes, sets serialized fields, takes input and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Coroutine
        {
            public MonoBehaviour Owner;
            public IEnumerator Routine;
            public float Wait;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string sceneName;
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> sentOnEnable = new HashSet<MonoBehaviour>();
        private static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
        private static string pendingScene;
        private static bool inFrame;

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// Sets a field as a scene file would, whatever its access.
        /// </summary>
        public static void Set(Object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        /// <summary>
        /// Takes the object and its children out of the scene: no messages, no physics, only a source for Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject root)
        {
            scene.Remove(root);
            foreach (Transform child in root.transform.children)
                MakePrefab(child.gameObject);
        }

        /// <summary>
        /// The button is down in the next frame only.
        /// </summary>
        public static void Press(string button)
        {
            Input.pressed.Add(button);
        }

        public static void Hold(string axis, float value)
        {
            Input.axes[axis] = value;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            inFrame = true;
            List<GameObject> objects = scene.ToList();
            // Unlike Unity, no Awake is ever sent. OnEnable and Start come only at the start of
            // the next frame, not when an object is made or activated.
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>(objects))
            {
                if (!behaviour.enabled)
                    sentOnEnable.Remove(behaviour);
                else if (sentOnEnable.Add(behaviour))
                    Send(behaviour, "OnEnable");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>(objects))
            {
                if (behaviour.enabled && started.Add(behaviour))
                    Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>(objects))
            {
                if (behaviour.enabled)
                    Send(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && (coroutine.Wait -= deltaTime) <= 0)
                    Step(coroutine);
            }
            // Every Rigidbody falls and moves once per frame, after Update and coroutines, with no
            // collisions. Unity steps physics at a fixed timestep before Update.
            foreach (Rigidbody body in Active<Rigidbody>(objects))
            {
                body.velocity += Physics.gravity * deltaTime;
                body.transform.position += body.velocity * deltaTime;
            }
            Triggers(objects);
            foreach (GameObject target in destroys.Keys.ToList())
            {
                if ((destroys[target] -= deltaTime) <= 0)
                {
                    // A destroyed object is only deactivated and taken out of the scene. Unlike
                    // Unity, no OnDisable or OnDestroy is sent.
                    destroys.Remove(target);
                    target.transform.SetParent(null);
                    // Out of the scene, as a prefab is.
                    MakePrefab(target);
                    target.SetActive(false);
                }
            }
            inFrame = false;
            Input.pressed.Clear();
            if (pendingScene != null)
                Load(pendingScene);
        }

        internal static void Load(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            pendingScene = null;
            scene.Clear();
            coroutines.Clear();
            destroys.Clear();
            started.Clear();
            sentOnEnable.Clear();
            touching.Clear();
            sceneName = name;
            builders[name]();
        }

        internal static IEnumerable<GameObject> Active()
        {
            return scene.Where(o => o.activeInHierarchy);
        }

        // Lazy, so an object deactivated earlier in the same pass is passed over.
        private static IEnumerable<T> Active<T>(List<GameObject> objects)
        {
            return objects.SelectMany(o => o.components.OfType<T>().ToList()).Where(c => (c as Component).gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Any two overlapping active sphere colliders get OnTriggerEnter. Unity also needs one of
        /// them to be a trigger and one to have a Rigidbody, and it sends OnTriggerStay and
        /// OnTriggerExit, which never come here.
        /// </summary>
        private static void Triggers(List<GameObject> objects)
        {
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            List<SphereCollider> colliders = Active<SphereCollider>(objects).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
            touching = now;
        }

        // A handler may deactivate either object, and then the messages stop.
        private static void Enter(SphereCollider self, SphereCollider other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                    Send(behaviour, "OnTriggerEnter", other);
            }
        }

        internal static void Destroy(GameObject target, float delay)
        {
            destroys[target] = delay;
        }

        /// <summary>
        /// Deactivated or destroyed objects lose their coroutines and get OnEnable again when active.
        /// </summary>
        internal static void Prune()
        {
            coroutines.RemoveAll(c => !c.Owner.gameObject.activeInHierarchy);
            sentOnEnable.RemoveWhere(b => !b.gameObject.activeInHierarchy);
        }

        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.Routine.MoveNext())
                coroutines.Remove(coroutine);
            else
                coroutine.Wait = coroutine.Routine.Current is WaitForSeconds wait ? wait.seconds : 0;
        }

        /// <summary>
        /// Calls the named method, whatever its access, as the engine sends its messages.
        /// </summary>
        internal static object Send(Component target, string method, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, Members);
                if (found != null)
                    return found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            return null;
        }

        /// <summary>
        /// Copies the object with its children and its components' fields; references inside it point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every field is copied, private ones too, whereas Unity copies only
                    // serialized fields. Arrays are copied as they are, so unlike in Unity, their
                    // entries are not redirected to the copies.
                    foreach (FieldInfo field in type.GetFields(Members))
                        field.SetValue(pair.Value, Duplicate(field.GetValue(pair.Key), copies));
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                copies[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        private static object Duplicate(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object original && copies.TryGetValue(original, out Object copy))
                return copy;
            if (value is Array array)
                return array.Clone();
            return value is IDictionary ? Activator.CreateInstance(value.GetType(), value) : value;
        }
    }
}
