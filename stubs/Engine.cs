// Stands in for the Unity engine: time, randomness, input, physics, animator, camera, shaders, particles, UI and scenes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// Both ends are included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (random.Next(0x1000001) / (float)0x1000000);
        }

        /// <summary>
        /// The top end is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalVector(string name, Vector4 value) { globals[name] = value; }
        public static void SetGlobalFloat(string name, float value) { globals[name] = value; }
        public static Vector4 GetGlobalVector(string name) { return (Vector4)globals.GetValueOrDefault(name, new Vector4()); }
        public static float GetGlobalFloat(string name) { return (float)globals.GetValueOrDefault(name, 0f); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera in the scene.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// No particles are drawn: the system is alive until it is stopped.
    /// </summary>
    public class ParticleSystem : Component
    {
        private bool alive = true;

        public bool IsAlive(bool withChildren) { return alive; }
        public void Stop(bool withChildren) { alive = false; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<SphereCollider>().Where(c => (c.transform.position - position).magnitude <= radius + c.radius).ToArray();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state == name; }
    }

    /// <summary>
    /// A store of parameters; with no controller asset, the current state is the one Play last set.
    /// </summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private string state;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
        public void SetTrigger(string name) { bools[name] = true; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.GetValueOrDefault(name); }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene's objects go and the named scene is built at the end of the frame, or at once between frames.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.Load(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.sceneName };
        }
    }
}
