// Stand-in for the Unity engine's Animator (plain, in-process): keeps its parameters and the name of the current state, set by Play or by the "state" parameter.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;
        public int fullPathHash => Animator.StringToHash("Base Layer." + name);
        public int shortNameHash => Animator.StringToHash(name);
        public bool IsName(string n) => n == name || n == "Base Layer." + name;
    }

    public class Animator : Behaviour
    {
        // The game's animator controllers go to these states for these values of "state".
        static readonly Dictionary<int, string> states = new Dictionary<int, string> { { 0, "idle" }, { 1, "run" }, { 2, "attack" }, { 10, "skill_0" }, { 11, "skill_1" }, { 12, "skill_2" }, { 13, "skill_3" }, { 21, "skill_1_1" }, { 22, "skill_2_1" }, { 99, "death" } };
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        string state = "idle";
        public float speed = 1;
        float start;

        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char c in name) h = (h ^ c) * 16777619; return h; } }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
        public void SetInteger(string name, int value)
        {
            if (name == "state" && GetInteger(name) != value && states.TryGetValue(value, out var s)) Go(s);
            ints[name] = value;
        }
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void Play(string stateName) => Go(stateName);
        public void SetTime(double time) => start = Time.time - (float)time;
        void Go(string s) { state = s; start = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = state, normalizedTime = (Time.time - start) * speed };
    }
}
