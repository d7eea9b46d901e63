// Stand-in for Unity's Animator and animation clips: the state that plays and its time, clip lengths
// (1 s unless the host set another), the poses a clip sets, and animation events sent to the object's
// scripts by method name when the state's time passes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        /// <summary>
        /// Normalized time in the clip, 0 at its start and 1 at its end.
        /// </summary>
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// Sets the pose of the animated object at a normalized time of the clip.
        /// </summary>
        public Action<GameObject, float> sample;
    }

    public class RuntimeAnimatorController : Object
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public AnimationClip this[string state]
        {
            get
            {
                if (!clips.TryGetValue(state, out AnimationClip clip))
                {
                    clip = new AnimationClip { name = state };
                    clips[state] = clip;
                }
                return clip;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime, float length)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float normalizedTime { get; }
        public float length { get; }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        [SerializeField]
        string mState = string.Empty;
        [SerializeField]
        float mTime;
        bool mFresh;

        AnimationClip Clip
        {
            get { return runtimeAnimatorController[mState]; }
        }

        /// <summary>
        /// Without a time, the state that already plays keeps its time and another starts at 0.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == mState)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            mState = stateName;
            mTime = normalizedTime * Clip.length;
            mFresh = true;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(mState, mTime / Clip.length, Clip.length);
        }

        /// <summary>
        /// Moves the state's time on, sends the events passed on the way and sets the clip's pose.
        /// </summary>
        internal void Advance(float seconds)
        {
            AnimationClip clip = Clip;
            string state = mState;
            float from = mTime, to = mTime + seconds, length = clip.length;
            bool fresh = mFresh;
            mTime = to;
            mFresh = false;
            int lastLoop = clip.loop ? (int)Math.Floor(to / length) : 0;
            for (int k = clip.loop ? (int)Math.Floor(from / length) : 0; k <= lastLoop; k++)
            {
                foreach (AnimationEvent e in clip.events.ToArray())
                {
                    float at = (e.time + k) * length;
                    if ((fresh ? from <= at : from < at) && at <= to && mState == state && !destroyed)
                    {
                        foreach (Component c in gameObject.components.ToArray())
                        {
                            if (c is MonoBehaviour b && b.live)
                            {
                                Engine.Send(b, e.functionName, e.stringParameter);
                            }
                        }
                    }
                }
            }
            if (clip.sample != null && mState == state)
            {
                float t = mTime / length;
                clip.sample(gameObject, clip.loop ? t - (float)Math.Floor(t) : Math.Min(t, 1f));
            }
        }
    }
}
