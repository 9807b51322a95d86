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
        public float speed { get; internal set; }
        /// <summary>
        /// Compares the exact name Play stored, so a state played as "Idle" does not match "Base
        /// Layer.Idle"; Unity's IsName accepts either the short name or the layer-qualified path.
        /// </summary>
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
        /// <summary>
        /// The trigger stays set until ResetTrigger, because no transition consumes it here; in
        /// Unity, a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            states[Math.Max(layer, 0)] = new AnimatorStateInfo { name = stateName, normalizedTime = Math.Max(normalizedTime, 0f), speed = speed };
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return states.TryGetValue(layerIndex, out var s) ? s : new AnimatorStateInfo { speed = speed };
        }
        public int GetLayerIndex(string layerName) { return Array.IndexOf(layers, layerName); }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight)
        {
            if (layerIndex < 0 || layerIndex >= layers.Length) { Debug.LogError("Invalid Layer Index '" + layerIndex + "'"); return; }
            weights[layerIndex] = weight;
        }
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
