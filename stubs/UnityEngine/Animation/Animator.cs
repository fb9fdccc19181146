// Stand-in for Unity's Animator: parameters and a current state, with no controller, clips or transitions.
// States are named by full path ("Base Layer.Sub.State") or by short name. The host or a test attaches
// StateMachineBehaviours with AddStateBehaviour (the stand-in's own API). Play switches state at the Animator's next
// update, as Unity does: the old state's behaviours get OnStateExit, then the new state's OnStateEnter. Each frame an
// active, enabled Animator advances normalizedTime by deltaTime * speed / length and calls OnStateUpdate.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        const string BaseLayer = "Base Layer";
        static readonly List<Animator> live = new List<Animator>();
        static readonly uint[] crcTable = BuildCrcTable();

        readonly Dictionary<int, double> parameters = new Dictionary<int, double>();
        readonly List<KeyValuePair<string, StateMachineBehaviour>> behaviours = new List<KeyValuePair<string, StateMachineBehaviour>>();
        [NonSerialized] string state;
        [NonSerialized] AnimatorStateInfo info = new AnimatorStateInfo { seconds = 1f };
        [NonSerialized] string pending;
        [NonSerialized] float pendingTime;

        public float speed { get; set; } = 1f;

        public Animator()
        {
            live.Add(this);
            // Idempotent: PlayerLoop.Reset drops the handlers, so each new Animator makes sure the loop ticks them.
            PlayerLoop.Updated -= Tick;
            PlayerLoop.Updated += Tick;
        }

        // the stand-in's own API ---------------------------------------------------------------------
        /// <summary>Attaches a behaviour to a state, or to a sub-state machine: then it gets the callbacks of every
        /// state under it, and OnStateMachineEnter when the current state moves into it. A short name means "Base Layer.name".</summary>
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            behaviours.Add(new KeyValuePair<string, StateMachineBehaviour>(FullPath(stateName), behaviour));
        }


        // parameters ---------------------------------------------------------------------------------
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)~crc;
        }

        static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        double Get(int id) { return parameters.TryGetValue(id, out var v) ? v : 0; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value ? 1 : 0; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return Get(id) != 0; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return (int)Get(id); }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return (float)Get(id); }

        /// <summary>With no transitions to use it up, a trigger stays set until ResetTrigger.</summary>
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        // states -------------------------------------------------------------------------------------
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return info; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        /// <summary>Without a normalizedTime, playing the state already playing carries on; with one, the state restarts there.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            string path = Resolve(stateName);
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (path == (pending ?? state)) return;
                normalizedTime = 0f;
            }
            pending = path;
            pendingTime = normalizedTime;
        }

        /// <summary>Steps the Animator by hand, as the frame loop does for an active, enabled one.</summary>
        public void Update(float deltaTime)
        {
            bool entered = pending != null;
            if (entered) Switch();
            info.time += deltaTime * speed / info.seconds;
            if (!entered) Each(state, b => b.OnStateUpdate(this, info, 0));
        }

        static void Tick()
        {
            live.RemoveAll(a => a.destroyed);
            foreach (var a in live.ToArray())
                if (!a.destroyed && a.isActiveAndEnabled) a.Update(Time.deltaTime);
        }

        void Switch()
        {
            string old = state, next = pending;
            AnimatorStateInfo oldInfo = info;
            pending = null;
            Each(old, b => b.OnStateExit(this, oldInfo, 0));
            state = next;
            info = new AnimatorStateInfo
            {
                fullPath = StringToHash(next),
                shortName = StringToHash(next.Substring(next.LastIndexOf('.') + 1)),
                time = pendingTime,
                seconds = 1f
            };
            foreach (var pair in behaviours.ToArray())
            {
                string machine = pair.Key + ".";
                if (next.StartsWith(machine, StringComparison.Ordinal) && (old == null || !old.StartsWith(machine, StringComparison.Ordinal)))
                    Safe(() => pair.Value.OnStateMachineEnter(this, StringToHash(pair.Key)));
            }
            Each(next, b => b.OnStateEnter(this, info, 0));
        }

        void Each(string statePath, Action<StateMachineBehaviour> call)
        {
            if (statePath == null) return;
            foreach (var pair in behaviours.ToArray())
                if (statePath == pair.Key || statePath.StartsWith(pair.Key + ".", StringComparison.Ordinal))
                    Safe(() => call(pair.Value));
        }

        static void Safe(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static string FullPath(string name) { return name.IndexOf('.') >= 0 ? name : BaseLayer + "." + name; }

        string Resolve(string name)
        {
            if (name.IndexOf('.') >= 0) return name;
            foreach (var pair in behaviours)
                if (pair.Key.EndsWith("." + name, StringComparison.Ordinal)) return pair.Key;
            return BaseLayer + "." + name;
        }
    }
}
