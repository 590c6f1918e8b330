// Stands in for the Unity engine: objects, components, the hierarchy, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, an object that has been destroyed compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (Gone(a) && Gone(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        static bool Gone(Object o) => o is null || o.destroyed;

        internal Object Copy() => (Object)MemberwiseClone();

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            original.CopyInto(copies);
            foreach (Object copy in copies.Values) copy.Relink(copies);
            var root = (GameObject)copies[original];
            root.name = original.name + "(Clone)";
            root.transform.SetParent(parent);
            // Every copied script is awoken here, even on an inactive copy, whereas Unity does not
            // call Awake until the object is first made active.
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>()) behaviour.Awaken();
            return root;
        }

        // Points every field of a copy that names an object of the original at that object's copy,
        // and gives the copy arrays and lists of its own.
        void Relink(Dictionary<Object, Object> copies)
        {
            object Map(object item) => item is Object o && copies.TryGetValue(o, out Object copy) ? copy : item;
            for (Type type = GetType(); type != typeof(object); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Array array)
                    {
                        var arrayCopy = (Array)array.Clone();
                        if (arrayCopy.Rank == 1) for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(Map(arrayCopy.GetValue(i)), i);
                        field.SetValue(this, arrayCopy);
                    }
                    else if (value is IList list)
                    {
                        var listCopy = (IList)Activator.CreateInstance(list.GetType());
                        foreach (object item in list) listCopy.Add(Map(item));
                        field.SetValue(this, listCopy);
                    }
                    else field.SetValue(this, Map(value));
                }
        }

        /// <summary>
        /// Takes only a GameObject and no delay. It destroys at once, so the object leaves the
        /// engine's list and compares equal to null straight away, whereas Unity delays the
        /// destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent?.children.Remove(obj.transform);
            obj.MarkGone();
        }

        public static void DontDestroyOnLoad(GameObject target) => target.persistent = true;

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) =>
            Engine.objects.Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, persistent;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children) if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag, whereas Unity also calls OnEnable or OnDisable on the scripts when
        /// the state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also takes a path of names separated
        /// by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        // Calls the method of that name, private ones too, on every script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A script without the method is skipped silently, whereas Unity's default SendMessage
            // logs an error when nothing receives the message.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Message(methodName, value);
        }

        internal void CopyInto(Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)Copy();
            copies[this] = copy;
            Engine.objects.Add(copy);
            foreach (Component component in components)
            {
                Object componentCopy = copies[component] = component.Copy();
                if (componentCopy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
            }
            foreach (Transform child in transform.children) child.gameObject.CopyInto(copies);
        }

        internal void MarkGone()
        {
            destroyed = true;
            foreach (Component component in components) component.destroyed = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.MarkGone();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs the routine up to its first yield now; the engine's loop steps it once a frame after.
        public void StartCoroutine(IEnumerator routine)
        {
            if (Engine.Step(routine)) Engine.routines.Add(new Engine.Routine { owner = this, steps = routine, frame = Engine.frameCount });
        }

        internal void Awaken()
        {
            awoken = true;
            Message("Awake");
        }

        internal void Message(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        // World and local coordinates are one here: no caller needs them apart.
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles => localRotation.eulerAngles;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            localPosition = position;
            localRotation = rotation;
        }
    }

    public class RectTransform : Transform
    {
    }
}
