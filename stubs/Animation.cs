// Stand-in for the Unity engine: legacy Animation, whose clips only have a name and a length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        private float itsLength;

        /// <summary>
        /// Unity's AnimationClip.length can only be read; this stub also lets it be set, and a
        /// negative length becomes zero.
        /// </summary>
        public float length
        {
            get { return itsLength; }
            set { itsLength = Math.Max(0, value); }
        }
    }

    // A clip plays for its length in game time; nothing is animated.
    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationClip> itsClips = new Dictionary<string, AnimationClip>();
        private double itsEndTime = double.NegativeInfinity;

        public bool isPlaying
        {
            get { return Engine.itsTime + 1e-6 < itsEndTime; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            itsClips[newName] = clip;
        }

        public bool Play(string animation)
        {
            if (animation == null || !itsClips.TryGetValue(animation, out AnimationClip clip) || clip == null)
            {
                Host.Report("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            itsEndTime = Engine.itsTime + clip.length;
            return true;
        }

        internal override void Cloned(Func<Object, Object> remap)
        {
            itsClips = new Dictionary<string, AnimationClip>(itsClips);
            itsEndTime = double.NegativeInfinity;
        }
    }
}
