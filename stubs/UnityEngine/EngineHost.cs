// Stand-in for the engine's player loop and scene: the host API (Frame, Unload, SetField), Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: runs frames, drops the scene, and fills inspector fields as scene
    /// data would. It has no engine counterpart.
    /// </summary>
    public static class EngineHost
    {
        private const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<int, Object> objects = new Dictionary<int, Object>();
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame: Start, Update, coroutines, LateUpdate, tweens, then the end-of-frame destroys.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);

            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                if (!behaviour.started && IsLive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }

            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                if (behaviour.started && IsLive(behaviour))
                    Send(behaviour, "Update");

            foreach (Coroutine coroutine in coroutines.ToList())
                if (!coroutine.done && coroutine.owner && Time.frameCount >= coroutine.resumeFrame &&
                    Time.time >= coroutine.resumeTime && Time.realtimeSinceStartup >= coroutine.resumeRealtime)
                    Step(coroutine);
            coroutines.RemoveAll(c => c.done || !c.owner);

            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                if (behaviour.started && IsLive(behaviour))
                    Send(behaviour, "LateUpdate");

            // Tweens advance after LateUpdate here; DOTween's default update type runs them during
            // Update.
            DG.Tweening.ShortcutExtensions.Step(Time.deltaTime);
            ProcessDestroys();
        }

        /// <summary>
        /// Drops every object as a new play session does, without sending messages. PlayerPrefs are kept.
        /// </summary>
        public static void Unload()
        {
            foreach (Object obj in objects.Values)
                obj.destroyed = true;
            objects.Clear();
            scene.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            DG.Tweening.ShortcutExtensions.Clear();
            Time.Reset();
            RenderSettings.fog = false;
            RenderSettings.fogColor = Color.gray;
            Input.mousePosition = Vector3.zero;
            Input.touches = new Touch[0];
            Screen.dpi = 400f;
            Social.Reset();
            Handheld.Vibrations = 0;
            MoreMountains.NiceVibrations.MMVibrationManager.Reset();
        }

        /// <summary>
        /// Sets a private inspector field, as the scene's data would.
        /// </summary>
        public static void SetField(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, DeclaredInstance);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException("No field " + name + " on " + target.GetType().Name);
        }

        internal static void Register(Object obj) => objects[obj.GetInstanceID()] = obj;

        internal static Object Find(int instanceId) => objects.TryGetValue(instanceId, out Object obj) && obj ? obj : null;

        internal static IEnumerable<Object> AllObjects => objects.Values;

        internal static void AddToScene(GameObject gameObject) => scene.Add(gameObject);

        internal static IEnumerable<Component> SceneComponents(bool includeInactive) =>
            scene.Where(go => go && (includeInactive || go.activeInHierarchy)).SelectMany(go => go.components).Where(c => c).ToList();

        private static List<MonoBehaviour> ActiveBehaviours() =>
            SceneComponents(false).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();

        private static bool IsLive(MonoBehaviour behaviour) => behaviour && behaviour.gameObject.activeInHierarchy;

        #region Messages
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, DeclaredInstance, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                // The return value is discarded, so an IEnumerator Start never runs as a
                // coroutine; Unity starts it as one.
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                // The original exception is rethrown and ends the frame here; Unity logs it and
                // goes on with the remaining behaviours.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>Awake once, then OnEnable, for a component whose object is active.</summary>
        internal static void Activate(Component component)
        {
            if (!(component is MonoBehaviour behaviour) || !behaviour)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (IsLive(behaviour))
                Send(behaviour, "OnEnable");
        }

        internal static void OnHierarchyActiveChanged(GameObject gameObject, bool wasActive)
        {
            if (wasActive != gameObject.activeInHierarchy)
                Propagate(gameObject, !wasActive);
        }

        private static void Propagate(GameObject gameObject, bool nowActive)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                if (nowActive)
                    Activate(component);
                else if (component is MonoBehaviour behaviour && behaviour && behaviour.awoken)
                {
                    Send(behaviour, "OnDisable");
                    StopCoroutines(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject, nowActive);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Step(coroutine);
            if (!coroutine.done)
                coroutines.Add(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            // Any other yielded value, including a nested coroutine or WaitForEndOfFrame, waits
            // only until the next frame here; Unity waits for a yielded coroutine to finish and
            // resumes WaitForEndOfFrame in the same frame.
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : float.MinValue;
            coroutine.resumeRealtime = coroutine.routine.Current is WaitForSecondsRealtime realtimeWait
                ? Time.realtimeSinceStartup + realtimeWait.seconds : float.MinValue;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
                if (ReferenceEquals(coroutine.owner, owner))
                    coroutine.done = true;
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj)
        {
            if (obj && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object obj in batch.Where(o => o))
                {
                    if (obj is GameObject gameObject)
                        DestroyGameObject(gameObject);
                    else if (obj is Component component)
                        DestroyComponent(component, component.gameObject.activeInHierarchy);
                    else
                        obj.destroyed = true;
                }
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var hierarchy = new List<(GameObject, bool)>();
            CollectHierarchy(root.transform, hierarchy);
            root.transform.Detach();
            foreach ((GameObject gameObject, bool wasActive) in hierarchy)
            {
                foreach (Component component in gameObject.components.ToList())
                    DestroyComponent(component, wasActive);
                gameObject.destroyed = true;
                scene.Remove(gameObject);
            }
        }

        private static void CollectHierarchy(Transform transform, List<(GameObject, bool)> hierarchy)
        {
            hierarchy.Add((transform.gameObject, transform.gameObject.activeInHierarchy));
            foreach (Transform child in transform.children)
                CollectHierarchy(child, hierarchy);
        }

        private static void DestroyComponent(Component component, bool wasActive)
        {
            if (component is MonoBehaviour behaviour && behaviour.awoken)
            {
                if (wasActive)
                    Send(behaviour, "OnDisable");
                Send(behaviour, "OnDestroy");
                StopCoroutines(behaviour);
            }
            component.gameObject.components.Remove(component);
            component.destroyed = true;
        }
        #endregion

        #region Serialized fields
        /// <summary>
        /// The fields the engine serializes: public ones not marked NonSerialized, and [SerializeField] ones.
        /// </summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) &&
                 t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                    if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
                        yield return field;
        }

        /// <summary>
        /// As a scene load does, gives every null serializable field a new empty value.
        /// </summary>
        internal static void FillSerializedFields(object target, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo field in SerializedFields(target.GetType()))
                if (field.GetValue(target) == null)
                {
                    object value = NewEmpty(field.FieldType, depth);
                    if (value != null)
                        field.SetValue(target, value);
                }
        }

        private static object NewEmpty(Type type, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (!type.IsClass || type.IsAbstract || !type.IsSerializable || typeof(Object).IsAssignableFrom(type) ||
                typeof(Delegate).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            object value = Activator.CreateInstance(type);
            FillSerializedFields(value, depth + 1);
            return value;
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is GameObject go ? go : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copies = new List<(GameObject source, GameObject copy)>();
            GameObject root = CopyHierarchy(source, null, map, copies);
            root.name = source.name + "(Clone)";

            foreach (Component component in copies.SelectMany(c => c.source.components.Skip(1)))
                foreach (FieldInfo field in SerializedFields(component.GetType()))
                    field.SetValue(map[component], Remap(field.GetValue(component), map));

            // With a parent given, position and rotation are ignored here; Unity's Instantiate
            // overload that takes position, rotation and parent places the copy at that world
            // position.
            if (parent != null)
                root.transform.SetParent(parent, false);
            else
            {
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
            }
            foreach ((GameObject from, GameObject to) in copies.Skip(1))
                to.SetActive(from.activeSelf);
            root.SetActive(source.activeSelf);
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(GameObject, GameObject)> copies)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            copy.SetActive(false);
            copies.Add((source, copy));
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null)
                copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
                map[component] = copy.GetComponent(component.GetType()) ?? copy.AddComponent(component.GetType());
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, copy.transform, map, copies);
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                return mapped;
            // A UnityEvent field becomes a new, empty event, so persistent listeners are lost;
            // Unity's Instantiate copies serialized persistent calls.
            if (value is Events.UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            return value;
        }
        #endregion
    }

    /// <summary>
    /// Frame timing. The host advances it through EngineHost.Frame.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta * timeScale;
            time += deltaTime;
            // This grows by the unscaled frame step; in Unity it follows real elapsed time.
            realtimeSinceStartup += delta;
        }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// Writes log lines to the console.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Writes to standard output; Unity's Debug.Log goes to the Editor console and the player
        /// log.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }
}
