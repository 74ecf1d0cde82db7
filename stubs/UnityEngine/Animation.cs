// Engine stand-in: Animation, Animator and their clips and states; they keep their values, nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        PingPong = 4
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> events_ = new List<AnimationEvent>();

        public float length { get; set; }
        public void AddEvent(AnimationEvent evt) { events_.Add(evt); }
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float length { get { return clip == null ? 0f : clip.length; } }
        public float speed { get; set; }
    }

    // a played clip counts as playing until its length (at its speed) has passed
    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states_ = new List<AnimationState>();
        string playing_;
        float playEnd_;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// Only time decides here and wrapMode is ignored, so even a looping clip stops counting as
        /// playing after one length; Unity keeps a looping clip playing until it is stopped.
        /// </summary>
        public bool isPlaying { get { return playing_ != null && Time.time < playEnd_; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            states_.RemoveAll(s => s.name == newName);
            states_.Add(new AnimationState { name = newName, clip = clip, speed = 1f });
        }

        public void RemoveClip(string clipName) { states_.RemoveAll(s => s.name == clipName); }
        public int GetClipCount() { return states_.Count; }
        public IEnumerator GetEnumerator() { return states_.ToArray().GetEnumerator(); }
        public AnimationState this[string name] { get { return states_.Find(s => s.name == name); } }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState s = states_.Find(x => x.clip == clip);
            return s == null ? Start(clip.name, clip.length, 1f) : Play(s.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            return s != null && Start(animation, s.length, s.speed);
        }

        bool Start(string name, float length, float speed)
        {
            playing_ = name;
            // A speed of 0 still ends after one length here, while in Unity such a state stays
            // paused and counts as playing.
            playEnd_ = Time.time + (speed == 0f ? length : length / System.Math.Abs(speed));
            return true;
        }

        public bool IsPlaying(string name) { return playing_ == name && isPlaying; }
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2
    }

    public enum AnimatorControllerParameterType
    {
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; }
        public RuntimeAnimatorController() { animationClips = new AnimationClip[0]; }
    }

    public struct AnimatorStateInfo
    {
        internal string name_;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return name_ == name; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values_ = new Dictionary<string, object>();
        readonly List<AnimatorControllerParameter> parameters_ = new List<AnimatorControllerParameter>();
        string state_ = "";
        float stateTime_;

        public Animator() { speed = 1f; }

        public float speed { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // the parameters this animator has been given values for
        public AnimatorControllerParameter[] parameters { get { return parameters_.ToArray(); } }

        void Set(string name, object value, AnimatorControllerParameterType type)
        {
            if (!values_.ContainsKey(name)) parameters_.Add(new AnimatorControllerParameter { name = name, type = type });
            values_[name] = value;
        }

        public void SetBool(string name, bool value) { Set(name, value, AnimatorControllerParameterType.Bool); }
        public bool GetBool(string name) { object v; return values_.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { Set(name, value, AnimatorControllerParameterType.Int); }
        public void SetTrigger(string name) { Set(name, true, AnimatorControllerParameterType.Trigger); }
        public void ResetTrigger(string name) { if (values_.ContainsKey(name)) values_[name] = false; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state_ = stateName;
            stateTime_ = normalizedTime;
        }

        AnimationClip Clip()
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && c.name == state_) return c;
            return new AnimationClip { name = state_ };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // normalizedTime stays at the value Play was given, and layerIndex is ignored; in
            // Unity it advances as the state runs.
            return new AnimatorStateInfo { name_ = state_, length = Clip().length, normalizedTime = stateTime_ };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // Always exactly one clip with weight 1, of length 0 when no controller clip matches
            // the state; Unity returns only the clips actually playing, possibly none.
            return new[] { new AnimatorClipInfo { clip = Clip(), weight = 1f } };
        }
    }
}
