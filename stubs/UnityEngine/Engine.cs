// Stands in for the Unity engine: its objects, components, attributes and the host's player loop.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Removes the component at once and takes only components here; Unity also accepts a
        /// GameObject and destroys after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = (Component)obj;
            component.gameObject.components.Remove(component);
            component.gameObject = null;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform = new Transform();
        public int layer;

        public GameObject()
        {
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.Find(component => component is T) as T;
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, fixedDeltaTime = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed here; Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Debug
    {
        public static bool isDebugBuild = true;

        /// <summary>
        /// Draws nothing here; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // The host's part: Unity runs these messages itself, frame by frame.
    public static class PlayerLoop
    {
        static double accumulated;

        public static void Clear()
        {
            GameObject.scene.Clear();
            accumulated = 0;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            for (accumulated += deltaTime; accumulated >= Time.fixedDeltaTime; accumulated -= Time.fixedDeltaTime)
            {
                // Time.deltaTime keeps the frame's time during FixedUpdate here; Unity gives
                // fixedDeltaTime there.
                SendAll("FixedUpdate");
            }
            SendAll("Update");
            SendAll("OnGUI");
        }

        static void SendAll(string message)
        {
            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component.gameObject == null)
                    {
                        continue;
                    }
                    if (!component.started)
                    {
                        component.started = true;
                        Send(component, "Start");
                    }
                    Send(component, message);
                }
            }
        }

        internal static void Send(Component component, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                     | BindingFlags.DeclaredOnly;
            for (System.Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, null, System.Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(component, null);
                    return;
                }
            }
        }
    }

    public abstract class PropertyAttribute : System.Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class RequireComponent : System.Attribute
    {
        public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2)
        {
        }
    }
}
