/*
 * Lets code on other threads hand work to Unity's main thread, and starts work off that thread.
 * QueueOnUpdate and QueueOnFixedUpdate append actions to locked lists. OnGUI and FixedUpdate move
 * those actions into second lists under the lock and run them outside it. Current creates a
 * GameObject named Loom on first use in play mode. OnDisable aborts tracked background threads,
 * clears the queues and lets the next access create a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{

    public struct DelayedQueueItem
    {
        public float time;
        public Action action;
    }

    private static Loom _current;
    private int _count;

    /// <summary>
    /// Filled from any thread under a lock on the list itself; the current lists are touched only
    /// by the main thread.
    /// </summary>
    private List<Action> _actions = new List<Action>();
    private List<Action> _fixedActions = new List<Action>();

    private List<Action> _currentActions = new List<Action>();
    private List<Action> _fixedCurrentActions = new List<Action>();

    /// <summary>
    /// Cleared in OnDisable when the disabled Loom was the current one.
    /// </summary>
    private static bool initialized;

    private bool hasActions = true;
    private bool hasFixedActions = true;

    private static List<Thread> threads = new List<Thread>();

    public static Loom Current
    {
        get
        {
            Initialize();
            return _current;
        }
    }

    private void Awake()
    {
        _current = this;
        initialized = true;
    }

    /// <summary>
    /// Each queue starts with room for 64 actions; OnDisable shrinks them to 0 and re-enabling
    /// restores this.
    /// </summary>
    private void OnEnable()
    {
        _actions.Capacity = 64;
        _fixedActions.Capacity = 64;
        _currentActions.Capacity = 64;
        _fixedCurrentActions.Capacity = 64;
    }

    public static void Sleep(int millisecond)
    {
        Thread.Sleep(millisecond);
    }

    public static void Initialize()
    {

        if (!initialized)
        {

            // Outside play mode no Loom is made and initialized stays false, so a later call in
            // play mode can still create one.
            if (!Application.isPlaying)
                return;
            initialized = true;
            _current = new GameObject("Loom").AddComponent<Loom>();
        }

    }

    public static void QueueOnUpdate(Action action)
    {
        lock (Current._actions)
        {
            Current._actions.Add(action);
        }
    }

    public static void QueueOnFixedUpdate(Action action)
    {
        lock (Current._fixedActions)
        {
            Current._fixedActions.Add(action);
        }

    }

    /// <summary>
    /// Runs the action on a thread-pool thread; such threads are not tracked, so OnDisable does not
    /// abort them.
    /// </summary>
    public static void RunAsync(Action a)
    {
        Initialize();
        ThreadPool.QueueUserWorkItem(RunAction, a);
    }

    public static Thread RunThread(Action a, bool isBackground = true)
    {
        Initialize();
        Thread t = null;
        Action trackedAction = null;

        // Only background threads are recorded in threads for OnDisable to abort; foreground
        // threads run untracked.
        if (isBackground)
        {
            // t is captured by the closure and assigned before Start, so the running wrapper adds
            // and removes its own thread.
            trackedAction = () =>
            {
                lock (threads)
                {
                    threads.Add(t);
                }
                a();
                lock (threads)
                {
                    threads.Remove(t);
                }
            };
        }

        t = new Thread((isBackground ? trackedAction : a).Invoke) { IsBackground = isBackground };
        t.Start();
        return t;
    }

    static void RunAction(object action)
    {
        ((Action)action)();
    }

    private void OnDisable()
    {
        lock (threads)
        {
            for (var i = 0; i < threads.Count; i++)
            {
                try
                {
                    // Any exception from Abort is swallowed so the loop still reaches the
                    // remaining threads.
                    threads[i].Abort();
                }
                catch
                {
                    //ignored
                }
            }

        }
        if (_current == this)
        {
            _current = null;
            // The next use of Current makes a new Loom.
            initialized = false;
        }
        // The queues are cleared under the same locks that other threads add under.
        lock (_actions)
        lock (_fixedActions)
        {
            _actions.Clear();
            _fixedActions.Clear();
            _currentActions.Clear();
            _fixedCurrentActions.Clear();
            _actions.Capacity = 0;
            _fixedActions.Capacity = 0;
            _currentActions.Capacity = 0;
            _fixedCurrentActions.Capacity = 0;
        }
    }

    /// <summary>
    /// Runs queued main-thread work from OnGUI, which Unity may call several times a frame. The
    /// batch is moved out under the lock and run after the lock is released. An action can
    /// therefore queue more work without blocking, and that work runs on a later call.
    /// </summary>
    private void OnGUI()
    {
        lock (_actions)
        {
            hasActions = _actions.Count > 0;
            if (hasActions)
            {
                _currentActions.AddRange(_actions);
                _actions.Clear();
            }
        }
        if (hasActions)
        {
            for (var i = 0; i < _currentActions.Count; i++)
            {
                _currentActions[i]();
            }
            _currentActions.Clear();
        }
    }

    /// <summary>
    /// Same hand-off for QueueOnFixedUpdate work, once per physics step.
    /// </summary>
    private void FixedUpdate()
    {
        lock (_fixedActions)
        {
            hasFixedActions = _fixedActions.Count > 0;
            if (hasFixedActions)
            {
                _fixedCurrentActions.AddRange(_fixedActions);
                _fixedActions.Clear();
            }
        }
        if (hasFixedActions)
        {
            for (var i = 0; i < _fixedCurrentActions.Count; i++)
            {
                _fixedCurrentActions[i]();
            }
            _fixedCurrentActions.Clear();
        }
    }
}
