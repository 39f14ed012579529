// Stand-in for the game engine's Animator (UnityEngine), not the engine: the host adds the states and
// transitions that the engine would load from a controller; nothing is animated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        private readonly List<State> _states = new List<State>();
        private readonly List<Transition> _transitions = new List<Transition>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private State _current;

        public string CurrentState
        {
            get { return _current?.name; }
        }

        /// <summary>
        /// For the host. The shown object, if any, is active only while the state is current, as
        /// the state's animation would show it; it starts hidden. The first state added is entered
        /// on the first frame.
        /// </summary>
        public void AddState(string name, GameObject shown, params StateMachineBehaviour[] behaviours)
        {
            _states.Add(new State { name = name, shown = shown, behaviours = behaviours });
            shown?.SetActive(false);
        }

        /// <summary>
        /// For the host: on a trigger when no value is given, else on the bool having that value.
        /// </summary>
        public void AddTransition(string from, string to, string parameter, bool? value = null)
        {
            _transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }

        /// <summary>
        /// Takes the first transition of the current state whose condition holds; a trigger stays
        /// set until a transition uses it up.
        /// </summary>
        internal void Tick()
        {
            if (_current == null)
            {
                Enter(_states[0]);
                return;
            }

            foreach (Transition t in _transitions)
            {
                if (t.from == _current.name && (t.value == null ? _triggers.Remove(t.parameter) : GetBool(t.parameter) == t.value))
                {
                    foreach (StateMachineBehaviour behaviour in _current.behaviours)
                    {
                        behaviour.OnStateExit(this, default(AnimatorStateInfo), 0);
                    }

                    _current.shown?.SetActive(false);
                    Enter(_states.First(s => s.name == t.to));
                    return;
                }
            }
        }

        private void Enter(State state)
        {
            _current = state;
            state.shown?.SetActive(true);

            foreach (StateMachineBehaviour behaviour in state.behaviours)
            {
                behaviour.OnStateEnter(this, default(AnimatorStateInfo), 0);
            }
        }

        private class State
        {
            public string name;
            public GameObject shown;
            public StateMachineBehaviour[] behaviours;
        }

        private class Transition
        {
            public string from;
            public string to;
            public string parameter;
            public bool? value;
        }
    }
}
