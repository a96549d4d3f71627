// Stand-in for the Unity engine (not Unity): objects, components and the scripts' base class, with
// Unity's delayed Destroy and its "== null" for destroyed objects. No physics, rendering or animation.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a prefab into the scene as name + "(Clone)", with the prefab's collider and renderer.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            if (source.collider != null) clone.AddComponent<Collider>().isTrigger = source.collider.isTrigger;
            if (source.renderer != null) clone.AddComponent<Renderer>();
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene) Engine.Objects.Add(this);
        }

        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

        /// <summary>Calls the named method on every script of the object; no receiver logs an error unless not required.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Animation animation => gameObject.animation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StartCoroutine(string methodName) => Engine.Call(this, methodName);
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera whose object is tagged MainCamera.</summary>
        public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.camera).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    /// <summary>No physics engine: a body only takes part in the touch check.</summary>
    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force) { }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material
    {
        public Color color;
    }

    /// <summary>No animation: Play does nothing.</summary>
    public class Animation : Component
    {
        public void Play(string animation) { }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class Resources
    {
        /// <summary>A prefab (not in the scene) with a collider and a renderer when Resources/PATH.prefab is in the output folder, else null.</summary>
        public static Object Load(string path)
        {
            if (!File.Exists(Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".prefab"))) return null;
            GameObject prefab = new GameObject(Path.GetFileName(path), false);
            prefab.AddComponent<Collider>();
            prefab.AddComponent<Renderer>();
            return prefab;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
