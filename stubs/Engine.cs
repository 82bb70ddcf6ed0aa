// Plain stand-in of the Unity engine's scripting API, not the engine: the scene, the frame loop, time, input
// and the log. Engine is the stand-in's own; the host (example/ or a test) calls Engine.Frame for each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Object> PendingDestroys = new List<Object>();

        public static int FrameCount { get; private set; }

        // One frame with these keys held: Start before a behaviour's first Update, triggers, Update, coroutines,
        // then the frame's destroys.
        public static void Frame(params KeyCode[] held)
        {
            FrameCount++;
            Input.Next(held);
            foreach (MonoBehaviour behaviour in Behaviours(true).Where(b => !b._started))
            {
                behaviour._started = true;
                Send(behaviour, "Start");
            }
            Physics2D.Triggers();
            foreach (MonoBehaviour behaviour in Behaviours(true).Where(b => b._started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours(false))
            {
                behaviour.ResumeCoroutines();
            }
            foreach (Object obj in PendingDestroys)
            {
                obj.DestroyNow();
            }
            PendingDestroys.Clear();
        }

        // Destroys every object in the scene at once, as a scene load does.
        internal static void Unload()
        {
            foreach (GameObject obj in Scene.ToList())
            {
                obj.DestroyNow();
            }
            PendingDestroys.Clear();
            // With every collider destroyed, this drops the touching pairs without a message.
            Physics2D.Triggers();
        }

        // Unity calls Start, Update and the trigger methods by name, whatever their access.
        internal static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static List<MonoBehaviour> Behaviours(bool activeOnly) =>
            Scene.Where(g => !activeOnly || g.activeInHierarchy).SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
    }

    public static class Time
    {
        public static float time => Engine.FrameCount / 60f;
    }

    public enum KeyCode
    {
        W, A, S, D, Space, LeftShift
    }

    // Down and up compare the keys held this frame with those held the frame before.
    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _last = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown => _held.Except(_last).Any();

        public static bool GetKey(KeyCode key) => _held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_last.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _last.Contains(key);

        internal static void Next(KeyCode[] held)
        {
            _last = _held;
            _held = new HashSet<KeyCode>(held);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
