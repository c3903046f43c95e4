// Stand-in for Unity's Animator. The animator controllers are missing art: the host gives each animator a
// placeholder RuntimeAnimatorController saying which state a bool, a trigger or Play leads to, how long a state
// lasts and which message its end sends to the object (as Unity's animation events do, by SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal string defaultState;
        internal readonly Dictionary<string, bool> defaults = new Dictionary<string, bool>();
        internal readonly Dictionary<(string, bool), string> onBool = new Dictionary<(string, bool), string>();
        internal readonly Dictionary<string, string> onTrigger = new Dictionary<string, string>();
        internal readonly Dictionary<string, (float length, string message, string next)> states = new Dictionary<string, (float, string, string)>();

        public RuntimeAnimatorController(string defaultState = "") { this.defaultState = defaultState; }
        public RuntimeAnimatorController Default(string param, bool value) { defaults[param] = value; return this; }
        public RuntimeAnimatorController OnBool(string param, bool value, string state) { onBool[(param, value)] = state; return this; }
        public RuntimeAnimatorController OnTrigger(string trigger, string state) { onTrigger[trigger] = state; return this; }
        public RuntimeAnimatorController State(string state, float length, string endMessage = null, string next = null)
        {
            states[state] = (length, endMessage, next);
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> running = new List<Animator>();
        static readonly Dictionary<int, string> hashes = new Dictionary<int, string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        [NonSerialized] string state = "";
        [NonSerialized] float stateTime;
        [NonSerialized] bool stateEnded;

        public static int StringToHash(string name)
        {
            int h = 0;
            foreach (var ch in name) h = h * 31 + ch;
            hashes[h] = name;
            return h;
        }

        void OnEnable()
        {
            running.Add(this);
            parameters.Clear();
            if (runtimeAnimatorController != null)
                foreach (var kv in runtimeAnimatorController.defaults) parameters[kv.Key] = kv.Value;
            Enter(runtimeAnimatorController?.defaultState ?? "");
        }
        void OnDisable() => running.Remove(this);

        void Enter(string s) { state = s; stateTime = 0; stateEnded = false; }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            // The state switches at once, with no blend or exit time. In Unity a parameter change
            // only lets the controller's transitions run on later updates.
            if (runtimeAnimatorController != null && runtimeAnimatorController.onBool.TryGetValue((name, value), out var s) && s != state) Enter(s);
        }
        public void SetBool(int id, bool value) => SetBool(hashes[id], value);
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
        public bool GetBool(int id) => GetBool(hashes[id]);
        /// <summary>
        /// No trigger parameter is stored; the mapped state is entered at once. In Unity a trigger
        /// stays set until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (runtimeAnimatorController != null && runtimeAnimatorController.onTrigger.TryGetValue(name, out var s)) Enter(s);
        }
        /// <summary>
        /// The layer is ignored, and normalizedTime only decides whether the state counts as
        /// already ended (1 or more); Unity starts playback at that point.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            Enter(stateName);
            if (normalizedTime >= 1) stateEnded = true;
        }
        /// <summary>
        /// Always false here; Unity returns true while a transition is blending.
        /// </summary>
        public bool IsInTransition(int layer) => false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };

        internal static void UpdateAll(float dt)
        {
            foreach (var a in running.ToList())
            {
                if (!a || a.stateEnded || a.runtimeAnimatorController == null) continue;
                if (!a.runtimeAnimatorController.states.TryGetValue(a.state, out var st)) continue;
                a.stateTime += dt;
                if (a.stateTime < st.length) continue;
                a.stateEnded = true;
                if (st.next != null) a.Enter(st.next);
                if (st.message != null) a.gameObject.SendMessage(st.message);
            }
        }
    }
}
