// Stand-in for the Unity engine's Animator (plain, in-process): keeps its parameters and the name of the current state, set by Play or by the "state" parameter.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
    }

    // The animator controller asset: its table of the state it goes to for each value of "state", given by the host.
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<int, string> states = new Dictionary<int, string>();
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;  // given by the host; an asset, so instantiated copies share it
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string state = "idle";

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; } }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value)
        {
            if (name == "state" && GetInteger(name) != value && runtimeAnimatorController != null && runtimeAnimatorController.states.TryGetValue(value, out var s)) Go(s);
            ints[name] = value;
        }
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void Play(string stateName) => Go(stateName);
        public void SetTime(double time) { }  // no playback time is kept
        void Go(string s) => state = s;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state };
    }
}
