// Stand-in for Unity's Animator. There are no clips: the host describes states (length, next state),
// animation events (a method sent to the animator's object at a time in a state) and
// StateMachineBehaviours, and the animator plays them on the virtual clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal float stateLength, stateTime;

        public float length { get { return stateLength > 0 ? stateLength : float.PositiveInfinity; } }
        public float normalizedTime { get { return stateLength > 0 ? stateTime / stateLength : 0f; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the current state's
        /// motion loops.
        /// </summary>
        public bool loop { get { return false; } }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string name, next;
            public float length;
            public readonly List<AnimEvent> events = new List<AnimEvent>();
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        class AnimEvent { public float time; public string method; public object arg; }

        List<State> states = new List<State>();
        Dictionary<string, string> triggerMap = new Dictionary<string, string>();
        Dictionary<(string, int), string> integerMap = new Dictionary<(string, int), string>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<string> triggers = new List<string>();
        State current;
        float stateTime;
        bool finished;   // a state with a length and no next state stays, idle, at its end

        public float speed { get; set; } = 1f;

        // ---------- host extras ----------

        public void AddState(string state, float length, string next = null)
        {
            var s = Get(state);
            if (s == null) { s = new State { name = state }; states.Add(s); }
            s.length = length;
            s.next = next;
            if (live && current == null) Enter(states[0]);
        }

        public void AddEvent(string state, float time, string method, object arg = null)
        {
            var events = Need(state).events;
            int at = events.FindIndex(e => e.time > time);
            events.Insert(at < 0 ? events.Count : at, new AnimEvent { time = time, method = method, arg = arg });
        }

        public void AddBehaviour(string state, StateMachineBehaviour behaviour) { Need(state).behaviours.Add(behaviour); }
        public void MapTrigger(string trigger, string state) { triggerMap[trigger] = state; }
        public void MapInteger(string parameter, int value, string state) { integerMap[(parameter, value)] = state; }
        public IReadOnlyList<string> Triggers { get { return triggers; } }

        State Get(string name) { return states.Find(s => s.name == name); }

        State Need(string name)
        {
            var s = Get(name);
            if (s == null) { s = new State { name = name }; states.Add(s); }
            return s;
        }

        // ---------- Unity API ----------

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        /// <summary>
        /// The layer and normalizedTime are ignored, so the state always starts at time 0. Unity
        /// starts the state at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            triggers.Add(stateName);
            Enter(Need(stateName));
        }

        /// <summary>
        /// Switches state at once, either to the state MapTrigger named or to a state with the
        /// trigger's name, and stores true as a parameter only when neither exists. Unity only sets
        /// the trigger for a transition to consume on a later update.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            string target;
            if (triggerMap.TryGetValue(name, out target)) Enter(Need(target));
            else if (Get(name) != null) Enter(Get(name));
            else parameters[name] = true;
        }

        /// <summary>
        /// A value mapped by MapInteger switches state immediately here. Unity only stores the
        /// parameter and leaves any change to its transitions.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
            string target;
            if (integerMap.TryGetValue((name, value), out target)) Enter(Need(target));
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }

        AnimatorStateInfo Info(State s)
        {
            return new AnimatorStateInfo { stateLength = s == null ? 0 : s.length, stateTime = stateTime };
        }

        // ---------- playing ----------

        void Enter(State s)
        {
            if (current != null && !finished) Exit(current);
            current = s;
            stateTime = 0f;
            finished = false;
            firedUpTo = -1f;
            entered++;
            foreach (var b in s.behaviours.ToArray()) Guard(() => b.OnStateEnter(this, Info(s), 0));
        }

        void Exit(State s)
        {
            var info = Info(s);
            foreach (var b in s.behaviours.ToArray()) Guard(() => b.OnStateExit(this, info, 0));
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Messages.Report(e); }
        }

        float firedUpTo = -1f;   // events at times <= this have fired in the current state
        int entered;             // counts Enter calls, to notice a state change made by an event or a behaviour

        internal void Advance(float dt)
        {
            if (!isActiveAndEnabled || current == null || finished) return;
            var s = current;
            int gen = entered;
            stateTime += dt * speed;
            float end = s.length > 0 ? Math.Min(stateTime, s.length) : stateTime;
            foreach (var e in s.events.ToArray())
            {
                if (e.time <= firedUpTo || e.time > end) continue;
                firedUpTo = e.time;
                if (e.arg == null) gameObject.SendMessage(e.method);
                else gameObject.SendMessage(e.method, e.arg);
                if (entered != gen || !isActiveAndEnabled) return;
            }
            firedUpTo = end;
            if (s.length > 0 && stateTime >= s.length)
            {
                finished = true;
                Exit(s);
                if (entered != gen) return;
                if (s.next != null) Enter(Need(s.next));
            }
        }

        internal override void EngineEnabled()
        {
            current = null;
            finished = false;
            if (states.Count > 0) Enter(states[0]);
        }

        internal override void EngineCopyFrom(Component original)
        {
            var o = (Animator)original;
            states = o.states.ConvertAll(s =>
            {
                var c = new State { name = s.name, next = s.next, length = s.length };
                c.events.AddRange(s.events);
                c.behaviours.AddRange(s.behaviours);
                return c;
            });
            triggerMap = new Dictionary<string, string>(o.triggerMap);
            integerMap = new Dictionary<(string, int), string>(o.integerMap);
            parameters = new Dictionary<string, object>();
            triggers = new List<string>();
            current = null;
            stateTime = 0f;
            finished = false;
            firedUpTo = -1f;
        }
    }
}
