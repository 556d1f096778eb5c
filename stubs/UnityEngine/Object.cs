// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour, Transform
// and coroutines, with just the members that the game's scripts call. Engine.cs runs them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None, DontSave }

#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // A destroyed object equals null, as the scripts' "!= null" checks expect.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object o) => o is null || o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (var c in original.components) clone.components.Add(c.CloneTo(clone));
            // The clone is always active and its components are shallow copies that share
            // reference fields such as lists; Unity keeps the original's active state and copies
            // serialized fields and child objects.
            foreach (var c in clone.components.ToList()) Engine.Awake(c);
            return clone;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            // Awake comes even when the object is inactive, unlike Unity, which waits for
            // activation.
            Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => GetComponent(typeof(T)) as T;
        /// <summary>
        /// The Transform is not in the components list, so GetComponent&lt;Transform&gt;() gives
        /// null here, unlike Unity.
        /// </summary>
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        // Active objects in the scene only.
        public static GameObject Find(string name) => Engine.Scene.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CloneTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var r = StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
            r.name = methodName;
            return r;
        }
        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal Func<bool> ready;
        internal bool done;
    }

    // Positions and the z rotation follow the parent: a parent's z rotation turns its children's
    // positions. Scale stays the object's own.
    public class Transform : Component
    {
        Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Vector3 localEulerAngles;

        float ParentTurn => parent is null ? 0f : parent.eulerAngles.z;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Turn(localPosition, ParentTurn);
            set => localPosition = parent is null ? value : Turn(value - parent.position, -ParentTurn);
        }

        public Vector3 eulerAngles
        {
            get => localEulerAngles + new Vector3(0, 0, ParentTurn);
            set => localEulerAngles = value - new Vector3(0, 0, ParentTurn);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public void SetParent(Transform p)
        {
            var world = position;
            var turn = eulerAngles;
            parent = p;
            position = world;
            eulerAngles = turn;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }
}
