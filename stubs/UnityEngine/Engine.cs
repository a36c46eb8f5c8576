// Stand-in for the Unity engine (UnityEngine): the player loop, coroutines, Invoke, Instantiate and
// Time. Unity has no Engine class: Frame and Run are the host-facing members that step frames; the
// rest is the engine's inside, keeping the rules listed in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame in unscaled seconds.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invocations = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static bool copying;
        internal static int frame;
        internal static double time, realtime;

        /// <summary>Runs frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, Invoke and coroutines, LateUpdate, end of frame.</summary>
        public static void Frame()
        {
            frame++;
            realtime += FrameTime;
            time += FrameTime * Time.timeScale;
            for (bool started = true; started;)
            {
                started = false;
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    if (behaviour.started || !behaviour.awoken || !Runs(behaviour)) continue;
                    behaviour.started = started = true;
                    Send(behaviour, "Start", null);
                }
            }
            // FixedUpdate is sent once per frame, just before Update, at any time scale; Unity
            // sends it zero or more times per frame to keep pace with the fixed timestep in scaled
            // time.
            Dispatch("FixedUpdate");
            Dispatch("Update");
            foreach (var invocation in invocations.ToArray())
            {
                if (time < invocation.at - 1e-4) continue;
                invocations.Remove(invocation);
                Send(invocation.owner, invocation.method, null);
            }
            RunCoroutines(false);
            Dispatch("LateUpdate");
            RunCoroutines(true);
        }

        static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Dispatch(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour)) Send(behaviour, message, null);
            }
        }

        internal static Component Attach(GameObject owner, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = owner;
            owner.components.Add(component);
            if (component is MonoBehaviour behaviour) behaviours.Add(behaviour);
            return component;
        }

        /// <summary>Runs Awake, in creation order, on the components under root that are now active for the first time.</summary>
        internal static void Awaken(GameObject root)
        {
            if (copying) return;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.awoken || !behaviour.gameObject.activeInHierarchy || !Within(behaviour.transform, root.transform)) continue;
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
        }

        static bool Within(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
            {
                if (t == root) return true;
            }
            return false;
        }

        /// <summary>Calls a message by name, found on the class or its bases, private or not.</summary>
        internal static object Send(MonoBehaviour target, string name, object argument)
        {
            MethodInfo method = FindMethod(target.GetType(), name, argument != null);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            if (methods.TryGetValue((type, name, withArgument), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
                found = named.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0))
                    ?? named.FirstOrDefault(m => m.GetParameters().Length == 0);
            }
            methods[(type, name, withArgument)] = found;
            return found;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add((owner, method, time + delay));
        }

        /// <summary>Runs the coroutine at once up to its first yield; not on an inactive object.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string method)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner && coroutine.method == method) coroutine.stopped = true;
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        /// <summary>Deactivating an object stops the coroutines of its components.</summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (!coroutine.owner.gameObject.activeInHierarchy) coroutine.stopped = true;
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.stopped || coroutine.wait is WaitForEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && !Ready(coroutine)) continue;
                Advance(coroutine);
            }
        }

        static bool Ready(Coroutine coroutine)
        {
            if (coroutine.waitFrame >= frame) return false;
            if (coroutine.wait is WaitForSeconds) return time >= coroutine.resumeAt - 1e-4;
            if (coroutine.wait is WWW request) request.Wait();
            // Any other yielded value resumes on the next frame after Update here, including a
            // Coroutine; in Unity, yielding a Coroutine waits until that coroutine has finished.
            return true;
        }

        static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || coroutine.stopped)
            {
                coroutine.stopped = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.waitFrame = frame;
            if (coroutine.wait is WaitForSeconds seconds) coroutine.resumeAt = time + seconds.seconds;
        }

        /// <summary>
        /// Copies a GameObject with its children and components. Serialized fields are copied, and
        /// those that point into the copied hierarchy point at the copies; events and other
        /// collections are the copy's own. The copy's components awake if it is active.
        /// </summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy;
            copying = true;
            try
            {
                copy = CopyTree(source, null, copies);
                foreach (KeyValuePair<Object, Object> pair in copies)
                {
                    if (pair.Key is Component component) CopyFields(component, (Component)pair.Value, copies);
                }
            }
            finally
            {
                copying = false;
            }
            copy.name = source.name + "(Clone)";
            Awaken(copy);
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.active = source.active;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component component in source.components)
            {
                if (!(component is Transform)) copies[component] = Attach(copy, component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || !engineType && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    object value = field.GetValue(source);
                    if (value is Object reference)
                    {
                        value = copies.TryGetValue(reference, out Object inCopy) ? inCopy : reference;
                    }
                    else if (value is Object[] array)
                    {
                        array = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] != null && copies.TryGetValue(array[i], out Object inCopy)) array[i] = inCopy;
                        }
                        value = array;
                    }
                    else if (value != null && !(value is string) && !field.FieldType.IsValueType)
                    {
                        // Fields of other reference types keep what the copy's constructor and
                        // initializers gave them, such as lists, non-Object arrays and
                        // [Serializable] classes; Unity copies the serialized contents of such
                        // fields into the clone.
                        continue;
                    }
                    field.SetValue(copy, value);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int waitFrame;
        internal double resumeAt;
        internal bool stopped;
    }

    /// <summary>Waits in scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>The stand-in's own clock, advanced by the frames it runs.</summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float time { get { return (float)Engine.time; } }
        /// <summary>
        /// A fixed step times timeScale here; in Unity deltaTime is the measured length of the last
        /// frame, so scripts see no frame-to-frame variation in this stub.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Read-only and fixed at the frame length here; Unity lets scripts set fixedDeltaTime,
        /// which defaults to 0.02.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
    }
}
