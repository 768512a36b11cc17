// Stand-in for the engine's object model: Object, GameObject, Component, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and is false in a condition.
    /// </summary>
    public class Object
    {
        private static int nextInstanceId;
        private readonly int instanceId = ++nextInstanceId;
        private string objectName = "";
        internal bool destroyed;

        public Object()
        {
            EngineHost.Register(this);
        }

        public virtual string name { get => objectName; set => objectName = value; }

        public int GetInstanceID() => instanceId;

        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = x, yAlive = y;
            if (!xAlive || !yAlive)
                return xAlive == yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && !this;

        public override int GetHashCode() => instanceId;

        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)EngineHost.Clone(original, null, position, rotation);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => EngineHost.ScheduleDestroy(obj);

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        /// <summary>Refused while a component is being constructed, as the engine does: look in Awake or Start.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => GameObject.constructing > 0
            ? throw new InvalidOperationException("FindObjectsOfType is not allowed to be called from a MonoBehaviour constructor (or instance field initializer), call it in Awake or Start instead.")
            : EngineHost.SceneComponents(includeInactive).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// A scene object: a transform, its components and its active state.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static int constructing;
        internal readonly List<Component> components = new List<Component>();
        private bool isActive = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineHost.AddToScene(this);
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)AddComponent(transformType);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform { get; }

        public bool activeSelf => isActive;

        public bool activeInHierarchy => isActive && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (isActive == value)
                return;
            bool wasActive = activeInHierarchy;
            isActive = value;
            EngineHost.OnHierarchyActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// This stub adds a second Transform when asked to, while the engine refuses to add another
        /// Transform to a GameObject that already has one.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);

            Component component;
            constructing++;
            try
            {
                component = (Component)Activator.CreateInstance(type);
            }
            finally
            {
                constructing--;
            }
            component.owner = this;
            components.Add(component);
            EngineHost.FillSerializedFields(component, 0);
            if (activeInHierarchy)
                EngineHost.Activate(component);
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    /// <summary>
    /// A scripted component: gets the lifecycle messages by name and runs coroutines.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }

    /// <summary>
    /// A data asset that lives outside the scene.
    /// </summary>
    public class ScriptableObject : Object
    {
        /// <summary>
        /// The new() constraint makes this stub need a public parameterless constructor and build
        /// the object with new; the engine's CreateInstance&lt;T&gt; requires only a
        /// ScriptableObject type.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T();
            EngineHost.FillSerializedFields(instance, 0);
            return instance;
        }
    }

    /// <summary>
    /// A running coroutine; the frame loop resumes it when its wait is over.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime = float.MinValue;
        internal float resumeRealtime = float.MinValue;
    }

    /// <summary>Suspends a coroutine for the given scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Suspends a coroutine for the given unscaled time.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }
}
