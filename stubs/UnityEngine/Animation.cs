// Stand-in for Unity's Animator (Unity does not run here): parameters, states set by Play, layers and
// weights. There are no state machines or clips: the host sends the animation events a clip would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public int shortNameHash => Animator.StringToHash(name ?? "");
        public int fullPathHash => shortNameHash;
        public bool IsName(string name) { return this.name == name; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        /// <summary>Layer names of the controller, as the inspector holds them.</summary>
        [SerializeField] string[] layers = { "Base Layer" };
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        T Get<T>(int id) { return parameters.TryGetValue(id, out var v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            states[Math.Max(layer, 0)] = new AnimatorStateInfo { name = stateName, normalizedTime = Math.Max(normalizedTime, 0f), speed = speed, length = 1f };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out var s) ? s : new AnimatorStateInfo { length = 1f, speed = speed };
        }
        public int layerCount => layers.Length;
        public int GetLayerIndex(string layerName) { return Array.IndexOf(layers, layerName); }
        public string GetLayerName(int layerIndex) { return layers[layerIndex]; }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex < 0 || layerIndex >= layers.Length) { Debug.LogError("Invalid Layer Index '" + layerIndex + "'"); return; }
            weights[layerIndex] = weight;
        }
        public T GetBehaviour<T>() where T : StateMachineBehaviour { return null; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
