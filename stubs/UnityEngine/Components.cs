// Stand-in for the Unity components that the game's scripts use: camera and 3D raycast (aiming), 2D boxes
// and contacts, animation, audio (each play is logged), UI text, and scene loading.
using System;
using UnityEngine.UI;

namespace UnityEngine
{
    // Screen units are world units; the ray goes along +z.
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Scene.Find(g => g.tag == "MainCamera")?.GetComponent<Camera>();
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        // The nearest BoxCollider whose front face the ray (along +z) meets within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            foreach (var g in Engine.Scene)
            {
                var box = g.GetComponent<BoxCollider>();
                if (box == null) continue;
                Vector3 p = g.transform.position, s = g.transform.localScale;
                float front = p.z - box.size.z * s.z / 2, distance = front - ray.origin.z;
                if (Math.Abs(ray.origin.x - p.x) > box.size.x * s.x / 2 || Math.Abs(ray.origin.y - p.y) > box.size.y * s.y / 2
                    || distance < 0 || distance > maxDistance) continue;
                maxDistance = distance;
                hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, front);
                found = true;
            }
            return found;
        }
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal Vector2 Extent => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y);

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < Extent.x + other.Extent.x && Math.Abs(a.y - b.y) * 2 < Extent.y + other.Extent.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public class Animation : Behaviour
    {
        internal int plays;

        public void Play()
        {
            plays++;
            Debug.Log(gameObject.name + " animation plays");
        }
    }

    // A named blank placeholder.
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;

        public void Play() => Log("plays", clip);
        public void PlayOneShot(AudioClip once) => Log("plays once", once);
        void Log(string what, AudioClip c) => Debug.Log($"{gameObject.name} {what} {c?.name}{(mute ? " (muted)" : "")}");
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every object not kept by DontDestroyOnLoad goes and the scene is built.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
