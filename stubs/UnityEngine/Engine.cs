// Stand-in for the Unity engine (not Unity): the player loop, scenes, messages, coroutines and the
// touch check that stands in for physics. Engine is the stand-in's own control, used by the example
// and the tests where the Unity editor and player would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static List<GameObject> Objects = new List<GameObject>();
        // What GUI.Button and GUI.Label drew in the last frame: kind, rect, text, background texture.
        public static List<(string kind, Rect rect, string text, string texture)> Drawn = new List<(string, Rect, string, string)>();
        // Input for one frame.
        public static List<KeyCode> Keys = new List<KeyCode>();
        public static Vector2? Click;
        public static Touch[] Touches = new Touch[0];
        public static bool Quit;

        internal static string Pending;
        internal static List<Object> Destroyed = new List<Object>();
        internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static List<(MonoBehaviour owner, IEnumerator routine, float wake)> Routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(GameObject, Collider)> Touching = new HashSet<(GameObject, Collider)>();

        /// <summary>
        /// Drops every object and the scene's settings (fog off), builds the named scene, then runs
        /// every Awake in creation order.
        /// </summary>
        public static void Load(string name)
        {
            Objects.Clear(); Behaviours.Clear(); Destroyed.Clear(); Routines.Clear(); Touching.Clear();
            RenderSettings.fog = false;
            Scenes[name]();
            foreach (MonoBehaviour behaviour in Behaviours.ToArray()) Call(behaviour, "Awake");
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in Live()) Call(behaviour, "Update");
            foreach (var routine in Routines.ToArray())
                if (routine.owner != null && Time.time >= routine.wake)
                {
                    Routines.Remove(routine);
                    StartCoroutine(routine.owner, routine.routine);
                }
            CheckTouches();
            Drawn.Clear();
            foreach (MonoBehaviour behaviour in Live()) Call(behaviour, "OnGUI");
            foreach (Object dead in Destroyed)
            {
                dead.destroyed = true;
                if (dead is GameObject gameObject)
                {
                    Objects.Remove(gameObject);
                    foreach (Component component in gameObject.components) component.destroyed = true;
                }
            }
            Destroyed.Clear();
            if (Pending != null)
            {
                string name = Pending;
                Pending = null;
                Load(name);
            }
            Keys.Clear(); Click = null; Touches = new Touch[0];
        }

        static MonoBehaviour[] Live() => Behaviours.Where(behaviour => behaviour != null).ToArray();

        /// <summary>Calls a message method of any access by reflection; false when the script has none.</summary>
        internal static bool Call(MonoBehaviour behaviour, string name, object value = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            object result = method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            if (result is IEnumerator routine) StartCoroutine(behaviour, routine);
            return true;
        }

        /// <summary>Runs a coroutine to its next yield; it goes on next frame, or after a WaitForSeconds.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : Time.deltaTime / 2;
            Routines.Add((owner, routine, Time.time + wait));
        }

        /// <summary>
        /// A body touches a collider while |dx|, |dy| and |dz| are all under 2; on the first frame of a
        /// touch the body gets OnTriggerEnter (trigger) or OnCollisionEnter.
        /// </summary>
        static void CheckTouches()
        {
            foreach (GameObject body in Objects.Where(o => o.rigidbody != null).ToArray())
                foreach (GameObject other in Objects.ToArray())
                {
                    Collider collider = other.collider;
                    if (collider == null || other == body) continue;
                    Vector3 d = other.transform.position - body.transform.position;
                    if (Math.Abs(d.x) >= 2 || Math.Abs(d.y) >= 2 || Math.Abs(d.z) >= 2)
                    {
                        Touching.Remove((body, collider));
                        continue;
                    }
                    if (!Touching.Add((body, collider))) continue;
                    if (collider.isTrigger)
                        body.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
                    else
                        body.SendMessage("OnCollisionEnter", new Collision { gameObject = other }, SendMessageOptions.DontRequireReceiver);
                }
        }
    }
}
