// Stands in for the Unity engine: objects, components and behaviours, doing the engine's work for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type Type { get; }

        public RequireComponent(Type type)
        {
            Type = type;
        }
    }

    public class Object
    {
        public string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here. Unity also takes a component, copies its whole
            // object and returns the copy's matching component.
            return (T)(Object)Host.Clone(original as GameObject);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Host.Clone(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        /// <summary>
        /// The object goes at the end of the frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject is accepted. Afterwards the reference does not compare equal to
            // null, as a destroyed Unity object does.
            Host.Destroy((GameObject)obj, t);
        }

        /// <summary>
        /// Components of type T on the scene's active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Active().SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(c => required.Type.IsInstanceOfType(c)))
                    AddComponent(required.Type);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too. By default, Unity returns a component only from
            // an active GameObject.
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            // OnDisable is never sent, and OnEnable waits for the next frame, whereas Unity sends
            // each at once.
            activeSelf = value;
            if (!value)
                Host.Prune();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the named method up to its first yield; the host resumes it each frame after Update.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            var coroutine = new Host.Coroutine { Owner = this, Routine = (IEnumerator)Host.Send(this, methodName) };
            Host.coroutines.Add(coroutine);
            Host.Step(coroutine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
