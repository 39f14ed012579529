// Stand-in for the game engine (UnityEngine), not the engine: the frame loop, coroutines, time and
// scene loading. Engine is the host's side: it registers scenes and runs frames of a given length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? pendingScene;

        private static readonly List<Routine> _routines = new List<Routine>();
        private static int _frame;

        /// <summary>
        /// Scene builders by build index.
        /// </summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        public static IReadOnlyList<GameObject> Roots
        {
            get { return roots; }
        }

        /// <summary>
        /// Destroys every loaded object and builds the scene registered under the index.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            pendingScene = null;
            doomed.AddRange(roots);
            DestroyDoomed();
            Scenes[buildIndex]();
        }

        /// <summary>
        /// Pending Starts, then Updates, then coroutines, then animators, then destroys and a
        /// pending scene load.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            _frame++;
            Time.deltaTime = seconds * Time.timeScale;

            MonoBehaviour[] behaviours = Active<MonoBehaviour>();

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }

            foreach (Routine routine in _routines.ToArray())
            {
                routine.Resume(_frame);
            }

            _routines.RemoveAll(r => r.Done);

            foreach (Animator animator in Active<Animator>())
            {
                animator.Tick();
            }

            DestroyDoomed();

            if (pendingScene != null)
            {
                LoadScene(pendingScene.Value);
            }
        }

        internal static T[] Active<T>()
        {
            return roots.ToArray().SelectMany(r => r.GetComponentsInChildren<T>(false)).ToArray();
        }

        private static void DestroyDoomed()
        {
            foreach (GameObject root in doomed.ToArray())
            {
                if (root.destroyed)
                {
                    continue;
                }

                root.transform.SetParent(null);
                roots.Remove(root);

                foreach (GameObject go in root.Hierarchy())
                {
                    go.destroyed = true;

                    foreach (Component component in go.components)
                    {
                        component.destroyed = true;

                        if (component is MonoBehaviour behaviour)
                        {
                            StopCoroutines(behaviour);
                        }
                    }
                }
            }

            doomed.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var started = new Routine(owner, routine);
            _routines.Add(started);
            started.Step(_frame);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine routine in _routines)
            {
                if (routine.owner == (object)owner)
                {
                    routine.stopped = true;
                }
            }
        }

        /// <summary>
        /// A coroutine with the routines nested in it; a stopped one never runs on, even when it
        /// was stopped from inside its own step.
        /// </summary>
        private sealed class Routine
        {
            internal readonly MonoBehaviour owner;
            internal bool stopped;

            private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
            private float _wait;
            private int _frame;

            internal Routine(MonoBehaviour owner, IEnumerator routine)
            {
                this.owner = owner;
                _stack.Push(routine);
            }

            internal bool Done
            {
                get { return stopped || _stack.Count == 0; }
            }

            internal void Resume(int frame)
            {
                if (Done || frame == _frame)
                {
                    return;
                }

                // Frame times add up in floats; a millisecond's slack lets 60 frames of 1/60 s
                // make a second.
                _wait -= Time.deltaTime;
                if (_wait > 0.001f)
                {
                    return;
                }

                Step(frame);
            }

            internal void Step(int frame)
            {
                _frame = frame;
                _wait = 0;

                while (_stack.Count > 0)
                {
                    IEnumerator top = _stack.Peek();
                    bool more = false;

                    // As in the engine, an exception ends the coroutine and is logged; the game goes on.
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception exception)
                    {
                        Console.Error.WriteLine(exception);
                        stopped = true;
                    }

                    if (stopped)
                    {
                        return;
                    }

                    if (!more)
                    {
                        _stack.Pop();
                    }
                    else if (top.Current is IEnumerator nested)
                    {
                        _stack.Push(nested);
                    }
                    else
                    {
                        if (top.Current is WaitForSeconds wait)
                        {
                            _wait = wait.seconds;
                        }

                        return;
                    }
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// The frame's length times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;
    }
}
