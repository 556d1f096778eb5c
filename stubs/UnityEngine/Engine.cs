// Stand-in for what the Unity player does around the scripts, and the host's side of it: scenes built
// by registered builders, frames of a fixed 1/50 s (Start, Update, coroutines, 2D contacts, then scene
// loads and destroys at the frame's end), the pointer, and the shaders included in the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static List<Shader> shaders = new List<Shader>();
        internal static string sceneToLoad;
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Component> toAwake;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static int frame;

        // The active objects of the scene, as a list taken now.
        public static List<GameObject> Scene => objects.Where(g => g.activeSelf).ToList();

        public static void AddScene(string name, Action build) => builders[name] = build;
        public static void IncludeShader(string name) => shaders.Add(new Shader { name = name });
        // A prefab: kept out of the scene, so it gets no messages and is not found; its clones are in it.
        public static void KeepOut(GameObject prefab) => objects.Remove(prefab);

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.held = true;
            Input.seen = false;
        }

        public static void Release() => Input.releasing = true;

        // A fresh start: every object goes, then the first scene is loaded and its first frame runs.
        public static void Start(string scene)
        {
            foreach (var g in objects.ToList()) Kill(g);
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            Input.held = Input.releasing = Input.up = false;
            frame = 0;
            Time.time = 0;
            Load(scene);
            Step();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
        }

        public static void Step()
        {
            Input.up = false;
            if (Input.releasing && Input.seen)
            {
                Input.held = Input.releasing = false;
                Input.up = true;
            }
            foreach (var c in Behaviours().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (var c in Behaviours().Where(c => c.started)) Send(c, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed) r.done = true;
                else if (!r.done && r.ready()) Advance(r);
                if (r.done) routines.Remove(r);
            }
            Contacts();
            if (Input.held) Input.seen = true;
            Time.time = ++frame * FrameTime;
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
        }

        // One line for the host's "show": position, rotation, scale, then Text, Animation and AudioSource.
        public static string Show(GameObject g)
        {
            var t = g.transform;
            var line = $"{g.name} position {t.position} rotation {t.eulerAngles} scale {t.localScale}";
            var text = g.GetComponent<Text>();
            if (text != null) line += $" text \"{text.text}\"";
            var animation = g.GetComponent<Animation>();
            if (animation != null) line += $" animation played {animation.plays}";
            var audio = g.GetComponent<AudioSource>();
            if (audio != null) line += $" audio {audio.clip?.name}{(audio.mute ? " muted" : "")}";
            return line;
        }

        static void Load(string scene)
        {
            foreach (var g in objects.Where(g => !g.kept).ToList()) Kill(g);
            toAwake = new List<Component>();
            builders[scene]();
            var built = toAwake;
            toAwake = null;
            foreach (var c in built.Where(c => objects.Contains(c.gameObject))) Send(c, "Awake");
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (!(o is GameObject g)) return;
            objects.Remove(g);
            g.transform.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
        }

        static List<MonoBehaviour> Behaviours() =>
            Scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // While a scene is being built, Awake waits until all its objects are made.
        internal static void Awake(Component c)
        {
            if (toAwake != null) toAwake.Add(c);
            else Send(c, "Awake");
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        // A message that returns IEnumerator runs as a coroutine.
        static void Send(Component c, string name, params object[] args)
        {
            if (Call(c, name, args) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            Advance(r);
            if (!r.done) routines.Add(r);
            return r;
        }

        // Coroutines started by that name on that behaviour stop where they wait.
        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (var r in routines.Where(r => r.owner == owner && r.name == name)) r.done = true;
        }

        static void Advance(Coroutine r)
        {
            if (!r.routine.MoveNext())
            {
                r.done = true;
                return;
            }
            switch (r.routine.Current)
            {
                case WaitForSeconds w:
                    float at = Time.time + w.seconds;
                    r.ready = () => Time.time >= at - 1e-4f;
                    break;
                case Coroutine other:
                    r.ready = () => other.done;
                    break;
                default:
                    r.ready = () => true;
                    break;
            }
        }

        // Pairs of boxes that start to overlap this frame get OnCollisionEnter2D on both sides, or
        // OnTriggerEnter2D where one is a trigger. A box scaled to zero touches nothing.
        static void Contacts()
        {
            var boxes = Scene.Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null && b.Extent.x > 0 && b.Extent.y > 0).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var starting = new List<(BoxCollider2D a, BoxCollider2D b)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var pair = (boxes[i], boxes[j]);
                    if (!boxes[i].Overlaps(boxes[j])) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair)) starting.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in starting)
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Tell(a, b, trigger);
                Tell(b, a, trigger);
            }
        }

        static void Tell(BoxCollider2D self, BoxCollider2D other, bool trigger)
        {
            foreach (var c in self.gameObject.components.ToList())
            {
                if (trigger) Send(c, "OnTriggerEnter2D", other);
                else Send(c, "OnCollisionEnter2D", new Collision2D(other.gameObject));
            }
        }
    }
}
