// Stand-in of UnityEngine.Animation (legacy) and AnimationClip: a played clip counts as playing until its length has passed or Stop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<string> m_Names = new List<string>();
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        [NonSerialized] string m_Playing;
        [NonSerialized] float m_End;

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Names.Add(newName);
            m_Clips.Add(clip);
        }

        public AnimationClip GetClip(string name)
        {
            int i = m_Names.LastIndexOf(name);
            return i >= 0 ? m_Clips[i] : null;
        }

        public bool isPlaying { get { return m_Playing != null && Time.time < m_End; } }

        public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }

        public bool Play() { return Play(clip != null ? clip.name : ""); }

        // Any name plays: a clip added under it gives the length, else the default clip's, else 1 s.
        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation ?? "") ?? clip;
            m_Playing = animation;
            m_End = Time.time + (c != null ? c.length : 1f);
            return true;
        }

        public void Stop() { m_Playing = null; }
    }
}
