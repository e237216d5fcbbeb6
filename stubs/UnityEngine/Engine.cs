// Stand-in for the Unity engine's player loop. The host (the example) builds the scene, marks
// prefabs with Engine.Prefab and runs one frame of 0.02 s of game time per Engine.Frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Object> doomed = new List<Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int colliderIds;

        // An object outside the scene: no lifecycle, no physics; its clones are in the scene.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public static void Frame()
        {
            Time.Advance();
            Input.Advance();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            if (Time.timeScale > 0)
            {
                // Runs exactly once per frame, whereas Unity runs FixedUpdate as many times as
                // fixed steps fit into the frame's time.
                Pass("FixedUpdate");
                Triggers();
            }
            Pass("Update");
            foreach (Coroutine c in routines.ToArray())
                if (c.Due)
                    c.Step();
            routines.RemoveAll(c => c.done);
            // Called once per frame, whereas Unity calls OnGUI several times per frame, once for
            // each GUI event.
            Pass("OnGUI");
            foreach (Object o in doomed.ToArray())
                Kill(o);
            doomed.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        static void Pass(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started)
                    Call(b, message);
        }

        // After FixedUpdate: a trigger that starts to overlap a collider tells both objects.
        static void Triggers()
        {
            // Unlike Unity, no Rigidbody is needed on either object, and only OnTriggerEnter is
            // sent: staying, leaving, and collisions between two non-trigger colliders send
            // nothing.
            List<Collider> active = colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in active)
            {
                if (!a.isTrigger)
                    continue;
                foreach (Collider b in active)
                {
                    if (a == b || (b.isTrigger && b.id < a.id) || !a.Overlaps(b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        // Awake, then OnEnable, for each component of an object that became active, and its children.
        internal static void Propagate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (on)
                    Wake(c);
                else if (c is MonoBehaviour m && m.live)
                    Toggle(m, false);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject, on);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is Collider k)
                {
                    k.id = ++colliderIds;
                    colliders.Add(k);
                }
                if (c is MonoBehaviour b)
                {
                    behaviours.Add(b);
                    Call(b, "Awake");
                }
            }
            if (c is MonoBehaviour m && m.enabled && !m.live && c.gameObject.activeInHierarchy)
                Toggle(m, true);
        }

        // OnEnable or OnDisable; a script on an object that is deactivated loses its coroutines.
        internal static void Toggle(MonoBehaviour m, bool on)
        {
            m.live = on;
            if (!on && !m.gameObject.activeInHierarchy)
                foreach (Coroutine c in routines)
                    if (c.owner == m)
                        c.done = true;
            Call(m, on ? "OnEnable" : "OnDisable");
        }

        internal static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform))
                        Kill(c);
                go.transform.parent = null;
                go.destroyed = go.transform.destroyed = true;
                return;
            }
            Component component = (Component)o;
            if (component is MonoBehaviour m)
            {
                if (m.live)
                    Toggle(m, false);
                foreach (Coroutine c in routines)
                    if (c.owner == m)
                        c.done = true;
                if (m.awoken)
                    Call(m, "OnDestroy");
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }

        // Calls the named method on each script of the object; returns how many had it.
        internal static int Send(GameObject go, string message, object value)
        {
            int receivers = 0;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && Call(b, message, value))
                    receivers++;
            return receivers;
        }

        internal static void Require(string message, int receivers, SendMessageOptions options)
        {
            if (receivers == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        // Script messages are found by name, private or not; an exception is logged, as Unity does.
        static bool Call(MonoBehaviour b, string message, object value = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = i == 0 && value != null ? value : parameters[i].DefaultValue;
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}
