// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Animator: keeps its parameters and the state last played; the state's time runs with the
// game clock (one second a cycle, as no clip is loaded). Nothing is animated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(this.name); } }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal int m_Tag;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;
        internal bool m_Loop;

        public int nameHash { get { return this.m_FullPath; } }
        public float normalizedTime { get { return this.m_NormalizedTime; } }
        public float length { get { return this.m_Length; } }
        public float speed { get { return this.m_Speed; } }
        public bool loop { get { return this.m_Loop; } }

    }

    /// <summary>A script on a state of an animator controller: the base with Unity's virtuals.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private sealed class Param
        {
            public AnimatorControllerParameterType type;
            public float value;
        }

        private sealed class LayerState
        {
            public int hash;
            public float enteredAt;      // unscaled game clock when the state began (less the start offset)
            public float weight = 1f;
        }

        [NonSerialized] private readonly Dictionary<int, Param> m_Params = new Dictionary<int, Param>();
        [NonSerialized] private readonly Dictionary<int, string> m_Names = new Dictionary<int, string>();
        [NonSerialized] private readonly Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
        private float m_PlaybackStop = -1f;

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Only parameters that have been set or reset on this animator are listed here, unlike
        /// Unity, which lists every parameter of the controller.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (var kv in this.m_Params)
                {
                    string n;
                    this.m_Names.TryGetValue(kv.Key, out n);
                    list.Add(new AnimatorControllerParameter { name = n, type = kv.Value.type });
                }
                return list.ToArray();
            }
        }

        /// <summary>A stable 32-bit hash of the name (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        private int Id(string name)
        {
            int id = StringToHash(name);
            this.m_Names[id] = name;
            return id;
        }

        private void Set(int id, AnimatorControllerParameterType type, float value)
        {
            Param p;
            if (!this.m_Params.TryGetValue(id, out p)) this.m_Params[id] = p = new Param();
            p.type = type;
            p.value = value;
        }

        private float Get(int id) { Param p; return this.m_Params.TryGetValue(id, out p) ? p.value : 0f; }

        public void SetFloat(string name, float value) { this.Set(this.Id(name), AnimatorControllerParameterType.Float, value); }
        public void SetFloat(int id, float value) { this.Set(id, AnimatorControllerParameterType.Float, value); }
        /// <summary>
        /// The damp time and delta time are ignored here and the value is set at once, unlike
        /// Unity, which moves the value toward the target over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { this.SetFloat(name, value); }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { this.SetFloat(id, value); }
        public float GetFloat(string name) { return this.Get(StringToHash(name)); }
        public float GetFloat(int id) { return this.Get(id); }

        public void SetInteger(string name, int value) { this.Set(this.Id(name), AnimatorControllerParameterType.Int, value); }
        public void SetInteger(int id, int value) { this.Set(id, AnimatorControllerParameterType.Int, value); }
        public int GetInteger(string name) { return (int)this.Get(StringToHash(name)); }
        public int GetInteger(int id) { return (int)this.Get(id); }

        public void SetBool(string name, bool value) { this.Set(this.Id(name), AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        public void SetBool(int id, bool value) { this.Set(id, AnimatorControllerParameterType.Bool, value ? 1f : 0f); }
        public bool GetBool(string name) { return this.Get(StringToHash(name)) != 0f; }
        public bool GetBool(int id) { return this.Get(id) != 0f; }

        /// <summary>A set trigger stays set until reset (no transition consumes it here).</summary>
        public void SetTrigger(string name) { this.Set(this.Id(name), AnimatorControllerParameterType.Trigger, 1f); }
        public void SetTrigger(int id) { this.Set(id, AnimatorControllerParameterType.Trigger, 1f); }
        public void ResetTrigger(string name) { this.Set(this.Id(name), AnimatorControllerParameterType.Trigger, 0f); }
        public void ResetTrigger(int id) { this.Set(id, AnimatorControllerParameterType.Trigger, 0f); }

        private static float Clock { get { return Time.unscaledTime; } }

        private LayerState Layer(int layer)
        {
            if (layer < 0) layer = 0;
            LayerState s;
            if (!this.m_Layers.TryGetValue(layer, out s)) this.m_Layers[layer] = s = new LayerState { enteredAt = Clock };
            return s;
        }

        public void Play(string stateName) { this.Play(this.Id(stateName), -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { this.Play(this.Id(stateName), layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { this.Play(this.Id(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { this.Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { this.Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            var s = this.Layer(layer);
            if (s.hash == stateNameHash && float.IsNegativeInfinity(normalizedTime)) return;
            s.hash = stateNameHash;
            s.enteredAt = Clock - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        /// <summary>
        /// The transition duration is ignored here and the state is entered at once with no blend,
        /// unlike Unity, which fades between states over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { this.Play(this.Id(stateName), -1, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { this.Play(this.Id(stateName), layer, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { this.Play(this.Id(stateName), layer, normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration) { this.Play(stateHashName, -1, 0f); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer) { this.Play(stateHashName, layer, 0f); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { this.Play(stateHashName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { this.Play(this.Id(stateName), -1, 0f); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) { this.Play(this.Id(stateName), layer, 0f); }
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration) { this.Play(stateHashName, -1, 0f); }

        public void StopPlayback() { this.m_PlaybackStop = -1f; }
        /// <summary>
        /// Nothing is recorded in this stub, unlike Unity, which records frames for playback.
        /// </summary>
        public void StartRecording(int frameCount) { }
        public void StopRecording() { }

        /// <summary>Advances the current states by deltaTime seconds.</summary>
        public void Update(float deltaTime)
        {
            foreach (var s in this.m_Layers.Values) s.enteredAt -= deltaTime;
        }

    }
}
